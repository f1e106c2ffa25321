/// <summary>
/// Filters_Update class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class Filters_Update {
    
    /// <summary>
    /// NavigationPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    
    /// <summary>
    /// AttributesButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    
    /// <summary>
    /// VariableFinderButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableFinderButton;
    
    /// <summary>
    /// ActivatableControlPanel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    
    /// <summary>
    /// Attributes control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Filters_Controls_Attributes Attributes;
    
    /// <summary>
    /// VariableFinder control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Variables_Controls_Finder VariableFinder;
}
