/*
 * TableListView for WorkspaceUser items. The ItemTemplate override forwards to the base setter and
 * adds attributes typing the inline template's container as ListViewDataItem<WorkspaceUser>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Workspaces;

    /// <summary>
    /// Summary description for WorkspaceUserListView
    /// </summary>
    public class WorkspaceUserListView : TableListView<WorkspaceUser> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<WorkspaceUser>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
