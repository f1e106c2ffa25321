/*
 * An exception type that carries a WebApiError, built from an error code with an optional detail
 * key and value. Two constructors turn a business error message into a code; one matches by name
 * string and the other by enum value. Each accepts at most one parameter and uses it as the detail
 * value. Messages that are not recognized become GenericError.
 */
using System;
using System.Linq;
using CymeVik.Common.Core.Errors;
using static CymeVik.Common.Core.Constants.ResourceConstants;

namespace CymeVik.Web.Services.Core
{
	public class WebApiException : Exception
	{
		/// <summary>
		/// The private setter is only called by Initialize, so this property is fixed once a
		/// constructor finishes.
		/// </summary>
		public WebApiError Error { get; private set; }

		public WebApiException(WebApiErrorCode code, WebApiErrorDetailKey? key = null, object value = null)
		{
			Initialize(code, key, value);
		}


		public WebApiException(string errorMessageId, object[] parameters)
		{
            // An empty parameter array gives a null value.
            var value = parameters.SingleOrDefault();
			var key = default(WebApiErrorDetailKey?);
			WebApiErrorCode code;

			if (parameters.Length > 1) throw new Exception("Not Supported");

			// Strings are compared against the ErrorMessage enum names. For example, the text
			// "InvalidLogin" maps the same way as the enum case.
			if (errorMessageId == ErrorMessage.PasswordVerificationFailed.ToString())
				code = WebApiErrorCode.InvalidUpdatedPassword;
			else if (errorMessageId == ErrorMessage.InvalidLogin.ToString())
			{
				code = WebApiErrorCode.InvalidLogin;
				// An invalid login names the UserName field and carries the single parameter as
				// its value.
				key = WebApiErrorDetailKey.UserName;
			}
			else if (errorMessageId == ErrorMessage.InvalidCurrentPassword.ToString())
				code = WebApiErrorCode.InvalidCurrentPassword;
			else if (errorMessageId == ErrorMessage.InvalidStudyCode.ToString())
				code = WebApiErrorCode.InvalidStudyCode;
			else if (errorMessageId == ErrorMessage.InvalidDoseForEncounter.ToString())
				code = WebApiErrorCode.InvalidDoseForEncounter;
			else if (errorMessageId == ErrorMessage.InvalidUrl.ToString())
				code = WebApiErrorCode.InvalidUrl;
			else if (errorMessageId == ErrorMessage.TooManyPasswordChangeAttempts.ToString())
				code = WebApiErrorCode.TooManyPasswordChangeAttempts;
			else
			{
				code = WebApiErrorCode.GenericError;
				// Without a key, Initialize builds an error from the code alone, so this value
				// does not reach the error.
				value = errorMessageId;
			}

			Initialize(code, key, value);
		}

        public WebApiException(ErrorMessage errorMessage, object[] parameters)
		{
			var value = parameters.SingleOrDefault();
			var key = default(WebApiErrorDetailKey?);
			WebApiErrorCode code;

			if (parameters.Length > 1) throw new Exception("Not Supported");

			switch (errorMessage)
			{
				case ErrorMessage.PasswordVerificationFailed:
					code = WebApiErrorCode.InvalidUpdatedPassword;
					break;

				case ErrorMessage.InvalidLogin:
					code = WebApiErrorCode.InvalidLogin;
					key = WebApiErrorDetailKey.UserName;
					break;

				case ErrorMessage.InvalidCurrentPassword:
					code = WebApiErrorCode.InvalidCurrentPassword;
					break;

				case ErrorMessage.InvalidStudyCode:
					code = WebApiErrorCode.InvalidStudyCode;
					key = WebApiErrorDetailKey.StudycodeString;
					break;

				case ErrorMessage.InvalidDoseForEncounter:
					code = WebApiErrorCode.InvalidDoseForEncounter;
					break;

				case ErrorMessage.InvalidUrl:
					code = WebApiErrorCode.InvalidUrl;
					break;

				case ErrorMessage.TooManyPasswordChangeAttempts:
					code = WebApiErrorCode.TooManyPasswordChangeAttempts;
					break;

				default:
					code = WebApiErrorCode.GenericError;
					key = WebApiErrorDetailKey.Value;
					// The enum's name becomes the value under the Value key. For example, an
					// unmapped ErrorMessage.X gives the value "X".
					value = errorMessage.ToString();
					break;
			}

			Initialize(code, key, value);
		}

		private void Initialize(WebApiErrorCode code, WebApiErrorDetailKey? key, object value)
		{
			// When there is no key, the value is ignored and only the code is stored.
			Error = key == null ? new WebApiError(code) : new WebApiError(code, key.Value, value);
		}
	}
}
