/// <summary>
/// Files_Controls_Attributes class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class Files_Controls_Attributes {
    
    /// <summary>
    /// ValidationSummary control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    
    /// <summary>
    /// Name control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Name;
    
    /// <summary>
    /// Description control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
    
    /// <summary>
    /// Code control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;
    
    /// <summary>
    /// File control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.FileUpload File;
}
