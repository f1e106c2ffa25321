/*
 * Table list view of IntervalValue items, with ItemTemplate declared inline and its Container
 * typed as ListViewDataItem of IntervalValue.
 */
using System.Web.UI;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Core.Value.IntervalValue>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Core.Value.IntervalValue>;

namespace App_Code
{
	public class IntervalValueListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
