/*
 * Paging list view, not a table list view, of SubjectVariableGroupSummary items; ItemTemplate is
 * an inner element whose Container is a ListViewDataItem of SubjectVariableGroupSummary.
 */
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

using PagingListView = CymeVik.Web.UI.Controls.ListViews.PagingListView<CymeVik.Business.Variables.SubjectVariableGroupSummary>;

using PagingListViewDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Variables.SubjectVariableGroupSummary>;

namespace App_Code
{
    public class SubjectVariableGroupSummaryListView : PagingListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(PagingListViewDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
