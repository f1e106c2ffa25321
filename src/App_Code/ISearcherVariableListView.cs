/*
 * Table list view of ISearcherEntity items; ItemTemplate is declared inside the control's markup,
 * and its Container is typed as ListViewDataItem of ISearcherEntity for binding expressions.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Variables.ISearcherEntity>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Variables.ISearcherEntity>;

namespace App_Code
{
    public class ISearcherVariableListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
