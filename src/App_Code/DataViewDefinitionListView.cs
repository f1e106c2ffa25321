/*
 * Table list view of DataViewDefinitionForDisplay items; the setter forwards to the base template
 * unchanged, and the attributes let markup declare it inline with Container typed as
 * ListViewDataItem of that type.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Customers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Workspaces.DataViewDefinitionForDisplay>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Workspaces.DataViewDefinitionForDisplay>;

namespace App_Code
{
    public class DataViewDefinitionListView : TypedListView
    {
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
