/*
 * Table list view whose items are MedicationGroupDataSet.MedicationGroupRow rows.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class MedicationGroupListView : TableListView<MedicationGroupDataSet.MedicationGroupRow>
    {

        /// <summary>
        /// The template is read from a nested element, and data binding inside it treats Container
        /// as ListViewDataItem&lt;MedicationGroupDataSet.MedicationGroupRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<MedicationGroupDataSet.MedicationGroupRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
