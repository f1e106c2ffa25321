/*
 * Lists the projects in which the signed-in user holds roles, so that they can pick one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Core.Caches;
using System.Web.UI.WebControls;
using CymeVik.Core.Value;

public partial class SubjectHome_SelectProject : BasePage
{
    protected ProjectValueListView ListView;
    protected PlaceHolder itemPlaceholder;

    protected void Page_Load(object sender, EventArgs e)
    {
      var projectRolesDictionary = ContextManager.Current.SessionManager.AuthorizationContext.ProjectRolesDictionary;
      var projectRoles = projectRolesDictionary.Values;
      // Project ids come from the values of the session's project roles dictionary and are looked
      // up in ProjectValueCache in a single call.
      var projects = ProjectValueCache.GetValueList(projectRoles.Select(p => p.ProjectId).ToList());
      ListView.DataSource = projects;
      ListView.DataBind();
 
    }

    protected override IDictionary GetDataCacheParameters()
    {
        // No subject or interval parameters are added to the cache here, only the global ones.
        return ContextManager.Current.GetGlobalParameters();
    }
}
