/*
 * Runs data binding for the page and all its child controls on load.
 */
using System;


public partial class _content_sql_ManualCreation : System.Web.UI.Page{
    protected void Page_Load(object sender, EventArgs e){
        Page.DataBind();
    }
}
