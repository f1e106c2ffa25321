/*
 * Paging list view over SubjectVariableGroupSummary items, using the same base as MruListView.
 */
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.Variables;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;



namespace CymeVik.Web.UI.App_Code
{
    public class SubjectVariableGroupSummaryListView : PagingListView<SubjectVariableGroupSummary>
    {


        /// <summary>
        /// The template is persisted as an inner element whose Container is
        /// ListViewDataItem&lt;SubjectVariableGroupSummary&gt;; reads use the inherited getter.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<SubjectVariableGroupSummary>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
