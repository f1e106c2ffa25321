/*
 * Fills a DataPager field with literal text summarising the current page. For example,
 * StartRowIndex 20, PageSize 10 and 45 rows give "20 - 30 of 45".
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingSummaryFieldTemplate : ITemplate
    {
        #region Methods (1) 

        // Public Methods (1) 

        public void InstantiateIn(Control container)
        {
            // The container must be the DataPager itself, or this cast throws
            // InvalidCastException.
            DataPager pager = (DataPager)container;
            container.Controls.Add(new LiteralControl(pager.StartRowIndex.ToString()));
            container.Controls.Add(new LiteralControl(" - "));
            container.Controls.Add(new LiteralControl((pager.StartRowIndex + pager.PageSize).ToString()));
            container.Controls.Add(new LiteralControl(" of "));
            container.Controls.Add(new LiteralControl(pager.TotalRowCount.ToString()));
        }

        #endregion Methods 
    }
}
