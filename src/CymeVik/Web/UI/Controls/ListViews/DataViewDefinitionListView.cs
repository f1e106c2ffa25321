/*
 * Lists DataViewDefinitionForDisplay items in a table; the ItemTemplate override gives markup
 * templates a typed ListViewDataItem container for each row.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class DataViewDefinitionListView : TableListView<DataViewDefinitionForDisplay>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<DataViewDefinitionForDisplay>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
