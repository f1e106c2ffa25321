/*
 * Table list view over MedicationGroupDataSet.MedicationGroupMedicationRow rows, a second row type
 * of the MedicationGroupDataSet that MedicationGroupListView binds.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class MedicationGroupMedicationListView : TableListView<MedicationGroupDataSet.MedicationGroupMedicationRow>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<MedicationGroupDataSet.MedicationGroupMedicationRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Hands the template to the base setter unchanged; the inherited getter serves reads.
            set
            {
                base.ItemTemplate = value;
            }
        }
       
    }
}
