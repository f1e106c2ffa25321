using System;
using System.Collections;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;


public partial class SubjectHome_SelectProject : BasePage
{
    protected CymeVik.Web.UI.App_Code.ProjectValueListView ListView;
    protected PlaceHolder itemPlaceholder;

    protected void Page_Load(object sender, EventArgs e)
    {
        var roles = ContextManager.Current.SessionManager.AuthorizationContext.ProjectRolesDictionary.Values;
        var projectValues = ProjectValueCache.GetValueList(roles.Select(p => p.ProjectId)).Where(p => p.AllowSubjectsToLogin);

        ListView.DataSource = projectValues;
        ListView.DataBind();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
