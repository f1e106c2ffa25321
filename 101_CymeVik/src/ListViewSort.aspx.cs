/*
 * Page that binds a list view to a custom data source on every load and re-sorts it when sorting
 * is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Web.UI.App_Code;

public partial class Tests_ListViewSort : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The sorting handler is attached on each load, and the list is rebound before any sort
        // event runs.
        ListView.Sorting += new EventHandler<ListViewSortEventArgs>(ListView_Sorting);

        ListView.DataSource = CustomDataSource.GetDataSource();
        ListView.DataBind();
    }


    void ListView_Sorting(object sender, ListViewSortEventArgs e)
    {
        // Orders the bound items ascending by the property named in the sort expression, read by
        // reflection, then rebinds.
        ListView.DataSource = ((System.Collections.IEnumerable)ListView.DataSource).Cast<object>().OrderBy(c => c.GetType().GetProperty(e.SortExpression).GetValue(c, null));
        ListView.DataBind();
    }
}
