/*
 * An IValidator that always reports invalid and carries a fixed error message. The message comes
 * from a resource key with parameters, one ValidationMessage, a list of messages, or an explicit
 * string. Both setters throw NotSupportedException and Validate does nothing, so IsValid stays
 * false.
 */
#region

using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

#endregion

namespace CymeVik.Web.UI.Controls.Validators
{
    public class FailedValidation : IValidator
    {
        private string _errorMessage;

        /// <summary>
        /// Used only by CreateExplicit, which stores the given text as is, without a resource
        /// lookup.
        /// </summary>
        private FailedValidation()
        {
        }

        public FailedValidation(string resourceKey, params object[] parms) : this(new ValidationMessage(resourceKey, parms))
        {
        }

        public FailedValidation(ValidationMessage message)
        {
            _errorMessage = message.GetErrorMessage();
        }

        public FailedValidation(IList<ValidationMessage> errorMessages)
        {
            var errors = "";

            // Each message is followed by "<br>", so two messages give "A<br>B<br>". An empty list
            // gives an empty string.
            foreach (var message in errorMessages)
            {
                errors += message.GetErrorMessage() + "<br>";
            }

            _errorMessage = errors;
        }

        public static FailedValidation CreateExplicit(string errorMessage)
        {
            return new FailedValidation{_errorMessage = errorMessage};
        }

        #region IValidator Members
        
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                throw new NotSupportedException();
            }
        }
        
        public bool IsValid
        {
            get
            {
                return false;
            }

            set
            {
                throw new NotSupportedException();
            }
        }
        
        public void Validate()
        {
        }
        
        #endregion
    }
}
