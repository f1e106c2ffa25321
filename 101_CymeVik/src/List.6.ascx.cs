/*
 * List control for displayed data view definitions that hands its ListView to the base class and
 * carries a settable WorkspaceId.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class DataViews_Controls_List : ListUserControl<DataViewDefinitionForDisplay>
{
    public int WorkspaceId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
