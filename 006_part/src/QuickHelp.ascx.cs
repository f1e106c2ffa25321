using System;
using System.Web;
using System.Web.UI;

/// <summary>
/// This is the user control for QuickHelp, which is a small window, usually popped up
/// by some JavaScript event (such as an icon onclick), and dynamically populated with a
/// small help text.
/// </summary>
public partial class _masterPages_Controls_QuickHelp : UserControl
{
    /// <summary>
    /// Event that fires when the "Load" button is clicked
    /// </summary>
    /// <param name="sender">Object raising this event</param>
    /// <param name="e">Event arguments</param>
    protected void GetQuickHelpContentButton_Click(object sender, EventArgs e)
    {
        // Dynamically create the script that invokes the client-side function to load the quick help 
        // content from the server application with the appropriate AJAX call.
        string script = string.Format("loadQuickHelp('{0}');", VirtualPathUtility.ToAbsolute("~/_content/QuickHelp/Home.htm"));

        // Create the startup script for the newly created quick help so that it loads its own content when created.
        ScriptManager.RegisterStartupScript(this, GetType(), "loadQuickHelp", script, true);
    }
}
