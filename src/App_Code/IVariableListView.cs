/*
 * Table list view typed on ISearcherEntity items, the same item type as ISearcherVariableListView,
 * with an inner ItemTemplate whose Container is a ListViewDataItem of ISearcherEntity.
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
    public class IVariableListView : TypedListView
    {
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
