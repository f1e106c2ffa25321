/*
 * Table list view over Site objects, distinct from SiteListViewOld, which binds
 * SiteDataSet.SiteTableRow rows.
 */
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class SiteListView : TableListView<Site>
    {

        /// <summary>
        /// Nested template markup binds against a ListViewDataItem&lt;Site&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<Site>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
