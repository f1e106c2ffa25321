/*
 * Its button click registers a startup script that loads the home help page through loadQuickHelp.
 */
using System;
using CymeVik.Business.Managers;

public partial class _masterPages_Controls_QuickHelp : System.Web.UI.UserControl
{
    protected void GetQuickHelpContentButton_Click(object sender, EventArgs e)
    {
        string contentUrl = "~/_content/QuickHelp/Home.htm";
        // For an application at /app this gives /app/_content/QuickHelp/Home.htm.
        string absoluteUrl = System.Web.VirtualPathUtility.ToAbsolute(contentUrl);
        System.Text.StringBuilder script = new System.Text.StringBuilder();
        script.AppendFormat("loadQuickHelp('{0}');", absoluteUrl);
        // The key stops duplicate registration; true adds the script tags.
        System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "loadQuickHelp", script.ToString(), true);
    }
}
