/*
 * Lists data view definitions by handing its ListView field to the list base class as the
 * decorated list view.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CUT = CymeVik.Web.UI.Utils.ControlUtils;
using CymeVik.Web.UI.Core;

public partial class DataViews_Controls_List : ListUserControl<DataViewDefinitionForDisplay>
{
	protected DataViewDefinitionListView ListView;
    public int WorkspaceId { get; set; }

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
}
