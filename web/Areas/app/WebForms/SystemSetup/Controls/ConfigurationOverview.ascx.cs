using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Core;

/// <summary>
/// Summary description for SystemSetup_Controls_ConfigurationOverview
/// </summary>
public partial class SystemSetup_Controls_ConfigurationOverview : System.Web.UI.UserControl
{
    /// <summary>
    /// Handles the <see cref="E:System.Web.UI.Control.Load"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
