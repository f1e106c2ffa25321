using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI;

/// <summary>
/// First time user? This screen can be shown once, then the hide screen chckbox can be used (it\s backed by user preference).
/// </summary>

public partial class Home_FirstTime : BasePage
{
    protected CheckBox HideScreen;

    protected void Page_Load(object sender, EventArgs e) { }

    /// <summary>
    /// Returns the data cache parameters belonging to this page
    /// Used for caching
    /// </summary>
    /// <returns>IDictionary</returns>
    protected override IDictionary GetDataCacheParameters()
    {
        // This page adds no keys of its own, so it shares the global cache scope.
        return ContextManager.Current.GetGlobalParameters();
    }

    /// <summary>
    /// Ticking the box stores the inverse in the preference: checked hides the welcome screen,
    /// unchecked shows it again.
    /// </summary>
    protected void HideScreen_CheckedChanged(object sender, EventArgs e)
    {
        var checkbox = (CheckBox)sender;

        SessionManager.UserPreference.ShowWelcomeScreen = !checkbox.Checked;
    }
}
