/*
 * Table list view for ITreatmentGroup items.
 */
using System.Web.UI;
using CymeVik.Business.Randomizers;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class TreatmentGroupListView : TableListView<ITreatmentGroup> {
		/// <summary>
		/// The template passes unchanged to the base. The two attributes are all this override
		/// adds.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<ITreatmentGroup>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
