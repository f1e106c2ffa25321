/*
 * Maps password errors between the Legacy CymeVikError definitions and ValidationMessage error
 * codes in both directions, and folds several password errors into one PasswordStrengthTooWeak
 * message. Each direction tests the known cases one after another and throws on anything else, so
 * a new password rule needs a branch in both overloads. Only the minimum length and the non-repeat
 * count carry a value across. In the reverse direction the other rules, apart from
 * InvalidPassword, get the literal "Password" as their parameter value.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    public static class PasswordErrorConverter
    {
        /// <summary>
        /// Converts each error through ChangePasswordError and joins their texts with "; ", so
        /// errors "a" and "b" give "a; b". No errors give an empty message, and a single unmatched
        /// error throws for the whole batch.
        /// </summary>
        public static ValidationMessage CreatePasswordTooWeakValidationMessage(IEnumerable<CymeVikError> passwordErrors)
        {
            string errorMessage = "";

            foreach (CymeVikError validatePasswordError in passwordErrors)
            {
                ValidationMessage singleErrorValidationMessage = ChangePasswordError(validatePasswordError);

                // The test is on the text built so far, not on position, so if a leading message
                // is empty the next one is appended without a separator.
                if (errorMessage == "")
                {
                    errorMessage += singleErrorValidationMessage.GetErrorMessage();
                }
                else
                {
                    errorMessage = errorMessage + "; " + singleErrorValidationMessage.GetErrorMessage();
                }
            }

            return new ValidationMessage(ErrorCode.PasswordStrengthTooWeak, errorMessage);
        }

        public static ValidationMessage ChangePasswordError(CymeVikError error)
        {
            if (error.ErrorDefinition == ErrorDefinition.Legacy.InvalidPassword)
            {
                return new ValidationMessage(ErrorCode.InvalidPasswordForChangePassword);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordNotDifferent)
            {
                return new ValidationMessage(ErrorCode.PasswordNotDifferent);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordMinLength)
            {
                // The indexer throws KeyNotFoundException if the error was built without a value
                // for this key.
                return new ValidationMessage(ErrorCode.PasswordMinLength, error.Parameters[ErrorParameterKey.MinimumPasswordLength]);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresLowerCase)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresLowerCase);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresUpperCase)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresUpperCase);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresNumber)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresNumber);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresSymbol)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresSymbol);
            }

            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordCannotReuse)
            {
                // Same lookup as the minimum length case, keyed by the non-repeat count.
                return new ValidationMessage(ErrorCode.PasswordCannotReuse, error.Parameters[ErrorParameterKey.PasswordNonRepeatCount]);
            }

            throw new Exception("Unexpected CymeVikError: " + error.ErrorDefinition.ErrorCode.ToString());
        }

        /// <summary>
        /// Rebuilds the CymeVikError for a ValidationMessage from its ErrorMessageId, the reverse
        /// of the overload above.
        /// </summary>
        public static CymeVikError ChangePasswordError(ValidationMessage validationMessage)
        {
            if (validationMessage.ErrorMessageId == ErrorCode.InvalidPasswordForChangePassword)
            {
                return new CymeVikError(ErrorDefinition.Legacy.InvalidPassword);
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordNotDifferent)
            {
                return ErrorDefinition.Legacy.PasswordNotDifferent.ToError("Password");
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordMinLength)
            {
                // The first message parameter becomes the first positional value, so it is keyed
                // by the definition's first parameter key.
                return new CymeVikError(ErrorDefinition.Legacy.PasswordMinLength, validationMessage.Parameters[0]);
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresLowerCase)
            {
                return ErrorDefinition.Legacy.PasswordRequiresLowerCase.ToError("Password");
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresUpperCase)
            {
                return ErrorDefinition.Legacy.PasswordRequiresUpperCase.ToError("Password");
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresNumber)
            {
                return ErrorDefinition.Legacy.PasswordRequiresNumber.ToError("Password");
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresSymbol)
            {
                return ErrorDefinition.Legacy.PasswordRequiresSymbol.ToError("Password");
            }

            if (validationMessage.ErrorMessageId == ErrorCode.PasswordCannotReuse)
            {
                return new CymeVikError(ErrorDefinition.Legacy.PasswordCannotReuse, validationMessage.Parameters[0]);
            }

            throw new Exception("Unexpected ValidationMessage: " + validationMessage.ErrorMessageId.ToString());
        }
    }
}
