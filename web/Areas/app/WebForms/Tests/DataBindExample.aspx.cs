/*
 * Test page exposing a Name property for data-binding expressions; the page binds only on its
 * first request.
 */
using System;


public partial class Tests_DataBindExample : System.Web.UI.Page
{
    protected string Name
    {
        get
        {
            // Yields "John" on the first request, the only time DataBind runs here, and "leslie"
            // on postbacks.
            return ( IsPostBack ) ? "leslie" : "John";
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.DataBind();
        }
    }
}
