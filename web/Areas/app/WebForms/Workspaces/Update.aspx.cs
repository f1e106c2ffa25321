/*
 * Edit page for a workspace, working on a workspace held in the data cache. With no id, GetEntity
 * creates one for the session's customer only if none is cached yet, so a new workspace keeps its
 * edits across postbacks until saved.
 */
using System;
using System.Collections;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Workspaces_Update : UpdateEntityBasePage<Workspace>
{
	#region Event handlers
	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("workspaceId", this.EntityId);
		return parameters;
	}

	public override bool OnSave()
	{
		//Save all the attribute data.
		Workspace.Save();
		// Workspace here names the attribute control field, not the type; after it saves, the
		// cached entity is stored as the current user.
		WorkspaceManager.UpdateWorkspace(CymeVik.Web.UI.Security.CymeVikPrincipal.Current.UserId, Entity);
		
		return true;
	}
	#endregion

	#region protected methods
	protected override Workspace GetEntity()
	{
		if (this.EntityId == null)
		{
			if (!DataCache.Contains(WorkspaceDataLoaders.Workspace))
			{
				//If no id exists and we do not already have an entity, create a new one
				Workspace entity = new Workspace(CymeVik.Web.UI.Security.CymeVikPrincipal.Current.Session.CustomerId);
				DataCache.AddCachedObject(WorkspaceDataLoaders.Workspace, entity);
			}
		}
		return DataCache.GetCachedObject<int, Workspace>(WorkspaceDataLoaders.Workspace, true);
	}
	#endregion

	protected void SaveAndReturnButton_Navigate(object sender, EventArgs e)
	{
		PageLinks.Workspaces.Overview.UrlCreator(this.Entity.EntityId).Redirect();
	}
}
