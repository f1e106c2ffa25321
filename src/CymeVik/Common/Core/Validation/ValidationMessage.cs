using System;
using System.Collections.Generic;
using System.Diagnostics;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Common.Core.Validation
{
	/// <summary>
	/// A message is keyed either by an ErrorCode or by a legacy string key; when the code is
	/// ErrorCode.None, the legacy key is the one used.
	/// </summary>
	public class ValidationMessage
	{
		#region PrivateFields

		private ErrorCode _errorResourceKey;
		private readonly string _legacyErrorResourceKey;

		#endregion

		#region Constructor

		/// <summary>
		/// Instantiate a ValidationMessage with the given resource key and the parameters associated with it.
		/// The parameters dictate how the message that is displayed is formatted. A message containing a placeholder such as {0}
		/// needs a matching parameter to be passed in so the placeholder can be filled before the message is displayed.
		/// </summary>
		/// <param name="resourceKey">The error message to display.</param>
		/// <param name="parameters">The parameters that are to be put into the message.</param>
		public ValidationMessage(ErrorCode resourceKey, params object[] parameters)
		{
			_errorResourceKey = resourceKey;
			// Error codes resolve under an "ErrorMessage_" prefix, so the code Foo looks up
			// "ErrorMessage_Foo".
			ResourceKeyPrefix = "ErrorMessage";
			// A null params array becomes empty, so DiagnosticMessage can always enumerate
			// Parameters.
			Parameters = parameters ?? Array.Empty<object>();
		}

		/// <summary>
		/// Legacy constructor. We want people to move toward using the Enumeration for the ErrorMessageId, so if there is 
		/// a copy of a ValidatiogMessage that exists that we need to maintain, we provide this constructor that allows
		/// making a copy based on a resource key string instead of an enumeration.
		/// </summary>
		/// <param name="resourceKey"></param>
		/// <param name="parameters"></param>
		public ValidationMessage(string resourceKey, params object[] parameters)
		{
			_legacyErrorResourceKey = resourceKey;
			// Legacy keys are used exactly as given, with no prefix.
			ResourceKeyPrefix = "";
			Parameters = parameters ?? Array.Empty<object>();
		}

		#endregion

		#region Properties

		public ErrorCode ErrorMessageId
		{
			get { return _errorResourceKey; }
			set { _errorResourceKey = value; }
		}

		private string FullResourceKey
		{
			get
			{
				// The prefix and "_" are added only when a prefix is set; a legacy key "Bad_Date"
				// stays "Bad_Date".
				string resourceKey = RawResourceKey;

				if (String.IsNullOrEmpty(ResourceKeyPrefix))
				{
					return resourceKey;
				}
				return ResourceKeyPrefix + "_" + resourceKey;
			}
		}

		public object[] Parameters { get; private set; }

		public string RawResourceKey
		{
			get
			{
				// A code other than NONE takes precedence over the legacy string.
				if (_errorResourceKey != ErrorCode.None)
				{
					return _errorResourceKey.ToString();
				}
				return _legacyErrorResourceKey;
			}
		}

		/// <summary>
		/// The prefix used to scope the resource key of the validation message.
		/// It is set to ErrorMessage for error codes and left empty for legacy resource keys.
		/// </summary>
		private string ResourceKeyPrefix { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Gives the full key followed by the parameters joined by ", ", for example
		/// "ErrorMessage_Foo: 3, abc"; a null parameter adds an empty entry.
		/// </summary>
		internal string DiagnosticMessage()
		{
			var messageParameters = "";
			foreach (var param in Parameters)
			{
				if (messageParameters.Length > 0)
				{
					messageParameters += ", ";
				}
				messageParameters += param?.ToString();
			}
			return FullResourceKey + ": " + messageParameters;
		}

		/// <summary>
		/// The Conditional attribute makes calls to this check compile away outside DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private static void ValidateParameterTypes(IEnumerable<object> parameters)
		{
			if (parameters == null)
			{
				return;
			}
			foreach (var param in parameters)
			{
				if (param == null)
				{
					continue;
				}

				var paramType = param.GetType();
				// The type comparison is exact, so a boxed enum value never equals typeof(Enum).
				if ((paramType != typeof(string)) && (paramType != typeof(int)) && (paramType != typeof(Enum)))
				{
					throw new Exception("Invalid parameter Type for a Validation Message: " + paramType);
				}
			}
		}

		/// <summary>
		/// Returns the localized message for the error code.
		/// </summary>
		/// <returns></returns>
		public string GetErrorMessage()
		{
			string message;
			// Error codes and legacy keys are resolved through different resource sources.
			if (_errorResourceKey != CymeVik.Common.Core.Constants.ErrorCode.None)
			{
				message = ResourceAccessors.Page.Get(FullResourceKey, false, Parameters);
			}
			else
			{
				message = CymeVik.Common.Core.Applications.ResourceContext.ResourceProvider.GetErrorMessage(CymeVik.Common.Core.Applications.ResourceType.ErrorMessage, FullResourceKey, this.Parameters);
				// An empty lookup result is replaced by the standard invalid-resource message, so
				// callers never receive empty text.
				if (String.IsNullOrEmpty(message))
				{
					message = CymeVik.Common.Core.Constants.ResourceConstants.CreateInvalidResourceMessage(CymeVik.Common.Core.Applications.ResourceType.ErrorMessage, FullResourceKey, "");
				}
			}
			return message;
		}

		public override string ToString()
		{
			return FullResourceKey;
		}

		#endregion
	}
}
