/*
 * Table list view over plain System.Data.DataRow items, so templates read columns through the
 * DataRow indexer by name or index.
 */
using System.Data;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class StratificationFactorListView : TableListView<DataRow>
    {

        /// <summary>
        /// Nested markup template whose Container is ListViewDataItem&lt;DataRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<DataRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
