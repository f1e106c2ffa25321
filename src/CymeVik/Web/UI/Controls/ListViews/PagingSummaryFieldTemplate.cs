/*
 * Writes a paging summary as literal text into a DataPager: the start row index, " - ", the start
 * plus the page size, " of " and the total row count. For example, StartRowIndex 20, PageSize 10
 * and a total of 50 give "20 - 30 of 50". The container must be a DataPager or the cast throws.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingSummaryFieldTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            var pager = (DataPager)container;

            container.Controls.Add(new LiteralControl(pager.StartRowIndex.ToString()));
            container.Controls.Add(new LiteralControl(" - "));
            container.Controls.Add(new LiteralControl((pager.StartRowIndex + pager.PageSize).ToString()));
            container.Controls.Add(new LiteralControl(" of "));
            container.Controls.Add(new LiteralControl(pager.TotalRowCount.ToString()));
        }
    }
}
