/*
 * Table list view over ProjectEnrollmentSummary items, with only the item template re-declared.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectEnrollmentSummaryListView : TableListView<ProjectEnrollmentSummary>
    {

        /// <summary>
        /// Binding expressions get a ListViewDataItem&lt;ProjectEnrollmentSummary&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectEnrollmentSummary>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
