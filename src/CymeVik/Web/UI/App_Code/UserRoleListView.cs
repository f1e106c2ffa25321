/*
 * Table list view of UserRole values. Its ItemTemplate comes from an inner element and binds
 * against ListViewDataItem<UserRole>.
 */
using System.Web.UI;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class UserRoleListView : TableListView<UserRole> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<UserRole>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
