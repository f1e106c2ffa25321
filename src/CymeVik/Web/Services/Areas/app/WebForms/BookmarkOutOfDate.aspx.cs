/*
 * The page's code-behind declares only its form control and an empty load handler, so the server
 * does no work of its own for this page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.App_Code;

namespace CymeVik.Web.Services.Areas.app.WebForms
{
    public class BookmarkOutOfDate : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
