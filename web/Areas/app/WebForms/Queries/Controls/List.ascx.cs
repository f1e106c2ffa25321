/*
 * Serves as a list control for QueryForDisplay items by returning its QueryForDisplayListView from
 * GetListView.
 */
using CymeVik.Business.Queries;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Core;

public class Queries_Controls_List : ListUserControl<QueryForDisplay>
{
	protected QueryForDisplayListView ListView;

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
}
