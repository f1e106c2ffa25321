/*
 * Lists the projects a logged-in user may pick from. It takes the project ids from the user's role
 * assignments that have one, removes duplicates, and looks them up in the project value cache.
 * Only projects that allow subjects to log in are kept, and the result is bound on every load,
 * postbacks included.
 */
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
        var roles = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments().Where(r => r.ProjectId.HasValue);
        var projectValues = ProjectValueCache.GetValueList(roles.Select(p => p.ProjectId.Value).Distinct()).Where(p => p.AllowSubjectsToLogin);

        ListView.DataSource = projectValues;
        ListView.DataBind();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }
}
