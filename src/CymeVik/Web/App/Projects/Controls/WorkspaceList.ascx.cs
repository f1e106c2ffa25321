/*
 * Workspace project list that only gives its list view to the base list control.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class WorkspaceList : ListUserControl<WorkspaceProject>
    {
        public override ListViewDecorator GetListView()
        {
            return ListView;
        }
    }
}
