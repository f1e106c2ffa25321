public partial class Sites_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<CymeVik.Business.Sites.Site>, System.Web.SessionState.IRequiresSessionState {
    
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
    
    /// <summary>
    /// Calls Save on the Attributes control before passing this.Entity to SiteManager.UpdateData;
    /// it returns true whenever neither call throws.
    /// </summary>
    public override bool OnSave() {
        ((CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.Sites.Site>)(this.Attributes)).Save();
        CymeVik.Business.Sites.SiteManager.UpdateData(this.Entity);
        return true;
    }
    
    /// <summary>
    /// Adds the page's EntityId as "siteId" to the global parameters; IDictionary.Add throws if
    /// those parameters already hold that key.
    /// </summary>
    protected override System.Collections.IDictionary GetDataCacheParameters() {
        System.Collections.IDictionary baseParameters = CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
        baseParameters.Add("siteId", this.EntityId);
        return baseParameters;
    }
    
    protected override CymeVik.Business.Sites.Site GetEntity() {
        CymeVik.Common.Core.FunctionInvoker.Function<int, int, CymeVik.Business.Sites.Site> method = CymeVik.Web.UI.DataLoaders.SiteDataLoaders.Site;
        // For a new entity, a Site built from the session's user and customer ids is cached under
        // the loader first, so the GetCachedObject call below returns it.
        if (this.IsNewEntity(method)) {
            CymeVik.Business.Sites.Site newEntity = new CymeVik.Business.Sites.Site(this.SessionManager.AuthorizationContext.UserId, this.SessionManager.AuthorizationContext.CustomerId);
            this.DataCache.AddCachedObject(method, newEntity);
        }
        return this.DataCache.GetCachedObject<int, int, CymeVik.Business.Sites.Site>(method, true);
    }
    
    /// <summary>
    /// Hands back the page's current Entity.
    /// </summary>
    protected CymeVik.Business.Sites.Site Attributes_GetData() {
        return this.Entity;
    }
}
