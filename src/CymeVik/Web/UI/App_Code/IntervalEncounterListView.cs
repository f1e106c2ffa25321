/*
 * Table list view for IntervalEncounter items; it only re-declares ItemTemplate for typed data
 * binding.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IntervalEncounterListView : TableListView<IntervalEncounter>
    {

        /// <summary>
        /// Markup writes the template as a child element, and Container resolves to
        /// ListViewDataItem&lt;IntervalEncounter&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IntervalEncounter>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
