/*
 * Shows an error page whose body is one user control, chosen by the type of the exception stored
 * in session. SMTP failures get a no-server control or a could-not-send control, depending on
 * whether an SMTP server is configured. A missing external URL configuration error gets its own
 * control, and anything else gets the default handler.
 */
using System;
using System.Collections;
using System.Net.Mail;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.Pages;

public partial class Errors_DefaultErrorPage : BasePage
{
    public Errors_DefaultErrorPage()
    {
        ResetCache = false;
    }

    public Exception Exception
    {
        // We rely on the session because the error not always gets redirect
        get { return (Exception)Session["Exception"]; }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return new Hashtable();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Clearing the server error ends the error state for this request so the page can render
        // normally.
        Server.ClearError();

        // Anonymous users see the page without the application and system menus.
        if (!Request.IsAuthenticated)
        {
            ShowApplicationMenu = false;
            ShowSystemMenu = false;
        }

        // If the session holds no exception, Exception is null and fails both type checks, so the
        // default handler is shown.
        if (Exception is SmtpException)
        {
            //Need to check if server is null, because if the server is not found a smtp exception is thrown
            if (string.IsNullOrEmpty(ApplicationContext.CymeVikDbSettings.SmtpConfig.Server))
            {
                AddHandler("Controls/NoSmtpServer.ascx");
            }
            else
            {
                AddHandler("Controls/CouldNotSendEmail.ascx");
            }
        }
        else if ((Exception is CymeVikException) && (((CymeVikException) Exception).ErrorCode == ErrorCode.ConfigurationExternalUrlMissing))
        {
            AddHandler("Controls/ConfigurationExternalUrlMissing.ascx");
        }
        else
        {
            AddHandler("Controls/DefaultHandler.ascx");
        }

    }

    private void AddHandler(string controlsDefaulthandlerAscx)
    {
        // The control is added to the placeholder before DataBind, so its binding runs with the
        // control already in the page.
        var control = LoadControl(controlsDefaulthandlerAscx);
        HandlerPlaceHolder.Controls.Add(control);
        control.DataBind();
    }
}
