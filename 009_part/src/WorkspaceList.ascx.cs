using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data;
using CymeVik.Web.UI.ApplicationServerWrappers;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

using WorkspaceProjectListView = App_Code.WorkspaceProjectListView;

public partial class Projects_Controls_WorkspaceList : ListUserControl<WorkspaceProject>
{
    /// <summary>Gets the ListView to populate with data.</summary>
    /// <returns>The ListView to populate with data.</returns>
    public override ListViewDecorator GetListView()
    {
        // Hands the base list control the ListView declared in the markup, so binding, paging and
        // caching run against that control.
        return this.ListView;
    }
}
