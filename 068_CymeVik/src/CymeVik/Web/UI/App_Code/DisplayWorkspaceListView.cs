/*
 * Typed TableListView for DisplayWorkspace items. ItemTemplate is overridden only to add
 * attributes that let markup declare it as an inner template bound to
 * ListViewDataItem<DisplayWorkspace>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Business.Workspaces;
    using CymeVik.Web.UI.Controls.ListViews;

    public class DisplayWorkspaceListView : TableListView<DisplayWorkspace> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<DisplayWorkspace>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
