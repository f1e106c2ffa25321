/*
 * Gives pages a table list view of adverse event rows whose ItemTemplate is written as an inner
 * element, with Container typed as ListViewDataItem of AdverseEventRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.AdverseEventDataSet.AdverseEventRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.AdverseEventDataSet.AdverseEventRow>;

namespace App_Code
{
	public class AdverseEventListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
