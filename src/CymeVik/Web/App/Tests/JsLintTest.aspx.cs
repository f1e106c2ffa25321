/*
 * Code-behind for a test page holding a single server form, with no server-side logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CymeVik.Business.Services;

namespace CymeVik.Web.App.Tests
{
	public partial class JsLintTest : System.Web.UI.Page
	{
		protected HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		private void Validate(string script)
		{
		}
	}
}
