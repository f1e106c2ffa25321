/*
 * Table list view for DisplayWorkspace rows. The ItemTemplate override adds markup attributes and
 * passes the template to the base class.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class DisplayWorkspaceListView : TableListView<DisplayWorkspace> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<DisplayWorkspace>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
