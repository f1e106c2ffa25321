/*
 * Shows an error page whose body is one user control chosen for the exception stored in session
 * under "Exception", after clearing the server's pending error. SMTP failures get a control that
 * depends on whether an SMTP server is configured. A CymeVik exception with the
 * missing-external-URL code gets its own control, and anything else gets the default handler.
 */
using System;
using System.Collections;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core.Pages;

public partial class Errors_DefaultErrorPage : BasePage
{
   

    #region Constructors
    public Errors_DefaultErrorPage()
    {
        ResetCache = false;
    }
    #endregion

    public Exception Exception
    {
        get { return (Exception)Session["Exception"]; }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return new Hashtable();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Clearing the last server error stops it from propagating further once this page handles
        // it.
        Server.ClearError();

        //If the user isn't logged in - hide the menus
        if (!Request.IsAuthenticated)
        {
            ShowApplicationMenu = false;
            ShowSystemMenu = false;
        }
        // The property rereads session on each access, so a missing entry is null and falls to the
        // default handler.
        if (Exception is SmtpException)
        {
            if (string.IsNullOrEmpty(ApplicationContext.CymeVikSettings.SmtpConfig.Server))
            {
                AddHandler("Controls/NoSmtpServer.ascx");
            }
            else
            {
                AddHandler("Controls/CouldNotSendEmail.ascx");
            }
        }
        else if (Exception is CymeVikException && ((CymeVikException) Exception).ErrorCode == ErrorCode.ConfigurationExternalUrlMissing)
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
        var control = LoadControl(controlsDefaulthandlerAscx);
        HandlerPlaceHolder.Controls.Add(control);
        // Data binding runs after the control joins the placeholder, so its bindings see the page
        // context.
        control.DataBind();
    }
}
