/*
 * Table list view of MedicationGroupRow data rows, whose ItemTemplate is written as an inner
 * element with Container typed as ListViewDataItem of that row.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.MedicationGroupDataSet.MedicationGroupRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.MedicationGroupDataSet.MedicationGroupRow>;

namespace App_Code
{
	public class MedicationGroupListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
