/*
 * Table list view whose rows are DocumentSpaceUsageReportRow items; it changes nothing but the
 * declared container type of the item template.
 */
using CymeVik.Business.Reports;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class DocumentSpaceUsageListView : TableListView<DocumentSpaceUsageReportRow>
    {

        /// <summary>
        /// Binding expressions read ListViewDataItem&lt;DocumentSpaceUsageReportRow&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<DocumentSpaceUsageReportRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
