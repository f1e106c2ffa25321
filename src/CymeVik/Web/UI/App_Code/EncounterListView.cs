/*
 * Table list view over EncounterDataSet.EncounterRow rows; the override below exists only to carry
 * the template attributes.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using CymeVik.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Data.Xsd;

    
    public class EncounterListView : TableListView<EncounterDataSet.EncounterRow> {

        /// <summary>
        /// Container in the template is typed as
        /// ListViewDataItem&lt;EncounterDataSet.EncounterRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<EncounterDataSet.EncounterRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
