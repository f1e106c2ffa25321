/*
 * Table list view over FilterDataSet.FilterRow rows; binding expressions in its item template see
 * that row type.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class FilterListView : TableListView<FilterDataSet.FilterRow>
    {

        /// <summary>
        /// Persisted as an inner markup element, with a
        /// ListViewDataItem&lt;FilterDataSet.FilterRow&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<FilterDataSet.FilterRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
