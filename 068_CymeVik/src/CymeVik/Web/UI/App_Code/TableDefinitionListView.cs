/*
 * TableListView for TableDefinitionForDisplay items. Overriding ItemTemplate only adds attributes
 * so markup can give the template inline, typed to ListViewDataItem<TableDefinitionForDisplay>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Workspaces;

    /// <summary>
    /// A ListView wrapper for TableDefinitionForDisplay objects.
    /// </summary>
    public class TableDefinitionListView : TableListView<TableDefinitionForDisplay> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<TableDefinitionForDisplay>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
