/// <summary>
/// VariableGroups_SelectUniversals class.
/// </summary>
public partial class VariableGroups_SelectUniversals {
}

/// <summary>
/// VariableGroups_SelectUniversals class.
/// </summary>
public partial class VariableGroups_SelectUniversals {
    
    /// <summary>
    /// SaveAndReturnButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;
    
    /// <summary>
    /// SaveAndContinueButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;
    
    /// <summary>
    /// AttributesButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    
    /// <summary>
    /// NavigationPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    
    /// <summary>
    /// ActivatableControlPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
}
