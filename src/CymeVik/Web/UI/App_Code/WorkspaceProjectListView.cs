/*
 * Table list view of WorkspaceProject items. Its ItemTemplate setter only forwards to the base,
 * with attributes for inner-element persistence and the container type.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
    public class WorkspaceProjectListView : TableListView<WorkspaceProject> {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ListViewDataItem<WorkspaceProject>))]
        public override ITemplate ItemTemplate {
            set {
                base.ItemTemplate = value;
            }
        }
    }
}
