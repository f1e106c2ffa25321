/*
 * Table list view whose rows are IntervalVariableSetting objects; every other behaviour is
 * inherited from TableListView.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Intervals;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.App_Code
{
    public class IntervalVariableAttributesListView : TableListView<IntervalVariableSetting>
    {

        /// <summary>
        /// Inner-element persistence, plus a ListViewDataItem&lt;IntervalVariableSetting&gt;
        /// container type for binding expressions.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IntervalVariableSetting>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
