/*
 * Code-behind for an ASP.NET Web Forms page whose load step does no work.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _content_js_tests_VariablePanel_BasicTests : System.Web.UI.Page
{
    /// <summary>
    /// Called on each request, including postbacks, and currently left empty.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
