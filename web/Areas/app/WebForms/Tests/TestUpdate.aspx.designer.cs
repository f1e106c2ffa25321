public partial class Tests_TestUpdate {
    
    /// <summary>
    /// SaveAndContinueButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;
    
    /// <summary>
    /// Result control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Result;
}
