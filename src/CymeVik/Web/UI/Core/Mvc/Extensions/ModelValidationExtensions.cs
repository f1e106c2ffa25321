/*
 * Turns error codes into user-facing validation errors. Each call builds a ValidationMessage from
 * an ErrorCode and its parameters, takes its text from GetErrorMessage, and adds it either to a
 * list of ValidationResult or to MVC's ModelStateDictionary. Where no field name or key is given,
 * the message's RawResourceKey is used instead. CymeVikError values without a ValidationMessage
 * are reported through a fallback code.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class ModelValidationExtensions
    {
        public static void AddErrorMessage(this List<ValidationResult> results, ErrorCode errorCode, params object[] parameters)
        {
            // The enum name of the code becomes the field name, so this goes through the string
            // overload and never reaches its empty-name fallback.
            AddErrorMessage(results, errorCode.ToString(), errorCode, parameters);
        }
        public static void AddErrorMessage(this List<ValidationResult> results, string[] fieldNames, ErrorCode errorCode, params object[] parameters)
        {
            ValidationMessage validationMessage = new ValidationMessage(errorCode, parameters);
            results.Add(new ValidationResult(validationMessage.GetErrorMessage(), fieldNames));
        }

        public static void AddErrorMessage(this List<ValidationResult> results, string fieldName, ErrorCode errorCode, params object[] parameters)
        {
            ValidationMessage validationMessage = new ValidationMessage(errorCode, parameters);

            // A null or empty field name falls back to the message's raw resource key, so the
            // result always names some member.
            fieldName = string.IsNullOrEmpty(fieldName) ? validationMessage.RawResourceKey : fieldName;

            results.Add(new ValidationResult(validationMessage.GetErrorMessage(), new[] { fieldName }));
        }

        public static void AddErrorMessage(this ModelStateDictionary modelState, ErrorCode errorCode, params object[] parameters)
        {
            var validationMessage = new ValidationMessage(errorCode, parameters);
            // The empty key records the error against the model as a whole rather than a single
            // property.
            modelState.AddModelError("", validationMessage.GetErrorMessage());
        }

        public static void AddErrorMessage(this ModelStateDictionary modelState, string key, ErrorCode errorCode, params object[] parameters)
        {
            var validationMessage = new ValidationMessage(errorCode, parameters);
            modelState.AddModelError(key, validationMessage.GetErrorMessage());
        }

        public static void AddValidationMessage(this ModelStateDictionary modelState, ValidationMessage message, string key = null)
        {
            // A null or empty key is replaced by the message's raw resource key.
            key = string.IsNullOrEmpty(key) ? message.RawResourceKey : key;

            modelState.AddModelError(key, message.GetErrorMessage());
        }

        public static void AddValidationMessage(this ModelStateDictionary modelState, CymeVikError error, string key = null)
        {
            if (error.ValidationMessage == null)
            {
                // The error's own code is passed as the parameter of the fallback message, so the
                // original code still appears in the text.
                modelState.AddValidationMessage(new ValidationMessage(ErrorCode.CymeVikErrorWithNoValidationMessage, error.ErrorDefinition.ErrorCode), key);
            }
            else
            {
                modelState.AddValidationMessage(error.ValidationMessage, key);
            }
        }

        public static void AddValidationMessages(this ModelStateDictionary modelState, IEnumerable<ValidationMessage> messages)
        {
            foreach (var message in messages)
            {
                // No key is passed, so each message is keyed by its own resource key.
                modelState.AddValidationMessage(message);
            }
        }

        public static void AddValidationMessages(this ModelStateDictionary modelState, IEnumerable<CymeVikError> errors)
        {
            foreach (var error in errors)
            {
#pragma warning disable S3217 // "Explicit" conversions of "foreach" loops should not be used
                // Each error goes through the CymeVikError overload, including its fallback for a
                // missing ValidationMessage.
                modelState.AddValidationMessage(error);
#pragma warning restore S3217 // "Explicit" conversions of "foreach" loops should not be used
            }
        }
    }
}
