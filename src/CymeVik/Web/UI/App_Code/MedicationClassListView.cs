/*
 * Table list view over MedicationDataSet.MedicationClassRow rows, adding only a re-declared item
 * template.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business;
    using CymeVik.Data.Xsd;
    
    public class MedicationClassListView : TableListView<MedicationDataSet.MedicationClassRow> {

        /// <summary>
        /// The override exists for its attributes: markup nests the template, and binding code gets
        /// a ListViewDataItem&lt;MedicationDataSet.MedicationClassRow&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<MedicationDataSet.MedicationClassRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
