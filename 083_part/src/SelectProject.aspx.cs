/*
 * Lists the projects available to the current user. The authorization context's project values are
 * converted through ProjectCache and bound to the list view on every load, postbacks included.
 */
using System;
using System.Collections.Generic;

public partial class SubjectHome_SelectProject : CymeVik.Web.UI.Core.Pages.BasePage
{
  protected void Page_Load(object sender, EventArgs e)
  {
    ICollection<CymeVik.Business.ProjectsNS.ProjectValue> projectValues = CymeVik.Web.UI.Core.ContextManager.Current.SessionManager.AuthorizationContext.Projects.Values;

    List<CymeVik.Core.Value.ProjectValue2> projectValueList = CymeVik.Core.Caches.ProjectCache.GetValueList(projectValues);

    ListView.DataSource = projectValueList;
    ListView.DataBind();
  }

  protected override System.Collections.IDictionary GetDataCacheParameters()
  {
    return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
  }
}
