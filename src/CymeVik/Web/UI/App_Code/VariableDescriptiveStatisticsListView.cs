/*
 * Shows VariableDescriptiveStatistics items through the shared table list view.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
    public class VariableDescriptiveStatisticsListView : TableListView<VariableDescriptiveStatistics> {
        /// <summary>
        /// Declaring the container type lets template binding expressions treat Container as
        /// ListViewDataItem&lt;VariableDescriptiveStatistics&gt;.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ListViewDataItem<VariableDescriptiveStatistics>))]
        public override ITemplate ItemTemplate {
            set {
                base.ItemTemplate = value;
            }
        }
    }
}
