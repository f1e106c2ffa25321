/*
 * Table list view of User items, typing the template container as ListViewDataItem<User> for
 * binding expressions.
 */
using System.Web.UI;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class UserListView : TableListView<User> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<User>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
