/*
 * Table list view over OutputIntervalGroup items; everything but the template typing comes from
 * TableListView.
 */
using CymeVik.Business.Intervals;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class OutputIntervalGroupListView : TableListView<OutputIntervalGroup>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<OutputIntervalGroup>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Reads go to the inherited getter.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
