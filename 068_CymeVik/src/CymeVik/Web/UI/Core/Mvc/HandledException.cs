using System;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Core.Mvc
{
    // Some RTEs are handled by asp.net and thus do not result in the error log being 
    //   updated or the admin email being sent out.
    // This class allows us to throw a specific Exception that behave like any other
    //   exception, except that we know that the logging has already been taken cared of.
    public class HandledException : Exception
    {
        /// <summary>
        /// The message comes from the validation resource key and parameters; the original
        /// exception is kept as the inner exception.
        /// </summary>
        public HandledException(Exception e, ErrorCode resourceKey, params object[] parameters)
              : base(new ValidationMessage(resourceKey, parameters).GetErrorMessage(), e)
        {
        }

        public HandledException(ValidationMessage validationMessage, Exception e)
            : base(validationMessage.GetErrorMessage(), e)
        {
        }
    }
}
