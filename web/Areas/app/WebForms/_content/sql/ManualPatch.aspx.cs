/*
 * Code-behind that binds all of the page's data expressions on every request.
 */
using System;
using System.Data.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business;

public partial class _content_sql_ManualPatch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        this.DataBind();
    }
}  
