/*
 * Email table list view whose template container is typed ListViewDataItem<Email>, so binding
 * expressions see that type.
 */
using System.Web.UI;
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code {
	public class EmailListView : TableListView<Email> {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<Email>))]
		public override ITemplate ItemTemplate {
			set {
				base.ItemTemplate = value;
			}
		}
	}
}
