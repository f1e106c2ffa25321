/*
 * Error master page that data-binds itself on every load.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class _masterPages_Errors : System.Web.UI.MasterPage
{
	protected HtmlForm form1;
	protected HtmlImage Img1;
	protected ContentPlaceHolder MC;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Evaluates data-binding expressions in this master page and all of its child controls.
		DataBind();
	}
}
