/*
 * Table list view over IntervalDataSet.IntervalRow rows.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code
{
    public class IntervalListView : TableListView<IntervalDataSet.IntervalRow>
    {

        /// <summary>
        /// The attributes carry the change, not the setter body: the template container becomes
        /// ListViewDataItem&lt;IntervalDataSet.IntervalRow&gt; and the template nests in markup.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IntervalDataSet.IntervalRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
