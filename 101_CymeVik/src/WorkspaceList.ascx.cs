/*
 * List control for workspace data sets that returns the control's own ListView to its base.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class DataSets_Controls_WorkspaceList : ListUserControl<WorkspaceDataSet>
{
	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
}
