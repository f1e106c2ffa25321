/*
 * Table list view whose rows are Portal items.
 */
using CymeVik.Business.Portals;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace CymeVik.Web.UI.App_Code
{
    public class PortalListView : TableListView<Portal>
    {

        /// <summary>
        /// InnerProperty persistence lets the template sit inside the control tag, and
        /// TemplateContainer types it as ListViewDataItem&lt;Portal&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<Portal>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
