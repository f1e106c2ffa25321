/*
 * Table list view of MedicationClassRow data rows; the inner ItemTemplate's Container is typed as
 * ListViewDataItem of MedicationClassRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.MedicationDataSet.MedicationClassRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.MedicationDataSet.MedicationClassRow>;

namespace App_Code
{
	public class MedicationClassListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
