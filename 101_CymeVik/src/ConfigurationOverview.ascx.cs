/*
 * Code-behind for a user control whose page load handler does nothing.
 */
using System;
using System.Web.UI;

public class SystemSetup_Controls_ConfigurationOverview : System.Web.UI.UserControl
{
    #region Page Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }


    #endregion
}
