/*
 * Page to create or edit a Site. GetEntity loads the site from the data cache by siteId. For a new
 * entity it first puts a fresh Site into the cache, built from the signed-in user and customer.
 * The Attributes control binds to that same Entity. OnSave copies the form into it and then
 * persists it through SiteManager.
 */
using System.Collections;
using CymeVik.Business.Data.Dao.Contracts;
using CymeVik.Business.Security;
using CymeVik.Business.Sites;
using CymeVik.Business.Tags;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core;

public partial class Sites_Update : UpdateEntityBasePage<Site>
{
	protected ValidationSummary ValidationSummary;
	protected Sites_Controls_Attributes Attributes;

	// Support Saving ////////////////////////////////////////////////////////

	public override bool OnSave()
	{
		// The order matters: form values must be on Entity before UpdateData, or the stored site
		// keeps its old values.
		Attributes.Save();
		SiteManager.UpdateData(Entity);
		return true;
	}

	protected override IDictionary GetDataCacheParameters()
	{
		var parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("siteId", EntityId);
		return parameters;
	}

	protected override Site GetEntity()
	{
		var tag = SiteDataLoaders.Site;

		// Seeding the cache means the GetCachedObject call below returns the new Site instead of
		// loading one by id.
		if (IsNewEntity(tag))
		{
			var newSite = new Site(
				SessionManager.AuthorizationContext.UserId,
				SessionManager.AuthorizationContext.CustomerId);
			DataCache.AddCachedObject(tag, newSite);
		}

		return DataCache.GetCachedObject<int, int, Site>(tag, true);
	}

	// Data binding methods /////////////////////////////////////////////////

	protected Site Attributes_GetData()
	{
		return Entity;
	}
}
