/*
 * Page that binds on every request. Its DataSource property builds a new list of the strings "0"
 * to "19" each time it is read.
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
            List<string> strings = new List<string>();
            for (int i = 0; i < 20; i++)
            {
                strings.Add(i.ToString());
            }
            return strings;
        }
    }
}
