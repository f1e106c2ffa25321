/*
 * Table list view over WorkspaceDescriptiveEntity items, adding only the typed item template.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class WorkspaceDescriptiveEntityListView : TableListView<WorkspaceDescriptiveEntity>
    {

        /// <summary>
        /// Markup nests the template, and binding code sees
        /// ListViewDataItem&lt;WorkspaceDescriptiveEntity&gt; as its container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<WorkspaceDescriptiveEntity>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
