/*
 * Table list view over IntervalValue items, with a typed item template and nothing else added.
 */
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IntervalValueListView : TableListView<IntervalValue>
    {

        /// <summary>
        /// Container is ListViewDataItem&lt;IntervalValue&gt; in binding expressions.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IntervalValue>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
       
        
    }
}
