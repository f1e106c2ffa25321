/*
 * Head-section view control that exposes the current session's user preferences to its markup.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Core;

public partial class _masterPages_Controls_HeadCssAndScript : System.Web.Mvc.ViewUserControl
{
	protected HtmlGenericControl Link1;

	/// <summary>
	/// Read anew on each access rather than cached in a field.
	/// </summary>
	public UserPreference UserPreference { get { return ContextManager.Current.SessionManager.UserPreference; } }

	protected void Page_Load(object sender, EventArgs e)
	{
	}
}
