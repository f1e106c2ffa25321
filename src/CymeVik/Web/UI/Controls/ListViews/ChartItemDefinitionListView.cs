/*
 * Lists ChartItemDefinition items in a table; the ItemTemplate override exists so markup templates
 * get a typed ListViewDataItem container.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class ChartItemDefinitionListView : TableListView<ChartItemDefinition>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<ChartItemDefinition>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
