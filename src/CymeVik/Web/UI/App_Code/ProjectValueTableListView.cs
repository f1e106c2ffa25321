/*
 * Table list view over ProjectValue items, the table counterpart of the sorting
 * ProjectValueListView.
 */
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ProjectValueTableListView : TableListView<ProjectValue>
    {

        /// <summary>
        /// Nested template with a ListViewDataItem&lt;ProjectValue&gt; container.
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
