/*
 * Specializes the generic table list view for BatchLog items; its only member re-declares
 * ItemTemplate for the markup parser.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class BatchLogListView : TableListView<BatchLog>
    {

        /// <summary>
        /// The template is written as a nested element, and binding code sees a
        /// ListViewDataItem&lt;BatchLog&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<BatchLog>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
