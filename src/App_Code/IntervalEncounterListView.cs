/*
 * Table list view of IntervalEncounter items; the attributes make ItemTemplate an inner element
 * and type its Container as ListViewDataItem of IntervalEncounter.
 */
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.IntervalsNS.IntervalEncounter>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.IntervalsNS.IntervalEncounter>;

namespace App_Code
{
    public class IntervalEncounterListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
