/*
 * Table list view over MedicationDataSet.MedicationRow rows, a sibling of MedicationClassListView
 * over the same MedicationDataSet.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business;
    using CymeVik.Data.Xsd;

    
    public class MedicationListView : TableListView<MedicationDataSet.MedicationRow> {

        /// <summary>
        /// The attributes make the template an inner markup element whose Container is
        /// ListViewDataItem&lt;MedicationDataSet.MedicationRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<MedicationDataSet.MedicationRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
