/*
 * Table list view over SiteDataSet.SiteTableRow rows rather than Site objects.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class SiteListViewOld : TableListView<SiteDataSet.SiteTableRow>
    {

       

        /// <summary>
        /// The template is nested in markup with a ListViewDataItem&lt;SiteDataSet.SiteTableRow&gt;
        /// container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SiteDataSet.SiteTableRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }

    }
}
