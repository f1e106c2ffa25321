/*
 * Shows a readable error message and an HTML stack trace for the exception assigned to the
 * handler. DataBind fills both strings, then binds, and the markup reads them through ErrorMessage
 * and StackTrace. A CymeVikException supplies its own validation message; any other exception uses
 * the UnexpectedError resource with that exception's message.
 */
using System;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.UserControls;


public class Errors_Controls_DefaultHandler : BaseErrorHandler
{

    private string _errorMessage;
    private string _stackTrace;

    protected string ErrorMessage
    {
        get {return _errorMessage;}
    }

    protected string StackTrace
    {
        get { return _stackTrace; }
    }
    /// <summary>
    /// The strings must be set before base.DataBind, or the bound expressions would read null.
    /// </summary>
    public override void DataBind()
    {
        CreateMessageAndStackTraceForDisplay(Exception);
        base.DataBind();
    }

    /// <summary>
    /// The outer exception itself is never checked. The walk stops at the first CymeVikException
    /// below it and otherwise returns the innermost exception. Example: if A wraps a
    /// CymeVikException B, which wraps C, the result is B.
    /// </summary>
    private static Exception GetExceptionToDisplay(Exception exception)
    {
        Exception ex = exception;
        while (ex.InnerException != null)
        {
            ex = ex.InnerException;
            if (ex is CymeVikException)
                break;
        }
        return ex;
    }

    private void CreateMessageAndStackTraceForDisplay(Exception exception)
    {
        // With no exception, both strings stay null.
        if (exception == null) return;

        
        Exception toDisplay = GetExceptionToDisplay(exception);

        if (toDisplay is CymeVikException)
        {
            CymeVikException cymeVikException = (CymeVikException)toDisplay;
            
            ValidationMessage message = cymeVikException.ValidationMessage;
            _errorMessage = message.GetErrorMessage();
        }
        else
        {
            _errorMessage =
                ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage,
                                                                "UnexpectedError",
                                                                toDisplay.Message);
        }

        // The message is HTML-encoded before the formatted stack trace is appended.
        _stackTrace = HttpUtility.HtmlEncode(toDisplay.Message) + "<br><br> Details: " + ExceptionUtils.FormatStackTraceForHtml(toDisplay);
    }
}
