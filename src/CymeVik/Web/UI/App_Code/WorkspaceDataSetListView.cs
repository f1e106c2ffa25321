/*
 * Table list view of WorkspaceDataSet items.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
    public class WorkspaceDataSetListView : TableListView<WorkspaceDataSet> {
        /// <summary>
        /// InnerProperty makes the template a child element in markup. TemplateContainer types its
        /// Container for binding.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ListViewDataItem<WorkspaceDataSet>))]
        public override ITemplate ItemTemplate {
            set {
                base.ItemTemplate = value;
            }
        }
    }
}
