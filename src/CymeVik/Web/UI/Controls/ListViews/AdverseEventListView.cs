/*
 * Binds table list views to AdverseEventRow items; ItemTemplate is overridden only so markup
 * templates get a typed row container.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.Controls.ListViews
{
	public class AdverseEventListView : TableListView<AdverseEventDataSet.AdverseEventRow>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<AdverseEventDataSet.AdverseEventRow>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
