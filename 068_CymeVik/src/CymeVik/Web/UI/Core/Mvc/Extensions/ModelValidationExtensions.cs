/*
 * Turns error codes, ValidationMessage objects and CymeVikError objects into entries in either a
 * List of ValidationResult, as returned from IValidatableObject.Validate, or a
 * ModelStateDictionary. Each entry's text comes from ValidationMessage.GetErrorMessage; the
 * overloads differ only in which key or member names the entry is filed under.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class ModelValidationExtensions {
    public static void AddErrorMessage(this List<ValidationResult> results, ErrorCode errorCode, params object[] parameters) {
      // errorCode.ToString() makes this resolve to the string overload, so the member name is the
      // enum name, e.g. ErrorCode.UndefinedValidationError files under "UndefinedValidationError".
      AddErrorMessage(results, errorCode.ToString(), errorCode, parameters);
    }

    public static void AddErrorMessage(this List<ValidationResult> results, string[] fieldNames, ErrorCode errorCode, params object[] parameters) {
      var validationMessage = new ValidationMessage(errorCode, parameters);

      results.Add(new ValidationResult(validationMessage.GetErrorMessage(), fieldNames));
    }

    public static void AddErrorMessage(this List<ValidationResult> results, string fieldName, ErrorCode errorCode, params object[] parameters) {
      var validationMessage = new ValidationMessage(errorCode, parameters);
      // A null or empty field name falls back to the message's RawResourceKey, so the result
      // always names one member.
      fieldName = string.IsNullOrEmpty(fieldName) ? validationMessage.RawResourceKey : fieldName;

      results.Add(new ValidationResult(validationMessage.GetErrorMessage(), new string[] { fieldName }));
    }

    public static void AddErrorMessage(this ModelStateDictionary modelState, ErrorCode errorCode, params object[] parameters) {
      ValidationMessage validationMessage = new ValidationMessage(errorCode, parameters);

      // The empty key makes this a model-level error, shown by a validation summary rather than
      // next to a field.
      modelState.AddModelError("", validationMessage.GetErrorMessage());
    }

    public static void AddErrorMessage(this ModelStateDictionary modelState, string key, ErrorCode errorCode, params object[] parameters) {
      ValidationMessage validationMessage = new ValidationMessage(errorCode, parameters);

      modelState.AddModelError(key, validationMessage.GetErrorMessage());
    }

    public static void AddValidationMessage(this ModelStateDictionary modelState, ValidationMessage message, string key = null) {
      key = string.IsNullOrEmpty(key) ? message.RawResourceKey : key;
      modelState.AddModelError(key, message.GetErrorMessage());
    }

    public static void AddValidationMessage(this ModelStateDictionary modelState, CymeVikError error, string key = null) {
      // An error without a ValidationMessage still yields an entry: a generic
      // UndefinedValidationError message carrying the error definition's code as its parameter.
      if (error.ValidationMessage == null) {
        AddValidationMessage(modelState, new ValidationMessage(ErrorCode.UndefinedValidationError, error.ErrorDefinition.ErrorCode), key);
      } else {
        AddValidationMessage(modelState, error.ValidationMessage, key);
      }
    }

    public static void AddValidationMessages(this ModelStateDictionary modelState, IEnumerable<ValidationMessage> messages) {
      // No key is passed, so each message is filed under its RawResourceKey.
      foreach (ValidationMessage msg in messages) {
        AddValidationMessage(modelState, msg);
      }
    }

    public static void AddValidationMessages(this ModelStateDictionary modelState, IEnumerable<CymeVikError> errors) {
      foreach (CymeVikError err in errors) {
        AddValidationMessage(modelState, err);
      }
    }
  }
}
