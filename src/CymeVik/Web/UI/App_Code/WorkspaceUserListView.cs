/*
 * WorkspaceUser table list view. The attributes on ItemTemplate let markup nest the template and
 * bind against ListViewDataItem<WorkspaceUser>.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class WorkspaceUserListView : TableListView<WorkspaceUser> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<WorkspaceUser>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
