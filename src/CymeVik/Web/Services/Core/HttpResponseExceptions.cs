/*
 * Turns a list of API errors into an HttpResponseException. The response body is the error list,
 * and the reason phrase is the first error's code.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Core
{
	public static class HttpResponseExceptions
	{
		public static HttpResponseException CreateResponseException(HttpRequestMessage request, HttpStatusCode statusCode, IList<WebApiError> errors)
		{
			return CreateException(statusCode, request, errors);
		}

		private static HttpResponseException CreateException(HttpStatusCode statusCode, HttpRequestMessage request, IList<WebApiError> errors)
		{
			var response = request.CreateResponse(statusCode, errors);
			// The list must hold at least one error; the first one alone names the reason phrase.
			response.ReasonPhrase = errors[0].Error.ToString();
			return new HttpResponseException(response);
		}
	}
}
