/*
 * Table list view of VariableMissingValue items. The item template is an inner markup element
 * typed to ListViewDataItem<VariableMissingValue>.
 */
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class VariableMissingValueListView : TableListView<VariableMissingValue> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<VariableMissingValue>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
