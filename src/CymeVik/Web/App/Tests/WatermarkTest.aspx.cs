/*
 * Code-behind for a test page that declares only its server form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CymeVik.Web.App.Tests
{
	public partial class WatermarkTest : System.Web.UI.Page
	{
		protected HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
