/*
 * TableListView for VariableDescriptiveStatistics items. ItemTemplate is re-declared only to add
 * attributes typing the inline template's container as
 * ListViewDataItem<VariableDescriptiveStatistics>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Workspaces;

    public class VariableDescriptiveStatisticsListView : TableListView<VariableDescriptiveStatistics> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<VariableDescriptiveStatistics>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
