/*
 * Shows only the head stylesheet that matches the signed-in user's saved page resolution.
 * Anonymous visitors get the medium and large stylesheets hidden, while the small one keeps its
 * existing visibility.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Core;

public partial class _masterPages_Controls_HeadCssAndScript : System.Web.UI.UserControl
{
	public UserPreference UserPreference
	{
		get { return ContextManager.Current.SessionManager.UserPreference; }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (SecurityUtils.IsAuthenticated())
		{
			// Ids are compared, so a stored resolution matching none of the three hides all three
			// stylesheets.
			bool isSmallResolution = UserPreference.PageResolution.Id == PageResolution.Small.Id;
			bool isMediumResolution = UserPreference.PageResolution.Id == PageResolution.Medium.Id;
			bool isLargeResolution = UserPreference.PageResolution.Id == PageResolution.Large.Id;

			SmallCss.Visible = isSmallResolution;
			MediumCss.Visible = isMediumResolution;
			LargeCss.Visible = isLargeResolution;
		}
		else
		{
			// SmallCss is not set here, so it stays as it already was.
			MediumCss.Visible = false;
			LargeCss.Visible = false;
		}
	}
}
