/*
 * List view for ChartItemDefinition items. ItemTemplate is overridden only to declare the typed
 * ListViewDataItem container and to keep the template as a nested element.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.Workspaces;


namespace CymeVik.Web.UI.App_Code
{
    public class ChartItemDefinitionListView : TableListView<ChartItemDefinition>
    {
        [TemplateContainer(typeof(ListViewDataItem<ChartItemDefinition>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
