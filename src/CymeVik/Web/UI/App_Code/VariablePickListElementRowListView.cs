/*
 * Table list view over typed VariablePickListElementDataSet rows. Binding expressions see the
 * container as ListViewDataItem of that row type.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class VariablePickListElementRowListView : TableListView<VariablePickListElementDataSet.VariablePickListElementRow> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<VariablePickListElementDataSet.VariablePickListElementRow>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
