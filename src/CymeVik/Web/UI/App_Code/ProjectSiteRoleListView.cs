/*
 * Table list view over ProjectSiteRole items, with a typed item template.
 */
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectSiteRoleListView : TableListView<ProjectSiteRole>
    {

        /// <summary>
        /// Container is ListViewDataItem&lt;ProjectSiteRole&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectSiteRole>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
