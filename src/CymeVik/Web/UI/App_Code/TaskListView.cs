/*
 * List view over Task items. ItemTemplate is re-declared with attributes so markup can set it as
 * an inner template whose container is ListViewDataItem<Task>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Tasks;

    /// <summary>
    /// A ListView wrapper for Tasks.
    /// </summary>
    public class TaskListView : TableListView<Task> {

        [PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ListViewDataItem<Task>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
