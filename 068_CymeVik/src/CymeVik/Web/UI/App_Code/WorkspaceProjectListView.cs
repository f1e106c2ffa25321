/*
 * List view over WorkspaceProject items. ItemTemplate is overridden only to attach attributes
 * letting page markup declare it inline, bound to ListViewDataItem<WorkspaceProject>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Workspaces;

    /// <summary>
    /// Summary description for WorkspaceProjectListView
    /// </summary>
    public class WorkspaceProjectListView : TableListView<WorkspaceProject> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<WorkspaceProject>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
