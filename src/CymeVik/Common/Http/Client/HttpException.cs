/*
 * Carries the method, URL, status, reason phrase and response body of a failed HTTP call, and also
 * folds all of them into the exception message.
 */
using System;
using System.Net;
using System.Net.Http;

namespace CymeVik.Common.Http.Client
{
	public class HttpException : Exception
	{
		public string JsonContent { get; }
		public HttpMethod Method { get; }
		public string ReasonPhrase { get; }
		public HttpStatusCode StatusCode { get; }
		public string Url { get; }

		/// <summary>
		/// A null jsonContent concatenates as an empty string, so the message then ends in
		/// 'Content: '.
		/// </summary>
		public HttpException( HttpMethod method, string reasonPhrase, HttpStatusCode statusCode, string url, string jsonContent ) : base(
			string.Format( "{0} to ({1}) failed with Status Code {2} and reason: {3}. Content: ", method, url,
				statusCode, reasonPhrase ) + jsonContent ) {
			JsonContent = jsonContent;
			Method = method;
			StatusCode = statusCode;
			ReasonPhrase = reasonPhrase;
			Url = url;
		}
	}
}
