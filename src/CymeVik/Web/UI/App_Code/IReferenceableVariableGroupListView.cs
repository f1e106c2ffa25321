/*
 * Table list view of IReferenceableVariableGroup items.
 */
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class IReferenceableVariableGroupListView : TableListView<IReferenceableVariableGroup> {
		/// <summary>
		/// InnerProperty lets markup write the template as a child element. The setter only
		/// forwards it to the base.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<IReferenceableVariableGroup>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
