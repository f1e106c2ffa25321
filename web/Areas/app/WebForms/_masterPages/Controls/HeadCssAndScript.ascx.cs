/*
 * Chooses which size-specific stylesheet element is rendered, based on the signed-in user's page
 * resolution preference.
 */
using System;
using CymeVik.Web.UI.Core;

public partial class _masterPages_Controls_HeadCssAndScript : System.Web.UI.UserControl
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl Link1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl SmallCss;
    protected System.Web.UI.HtmlControls.HtmlGenericControl MediumCss;
    protected System.Web.UI.HtmlControls.HtmlGenericControl LargeCss;
    
    public UserPreference UserPreference
    {
        // Read from the session on each access, not stored in the control.
        get { return ContextManager.Current.SessionManager.UserPreference; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // For signed-in users, the stylesheet whose id matches is shown; if no id matches, all
        // three are hidden.
        if (SecurityUtils.IsAuthenticated())
        {
            this.SmallCss.Visible = UserPreference.PageResolution.Id == PageResolution.Small.Id;
            this.MediumCss.Visible = UserPreference.PageResolution.Id == PageResolution.Medium.Id;
            this.LargeCss.Visible = UserPreference.PageResolution.Id == PageResolution.Large.Id;
        }
        else
        {
            // Anonymous users keep SmallCss at its markup setting while the other two are hidden.
            this.MediumCss.Visible = false;
            this.LargeCss.Visible = false;
        }
    }
}
