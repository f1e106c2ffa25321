/*
 * Create-or-edit page for a Site. GetEntity either builds a new site for the current user's
 * customer or loads an existing one through ISiteServices, caching it under "SiteUpdate". OnSave
 * has the Attributes control write the form onto that entity and then sends it to the service's
 * Update.
 */
using System;
using System.Collections;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

public class Sites_Update : UpdateEntityBasePage<Site> 
{
    #region Controls

    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected Sites_Controls_Attributes Attributes;

    #endregion

    #region Properties
    #endregion

    #region Private methods

    public override bool OnSave()
    {
        // Attributes.Save runs before Update, so the values it writes from the form are on Entity
        // when it is sent.
        Attributes.Save();

        ServiceLocator<ISiteServices>.Instance.Update(CymeVikPrincipal.Current.UserId, Entity);
        return true;
    }

    #endregion

    /// <summary>
    /// When the data provider for the component requires certain data to be passed in, use this method
    /// to do so.  The data provider will look for the framework object parameters by specific key.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dataCacheParameters = ContextManager.Current.GetGlobalParameters();
        // Adds "siteId" to the global parameters; it is null when creating a new site.
        dataCacheParameters.Add("siteId", EntityId);
        return dataCacheParameters;
    }

    protected override Site GetEntity()
    {
        /* Load the site */
        
        if (!DataCache.Contains("SiteUpdate"))
        {  
            Site site;

            // No entity id means a new site, stamped with the session's customer and the current
            // user as last updater.
            if (EntityId == null)
            {
                CymeVikPrincipal user = CymeVikPrincipal.Current;
                site = new Site
                              {
                                  CustomerId = user.Session.CustomerId,
                                  LastUpdateUserId = user.UserId,
                              };
            }
            else
            {
                site = ServiceLocator<ISiteServices>.Instance.Get(EntityId.Value);
            }

            DataCache.AddCachedObject("SiteUpdate", site);
        }
        return DataCache.GetCachedObject<Site>("SiteUpdate");
    }

    /// <summary>
    /// Gives the Attributes control the page's Entity, the same object OnSave passes to Update.
    /// </summary>
    protected Site Attributes_GetData()
    {
        return Entity;
    }
}
