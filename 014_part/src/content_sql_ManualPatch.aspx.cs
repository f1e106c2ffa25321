/*
 * On page load, resolves data-binding expressions across this page and its child controls.
 */
using System;


public partial class _content_sql_ManualPatch : System.Web.UI.Page{
    protected void Page_Load(object sender, EventArgs e){
        Page.DataBind();
    }
}
