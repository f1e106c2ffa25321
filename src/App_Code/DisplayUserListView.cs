/*
 * Table list view of DisplayUser items; ItemTemplate is declared inside the control's markup, with
 * Container typed as ListViewDataItem of DisplayUser.
 */
using System.Web.UI;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Security.DisplayUser>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Security.DisplayUser>;

namespace App_Code
{
    public class DisplayUserListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
