/*
 * Table list view of MedicationGroupMedicationRow data rows; ItemTemplate is declared inline, with
 * Container typed as ListViewDataItem of MedicationGroupMedicationRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.MedicationGroupDataSet.MedicationGroupMedicationRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.MedicationGroupDataSet.MedicationGroupMedicationRow>;

namespace App_Code
{
	public class MedicationGroupMedicationListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
