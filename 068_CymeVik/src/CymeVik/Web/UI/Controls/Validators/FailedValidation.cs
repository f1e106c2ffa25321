using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    /// This is a validator that can cause a Page.IsValid to return false and report an error
    /// It is the suggested way to display error messages created by code.  Most validators
    /// do not have the ability to make sure that the page passes validation when created
    /// explicity.
    /// </summary>
    public class FailedValidation : IValidator
    {
        private string _errorMessage;

        /// <summary>
        /// This constructor is used only by CreateExplicit, which assigns the message directly with
        /// no resource lookup.
        /// </summary>
        private FailedValidation()
        {
        }

        public FailedValidation(string resourceKey, params object[] parms)
        {
            _errorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Text, resourceKey, parms);
            // A missing resource is replaced by a placeholder message, so the error never renders
            // blank.
            if(string.IsNullOrEmpty(_errorMessage))
            {
                _errorMessage = ResourceConstants.CreateInvalidResourceMessage(ResourceType.Text, resourceKey, "");
            }
        }

        public FailedValidation(ValidationMessage message) : this(message.ResourceKey, (object[])message.Parameters)
        {
        }

        public FailedValidation(IList<ValidationMessage> errorMessages)
        {
            StringBuilder tb = new StringBuilder();

            foreach (ValidationMessage message in errorMessages)
            {
                string text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Text, message.ResourceKey, message.Parameters);
                if(string.IsNullOrEmpty(text))
                {
                    text = ResourceConstants.CreateInvalidResourceMessage(ResourceType.Text, message.ResourceKey, "");
                }
                
                // Each message is followed by "<br>", so the combined text is HTML with a trailing
                // break. An empty list yields an empty message.
                tb.Append(text).Append("<br>");
            }

            _errorMessage = tb.ToString();
        }

        #region IValidator Members

        public string ErrorMessage
        {
            get { return _errorMessage; }
            // The message and state are fixed at construction; the setters throw.
            set { throw new NotSupportedException(); }
        }

        public bool IsValid
        {
            // This validator always reports invalid, so adding it to a page forces Page.IsValid to
            // false.
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        public void Validate()
        {
        }

        #endregion

        public static FailedValidation CreateExplicit(string errorMessage)
        {
            FailedValidation failedValidation = new FailedValidation { _errorMessage = errorMessage };
            return failedValidation;
        }
    }
}
