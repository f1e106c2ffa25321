/// <summary>
/// VariableGroups_Import class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class VariableGroups_Import {
    
    /// <summary>
    /// PageDescriptionPanel1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;
    
    /// <summary>
    /// CancelButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton CancelButton;
    
    /// <summary>
    /// ImportButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton ImportButton;
    
    /// <summary>
    /// VariableGroupImport control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::VariableGroups_Controls_Import VariableGroupImport;
}
