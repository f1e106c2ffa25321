/*
 * Page code-behind whose checkbox handler stores a welcome-screen preference, and whose data cache
 * is keyed on the global context parameters.
 */
using System;
using System.Collections;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class Home_FirstTime : BasePage
{
	protected void Page_Load(object sender, EventArgs e)
	{
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected void HideScreen_CheckedChanged(object sender, EventArgs e)
	{
		var chk = (System.Web.UI.WebControls.CheckBox)sender;
		// Inverted: ticking the box hides the screen, so a checked box stores false.
		SessionManager.UserPreference.ShowWelcomeScreen = !chk.Checked;
	}
}
