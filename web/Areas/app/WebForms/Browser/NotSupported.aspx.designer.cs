using System.Diagnostics;

public partial class Browser_NotSupported
{
    /// <summary>
    /// NavigateButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton NavigateButton;

    /// <summary>
    /// WarnAboutBrowserCheckbox control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox WarnAboutBrowserCheckbox;
}
