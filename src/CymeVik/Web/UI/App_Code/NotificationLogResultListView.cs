/*
 * Table list view over NotificationLogResult items; its only member gives the item template a
 * typed container.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class NotificationLogResultListView : TableListView<NotificationLogResult>
    {

        /// <summary>
        /// Markup nests the template, and binding sees
        /// ListViewDataItem&lt;NotificationLogResult&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<NotificationLogResult>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
