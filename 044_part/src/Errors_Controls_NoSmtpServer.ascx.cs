/*
 * Binds the control on each page load, so its markup bindings are evaluated.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;


public partial class Errors_Controls_NoSmtpServer : BaseErrorHandler
{
	#region Event Handlers

	protected void Page_Load(object sender, EventArgs e)
	{
		DataBind();
	}
	#endregion

}
