/*
 * Test page that binds ListView to CustomDataSource.GetDataSource on every request and, on a sort
 * request, reorders the items by the requested property.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.App_Code;

public partial class Tests_ListViewSort : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ListView.Sorting += new EventHandler<ListViewSortEventArgs>(ListView_Sorting);
        ListView.DataSource = CustomDataSource.GetDataSource();
        ListView.DataBind();
    }

    private void ListView_Sorting(object sender, ListViewSortEventArgs e)
    {
        // Sorts ascending by reading, through reflection, each item's public property named by
        // SortExpression; "Name", for example, orders by each item's Name. An unknown name makes
        // GetProperty return null, and the call on it throws when DataBind enumerates.
        ListView.DataSource = ((IEnumerable)ListView.DataSource).Cast<object>().OrderBy(c => c.GetType().GetProperty(e.SortExpression).GetValue(c, null));
        ListView.DataBind();

    }
}
