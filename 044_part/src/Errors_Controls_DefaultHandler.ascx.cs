/*
 * Builds the error text and stack trace an error control shows for an exception. DataBind fills
 * both fields from the inherited Exception before binding, so the protected properties hold values
 * when markup reads them. A CymeVikException found inside picks a resource message; any other
 * exception gets the generic unexpected-error text.
 */
using System;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;


public partial class Errors_Controls_DefaultHandler : BaseErrorHandler
{
	#region Private Fields

	private string _errorMessage;
	private string _stackTrace;

	#endregion

	#region Protected Properties

	protected string ErrorMessage
	{
		get { return _errorMessage; }
	}

	protected string StackTrace
	{
		get { return _stackTrace; }
	}

	#endregion

	#region Public Methods

	public override void DataBind()
	{
		// With a null Exception nothing is set and both properties stay null.
		CreateMessageAndStackTraceForDisplay(Exception);
		base.DataBind();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Walks inner exceptions and stops at the first CymeVikException; with none, returns the
	/// innermost one.
	/// </summary>
	private static Exception GetExceptionToDisplay(Exception exception)
	{
		Exception exceptionToSearch = exception;
		while(exceptionToSearch.InnerException != null)
		{
			exceptionToSearch = exceptionToSearch.InnerException;
			// Tested only after stepping inward, so an outer CymeVikException with inner
			// exceptions is skipped.
			if(exceptionToSearch is CymeVikException)
			break;
		}
		return exceptionToSearch;
	}

	private void CreateMessageAndStackTraceForDisplay(Exception exception)
	{
		if(exception == null)
			return;

		var exceptionToSearch = GetExceptionToDisplay(exception);

		if(exceptionToSearch is CymeVikException)
		{
			var validationMessage = ((CymeVikException) exceptionToSearch).ValidationMessage;
			_errorMessage =
				ApplicationContext.ResourceProvider.GetErrorMessage
					(ResourceType.WebPageMessages, validationMessage.ResourceKey, validationMessage.Parameters);
		}
		else
		{
			_errorMessage =
				ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.WebPageMessages, "UnexpectedError");
		}
		// Only the message is HTML-encoded here; the result is markup with literal br tags.
		_stackTrace = HttpUtility.HtmlEncode(exceptionToSearch.Message) + "<br><br> Details: " + ExceptionUtils.FormatStackTraceForHtml(exceptionToSearch);
	}
	#endregion

}
