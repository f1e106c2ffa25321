/*
 * Shows an error page for an exception handed over in session state. Page_Load clears the server
 * error, takes the exception and the authentication flag out of session, and hides the menus for
 * users who were not authenticated. It then loads exactly one handler control. An SmtpException
 * gets NoSmtpServer when no SMTP server is configured and CouldNotSendEmail otherwise. Any other
 * exception gets ConfigurationExternalUrlMissing when the host name is not set and DefaultHandler
 * otherwise.
 */
using System;
using System.Collections;
using CymeVik.Business;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using System.Web.UI.WebControls;


public class Errors_DefaultErrorPage : BasePage
{
    private Exception _exception;

    private bool _isAuthenticated;

    protected PlaceHolder HandlerPlaceHolder;

    public Errors_DefaultErrorPage()
    {
        ResetCache = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return new Hashtable();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Server.ClearError();
        CaptureAndClearPassedInSessionData();

        if (!_isAuthenticated)
        {
            ShowApplicationMenu = false;
            ShowSystemMenu = false;
        }

        if (_exception is System.Net.Mail.SmtpException)
        {
            if (string.IsNullOrEmpty(ApplicationContext.CymeVikDbSettings.SmtpConfig.Server))
                AddHandler("Controls/NoSmtpServer.ascx");
            else
                AddHandler("Controls/CouldNotSendEmail.ascx");
        }
        else
        {
            // A null ConfigurationStatus falls through to the default handler.
            if (ApplicationContext.ConfigurationStatus != null && ApplicationContext.ConfigurationStatus.HostNameNotSet)
                AddHandler("Controls/ConfigurationExternalUrlMissing.ascx");
            else
                AddHandler("Controls/DefaultHandler.ascx");
        }
    }

    private void AddHandler(string controlsDefaultHandlerAscx)
    {
        // The exception is assigned before DataBind, because handlers such as DefaultHandler read
        // it while binding.
        var ctrl = LoadControl(controlsDefaultHandlerAscx);
        ((BaseErrorHandler)ctrl).Exception = _exception;
        HandlerPlaceHolder.Controls.Add(ctrl);
        ctrl.DataBind();
    }

    private void CaptureAndClearPassedInSessionData()
    {
        _exception = (Exception)Session["Exception"];
        // A missing flag counts as not authenticated, so the menus are hidden.
        _isAuthenticated = ((bool?)Session["IsAuthenticatedDuringException"] ?? false);

        // Both session entries are cleared so a later request does not show the same error again.
        Session["Exception"] = null;
        Session["IsAuthenticatedDuringException"] = null;
    } 
}
