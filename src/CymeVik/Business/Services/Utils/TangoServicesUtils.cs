/*
 * Helpers for reading responses from an external HTTP service. They turn a failed call into a
 * CymeVikException, read the balance and the first order's reference id from JSON, and classify
 * status codes.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http.Client;

namespace CymeVik.Business.Services.Utils
{
	public static class TangoServicesUtils
	{
		public static CymeVikException ConvertTangoException(HttpException httpException)
		{
			var error = ErrorDefinition.General.UnexpectedError.ToError(httpException.Message);
			var message = GetErrorMessageFromContent(httpException.JsonContent);

			// A message from the JSON body wins over the HTTP exception's own message, and that
			// exception is passed along.
			return new CymeVikException(!string.IsNullOrEmpty(message)
				                              ? message
				                              : httpException.Message,
			                              error,
			                              null,
			                              httpException);
		}

		public static float? GetBalanceFromAccountContent(JObject data)
		{
			var token = data?["currentBalance"];

			// Null when data is null or has no currentBalance.
			return token?.Value<float>();
		}

		public static bool TangoOrderDefinitelyNotCreated(System.Net.HttpStatusCode statusCode)
		{
			// True only for 4xx codes: 404 gives true, while 500 and 201 give false.
			return statusCode >= System.Net.HttpStatusCode.BadRequest
			       && statusCode < System.Net.HttpStatusCode.InternalServerError;
		}

		public static string GetReferenceOrderIdFromOrderListContent(JObject data)
		{
			var token = data?["orders"];

			// Null data, a missing orders key or an empty list all return null here.
			if (!(token?.HasValues).GetValueOrDefault())
				return null;

			return token.FirstOrDefault()?["referenceOrderID"]
			            ?.ToString();
		}

		/// <summary>
		/// Prefers a top-level message. Next comes the first errors entry's invalidValue, spaced
		/// before capitals, then that entry's message.
		/// </summary>
		private static string GetErrorMessageFromContent(string content)
		{
			if (string.IsNullOrEmpty(content))
				return null;

			var data = CymeVik.Web.UI.Utils.JsonUtils.FromJson<JObject>(content, true);

			var message = data["message"];
			if (message != null)
				return message.ToString();

			var errors = data["errors"];
			if (errors?.HasValues != true)
				return null;

			var error = errors.FirstOrDefault();

			var invalidValue = error?[("invalidValue")]?.ToString();
			if (!string.IsNullOrEmpty(invalidValue))
				return StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(invalidValue);

			return error?[("message")]?.ToString();
		}
	}
}
