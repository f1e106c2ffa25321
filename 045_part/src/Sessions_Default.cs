/// <summary>
/// Web page that lists session-state details. SessionList_GetData reads them from the application's
/// session module, and GetDataCacheParameters answers the base page's hook with the global
/// parameters of the current context manager.
/// </summary>
public class Sessions_Default : CymeVik.Web.UI.Core.Pages.BasePage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Typed view of the request's profile; the cast throws if the profile is not a DefaultProfile.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    protected void Page_Load(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// The module registered under "Session" must be a CymeVikSessionStateModule, or the cast
    /// throws InvalidCastException. The details are copied into a new list, so the caller can
    /// change it without touching the module's own collection.
    /// </summary>
    protected System.Collections.Generic.List<CymeVik.Web.UI.Core.SessionManagement.SessionStateDetails> SessionList_GetData() {
        System.Web.IHttpModule module = this.Context.ApplicationInstance.Modules["Session"];
        CymeVik.Web.UI.Core.SessionManagement.CymeVikSessionStateModule module2 = ((CymeVik.Web.UI.Core.SessionManagement.CymeVikSessionStateModule)(module));
        return new System.Collections.Generic.List<CymeVik.Web.UI.Core.SessionManagement.SessionStateDetails>(module2.GetSessionDetailsList());
    }
    
    protected override System.Collections.IDictionary GetDataCacheParameters() {
        return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
    }
}
