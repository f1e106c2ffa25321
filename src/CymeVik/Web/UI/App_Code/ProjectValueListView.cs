/*
 * Sorting list view, not a table list view, over ProjectValue items.
 */
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectValueListView : SortingListView<ProjectValue>
    {

        /// <summary>
        /// The template container is ListViewDataItem&lt;ProjectValue&gt;, the same type that the
        /// table variant in ProjectValueTableListView uses.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ProjectValue>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
