using System;
using System.Web;

public partial class _masterPages_Controls_QuickHelp : System.Web.UI.UserControl
{
	/// <summary>
	/// Registers a startup script that loads the absolute path of the quick help home page through
	/// loadQuickHelp.
	/// </summary>
	protected void GetQuickHelpContentButton_Click(object sender, System.EventArgs e)
	{
		var script = string.Format("loadQuickHelp('{0}');", VirtualPathUtility.ToAbsolute("~/_content/QuickHelp/Home.htm"));
		System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "loadQuickHelp", script, true);
	}
}
