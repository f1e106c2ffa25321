/*
 * Table list view of DataSet items; ItemTemplate is an inner markup element whose Container is a
 * ListViewDataItem of DataSet.
 */
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.DataSets.DataSet>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.DataSets.DataSet>;

namespace App_Code
{
	public class DataSetListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
