/*
 * Turns any exception that escapes a Web API action into an HTTP error response, always by
 * throwing an HttpResponseException. OnException sorts the exception into a list of CymeVik
 * errors, decides whether to log it, logs it if so, and then passes the errors to
 * CreateResponseException. That method is public and static, so other code can build the same
 * response. It maps the errors to a status code and a reason phrase, and adds any cookies the
 * WebApiException supplied.
 */
using NLog;

using CymeVik.Common.Core.Errors;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.Services.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Filters;


namespace CymeVik.Web.Services.Core
{
	public class UnhandledExceptionFilter: ExceptionFilterAttribute
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Simply traps the exception and throws an http exception.
		/// </summary>
		/// <param name="context"></param>
		public override void OnException(HttpActionExecutedContext context)
		{
			IList<CymeVikError> errors;
			bool log = true;

			var exception   = context.Exception;
			var webApiEx    = exception as WebApiException;
			var databaseEx  = ExceptionUtils.GetDatabaseError(exception);

			// Errors come from one of three sources, in this order of priority: the
			// WebApiException's own list, a database error found by ExceptionUtils, or a single
			// general UnhandledException error built from the exception. The database branch
			// leaves log true, so a database error is always logged.
			if (webApiEx != null) {
				errors = webApiEx.Errors;
				log &= IsLoggableError(errors, context.Request?.RequestUri?.LocalPath);
			} else if (databaseEx != null) {
				errors = new[] { databaseEx.CymeVikError };
			} else {
				log = IsLoggableException(exception);
				errors = new[] { ErrorDefinition.General.UnhandledException.ToError(exception) };
			}

			if (log && exception != null) {
				// The legacy SQL database error goes to the HighPriority logger; every other
				// logged exception is written as fatal to this class's logger.
				if (databaseEx != null && databaseEx.CymeVikError?.ErrorDefinition == ErrorDefinition.Legacy.SqlDatabaseError) {
					HighPriority.Error(exception, databaseEx.Message);
				} else {
					Logger.Fatal(exception, exception.Message);
				}
			}

			throw CreateResponseException(context.Request, errors, webApiEx?.CookiesToIncludeInResponse);
		}


		/// <summary>
		/// These status codes have no named member in HttpStatusCode, so they are cast from their
		/// numbers.
		/// </summary>
		public const HttpStatusCode ConcurrencyHttpStatusCode = (HttpStatusCode)428;
		public const HttpStatusCode TooManyRequestsStatusCode = (HttpStatusCode)429;
		public const HttpStatusCode ValidationHttpStatusCode = (HttpStatusCode)422;


		public static HttpResponseException CreateResponseException(HttpRequestMessage request, IList<CymeVikError> errors, IList<CookieHeaderValue> cookiesToIncludeInResponse)
		{
			List<ErrorModel> models;
			// If building the models throws, the response falls back to a single
			// UnhandledException model built from that exception. The status code and the reason
			// still come from the original errors.
			try {
				models = errors.Select(e => new ErrorModel(e)).ToList();
			} catch (Exception ex) {
				models = new List<ErrorModel>() {
					new ErrorModel(ErrorDefinition.General.UnhandledException.ToError(ex)),
				};
			}

			var statusCode = GetStatusCode(errors);
			var response = request.CreateResponse(statusCode, models);
			response.ReasonPhrase = GetReason(statusCode, errors);

			if (cookiesToIncludeInResponse != null) {
				response.Headers.AddCookies(cookiesToIncludeInResponse);
			}

			return new HttpResponseException(response);
		}

		private static HttpStatusCode GetStatusCode(IList<CymeVikError> errors)
		{
			// Two or more errors are treated as a validation failure and get 422, whatever their
			// types. For a single error, its type picks the code: for example, Conflict gives 409
			// and a type not listed gives 500.
			if (errors.Count > 1) return ValidationHttpStatusCode;

			switch (errors[0].ErrorDefinition.Type) {
				case ErrorType.Concurrency:            return ConcurrencyHttpStatusCode;
				case ErrorType.Conflict:               return HttpStatusCode.Conflict;
				case ErrorType.NotAuthorized:          return HttpStatusCode.Unauthorized;
				case ErrorType.NotFound:               return HttpStatusCode.NotFound;
				case ErrorType.ServerConfiguration:    return HttpStatusCode.ServiceUnavailable;
				case ErrorType.UnexpectedError:        return HttpStatusCode.InternalServerError;
				case ErrorType.Validation:             return ValidationHttpStatusCode;
			}

			return HttpStatusCode.InternalServerError;
		}

		private static string GetReason(HttpStatusCode statusCode, IList<CymeVikError> errors)
		{
			// The reason is the status text plus the first error's definition name; for example, a
			// single NotFound error yields "Not Found - " followed by that name.
			string detail = errors.Count == 0 ? "" : " - " + errors[0].ErrorDefinition.Name;

			string statusText;
			switch (statusCode) {
				case ConcurrencyHttpStatusCode:           statusText = "Precondition Required"; break;
				case HttpStatusCode.Conflict:             statusText = "Conflict";               break;
				case HttpStatusCode.Unauthorized:         statusText = "Unauthorized";           break;
				case HttpStatusCode.NotFound:             statusText = "Not Found";              break;
				case HttpStatusCode.ServiceUnavailable:   statusText = "Service Unavailable";    break;
				case HttpStatusCode.InternalServerError:  statusText = "Internal Server Error";  break;
				case ValidationHttpStatusCode:            statusText = "Unprocessable Entity";   break;
				default:                                  statusText = "Internal Server Error";  break;
			}

			return statusText + detail;
		}

		/// <summary>
		/// Determines if the exception is considered 'loggable' to indicate something went wrong.
		/// </summary>
		/// <param name="exception"></param>
		/// <returns></returns>
		private static bool IsLoggableException(Exception exception)
		{
			if (exception == null) return false;

			// Cancelled operations, including TaskCanceledException, which derives from
			// OperationCanceledException, are not logged.
			if (exception is OperationCanceledException) return false;

			return true;
		}

		/// <summary>
		/// Determines if the error is considered 'loggable'.
		/// </summary>
		/// <param name="errors"></param>
		/// <param name="url"></param>
		/// <returns></returns>
		private static bool IsLoggableError(IList<CymeVikError> errors, string url)
		{
			// Zero or several errors are never logged; only a single error can be, and only if its
			// type is not NotAuthorized or Validation.
			if (errors.Count != 1) return false;

			// a missing photo is not loggable, the photo must have been deleted
			if (ReferenceEquals(errors[0].ErrorDefinition, ErrorDefinition.General.KeyNotFound) &&
				url?.EndsWith("/photo") == true)
			{
				return false;
			}

			switch (errors[0].ErrorDefinition.Type) {
				case ErrorType.NotAuthorized:
				case ErrorType.Validation:
					return false;
			}

			return true;
		}
	}
}
