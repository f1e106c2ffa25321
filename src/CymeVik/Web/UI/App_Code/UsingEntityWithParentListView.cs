/*
 * Table list view for UsingEntityWithParent entries. The template override passes the value
 * straight to the base, adding only parsing and container-type attributes.
 */
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class UsingEntityWithParentListView : TableListView<UsingEntityWithParent> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<UsingEntityWithParent>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
