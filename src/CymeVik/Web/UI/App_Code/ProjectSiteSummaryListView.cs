/*
 * Table list view over ProjectSiteSummary items; only the item template is re-declared.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectSiteSummaryListView : TableListView<ProjectSiteSummary>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectSiteSummary>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Assignments go straight to the base setter.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
