/*
 * Lists ChartDefinitionForDisplay items in a table; overriding ItemTemplate lets markup templates
 * receive a typed ListViewDataItem container.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class ChartDefinitionListView : TableListView<ChartDefinitionForDisplay>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<ChartDefinitionForDisplay>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
