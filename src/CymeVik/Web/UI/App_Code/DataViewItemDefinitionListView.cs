/*
 * Table list view over DataViewItemDefinition objects that re-declares ItemTemplate for typed
 * binding and sets the largest possible page size.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.Workspaces;

namespace CymeVik.Web.UI.App_Code
{
    public class DataViewItemDefinitionListView : TableListView<DataViewItemDefinition>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<DataViewItemDefinition>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
        public DataViewItemDefinitionListView() : base()
        {
            // This runs after base() has finished, so int.MaxValue replaces whatever page size the
            // base constructor left and the page size never caps the item count.
            this.PageSize = int.MaxValue;
        }
    }
}
