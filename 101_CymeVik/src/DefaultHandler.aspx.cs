/*
 * Builds the error text and stack trace shown by the default error handler. DataBind resolves the
 * exception to display before base binding runs, so markup reading ErrorMessage and StackTrace
 * gets the computed values. A CymeVikException yields its localized validation message; any other
 * exception yields a generic resource message.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Query.Request;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Properties;
using CymeVik.Web.UI.Resources.Email;
using CymeVik.Web.UI.Utils;

public class Errors_Controls_DefaultHandler : BaseErrorHandler
{
    private string _errorMessage;
    private string _stackTrace;

    /// <summary>
    /// Both values stay null when no exception is set, because CreateMessageAndStackTraceForDisplay
    /// returns early.
    /// </summary>
    protected string ErrorMessage { get { return _errorMessage; } }
    protected string StackTrace { get { return _stackTrace; } }

    public override void DataBind()
    {
        // Must run before base.DataBind, or binding expressions would read the fields before they
        // are filled.
        CreateMessageAndStackTraceForDisplay(Exception);
        base.DataBind();
    }

    private static Exception GetExceptionToDisplay(Exception exception)
    {
        Exception exceptionRoot = exception;
        // Stops at the first CymeVikException below the top, otherwise at the innermost
        // exception. For example, wrapper → CymeVikException → SqlException shows the
        // CymeVikException.
        while (exceptionRoot.InnerException != null)
        {
            exceptionRoot = exceptionRoot.InnerException;
            if (exceptionRoot is CymeVikException)
            {
                break;
            }
        }
        return exceptionRoot;
    }

    private void CreateMessageAndStackTraceForDisplay(Exception exception)
    {
        if (exception == null)
        {
            return;
        }
        var exceptionToDisplay = GetExceptionToDisplay(exception);
        var cymeVikException = exceptionToDisplay as CymeVikException;
        if (cymeVikException != null)
        {
            ValidationMessage message = cymeVikException.ValidationMessage;
            // The resource key and format parameters both come from the exception's
            // ValidationMessage.
            _errorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Message, message.ResourceKey, message.Parameters);
        }
        else
        {
            // Any exception that is not a CymeVikException gets the same generic "UnexpectedError"
            // text, whatever its own message says.
            _errorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Message, "UnexpectedError");
        }
        // The trace text contains HTML line breaks, so it is meant to be rendered without
        // encoding; the message text is therefore encoded here.
        _stackTrace = System.Web.HttpUtility.HtmlEncode(exceptionToDisplay.Message) + "<br><br> Details: " + ExceptionUtils.FormatStackTraceForHtml(exceptionToDisplay);
    }
}
