/*
 * Table list view of ChartItemDefinition items, whose inner ItemTemplate gets a Container typed as
 * ListViewDataItem of ChartItemDefinition for binding expressions.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Workspaces.ChartItemDefinition>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Workspaces.ChartItemDefinition>;

namespace App_Code
{
	public class ChartItemDefinitionListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
