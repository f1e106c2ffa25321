/*
 * Table list view over ProjectSiteDataSet.ProjectSiteRow rows, adding only the typed item
 * template.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectSiteListView : TableListView<ProjectSiteDataSet.ProjectSiteRow>
    {

        /// <summary>
        /// The template persists as an inner element and binds through
        /// ListViewDataItem&lt;ProjectSiteDataSet.ProjectSiteRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectSiteDataSet.ProjectSiteRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
