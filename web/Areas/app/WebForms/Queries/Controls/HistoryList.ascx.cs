/*
 * Serves as a list control for QueryHistory items by returning its QueryHistoryListView from
 * GetListView.
 */
using CymeVik.Business.QueryNS;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.Pages;

public class Queries_Controls_HistoryList : ListUserControl<QueryHistory>
{
	protected QueryHistoryListView ListView;

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
}
