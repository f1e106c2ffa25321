/*
 * Lists DataSet items in a table; the ItemTemplate override gives markup templates a typed
 * ListViewDataItem<DataSet> container.
 */
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class DataSetListView : TableListView<DataSet>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<DataSet>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
