/*
 * Table list view over Interval objects, as opposed to the IntervalDataSet.IntervalRow rows that
 * IntervalListView binds.
 */
using CymeVik.Business.Intervals;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IntervalObjectListView : TableListView<Interval>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<Interval>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Forwards the template to the base class.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
