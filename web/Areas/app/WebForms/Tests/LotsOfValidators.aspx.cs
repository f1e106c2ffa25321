/*
 * Test page that binds on every request and offers DataSource, a new list of the strings "0"
 * through "19", to its bound controls.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_LotsOfValidators : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }

    protected List<string> DataSource
    {
        get
        {
            List<string> items = new List<string>();
            for (int i = 0; i < 20; ++i)
            {
                items.Add(i.ToString());
            }
            return items;
        }
    }
}
