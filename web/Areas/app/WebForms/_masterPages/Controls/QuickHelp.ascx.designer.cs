#pragma warning disable 1591

/// <summary>
/// _masterPages_Controls_QuickHelp class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class _masterPages_Controls_QuickHelp {
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected System.Web.Profile.DefaultProfile Profile {
        // The cast holds only while the profile provider yields a DefaultProfile; any other
        // profile type throws InvalidCastException on first read.
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected ASP.global_asax ApplicationInstance {
        // The cast relies on the application class being ASP.global_asax; a different
        // HttpApplication type fails here at runtime.
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// GetQuickHelpContentButton control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Button GetQuickHelpContentButton;
}
