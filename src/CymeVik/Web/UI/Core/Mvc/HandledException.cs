/*
 * Exception whose message comes from a ValidationMessage, given directly or built from an error
 * code and arguments; the cause is kept as the inner exception.
 */
using System;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Core.Mvc
{
	public class HandledException : Exception
	{
		public HandledException(Exception e, ErrorCode resourceKey, params object[] parameters)
			: base(new ValidationMessage(resourceKey, parameters).GetErrorMessage(), e){}

		public HandledException(ValidationMessage validationMessage, Exception e)
			: base(validationMessage.GetErrorMessage(), e){}
	}
}
