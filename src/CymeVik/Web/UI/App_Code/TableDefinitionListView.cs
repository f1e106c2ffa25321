/*
 * Lists TableDefinitionForDisplay items in a table. The item template is a nested markup element
 * whose Container is typed ListViewDataItem<TableDefinitionForDisplay>.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
    public class TableDefinitionListView : TableListView<TableDefinitionForDisplay> {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ListViewDataItem<TableDefinitionForDisplay>))]
        public override ITemplate ItemTemplate {
            set {
                base.ItemTemplate = value;
            }
        }
    }
}
