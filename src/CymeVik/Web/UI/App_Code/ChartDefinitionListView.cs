/*
 * List view for ChartDefinitionForDisplay items. The ItemTemplate override only attaches the typed
 * ListViewDataItem container and inner-property persistence, so templates bind to these items.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI;

namespace CymeVik.Web.UI.App_Code
{
    public class ChartDefinitionListView : TableListView<ChartDefinitionForDisplay>
    {
        [TemplateContainer(typeof(ListViewDataItem<ChartDefinitionForDisplay>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
