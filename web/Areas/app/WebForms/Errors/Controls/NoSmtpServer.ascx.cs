using System;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Shown for an SmtpException when no SMTP server is configured.
/// </summary>
public class Errors_Controls_NoSmtpServer : BaseErrorHandler
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // forces smtp server info to be shown
        DataBind();
    }
}
