/*
 * TableListView for WorkspaceDataSet items. Overriding ItemTemplate only adds attributes so markup
 * can give the template inline with ListViewDataItem<WorkspaceDataSet> as container.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Workspaces;

    /// <summary>
    /// Summary description for WorkspaceDataSetListView
    /// </summary>
    public class WorkspaceDataSetListView : TableListView<WorkspaceDataSet> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<WorkspaceDataSet>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
