/*
 * Translates password-change errors between CymeVikError, keyed by legacy error definitions, and
 * ValidationMessage, keyed by ErrorCode, with one overload for each direction. Both overloads
 * cover the same seven password cases and throw System.Exception naming the code for anything
 * else. Only the minimum-length and reuse cases carry a value across: from the error's Action
 * parameter into the message, and back from the message's first parameter.
 */
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    public static class ErrorConverter
    {
        #region Public Functions
        /// <summary>
        /// The legacy InvalidPassword maps to the change-password-specific code
        /// InvalidPasswordForChangePassword; every other case keeps the same name on both sides.
        /// </summary>
        public static ValidationMessage ChangePasswordError(CymeVikError error)
        {
            if (error.ErrorDefinition == ErrorDefinition.Legacy.InvalidPassword)
            {
                return new ValidationMessage(ErrorCode.InvalidPasswordForChangePassword);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordNotDifferent)
            {
                return new ValidationMessage(ErrorCode.PasswordNotDifferent);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordMinLength)
            {
                // The Action parameter becomes the message's single parameter, which the reverse
                // overload later reads as its first parameter.
                return new ValidationMessage(ErrorCode.PasswordMinLength, error.Parameters[ErrorParameterKey.Action]);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresMixedCase)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresMixedCase);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresNumber)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresNumber);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresSymbol)
            {
                return new ValidationMessage(ErrorCode.PasswordRequiresSymbol);
            }
            else if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordCannotReuse)
            {
                return new ValidationMessage(ErrorCode.PasswordCannotReuse, error.Parameters[ErrorParameterKey.Action]);
            }
            else throw new System.Exception("Unexpected CymeVikError: " + error.ErrorDefinition.ErrorCode);
        }

        /// <summary>
        /// The mixed-case, number, symbol and not-different cases build their error through ToError
        /// with the literal "Password", while the invalid-password error is built with no argument
        /// at all.
        /// </summary>
        public static CymeVikError ChangePasswordError(ValidationMessage validationMessage)
        {
            if (validationMessage.ErrorMessageId == ErrorCode.InvalidPasswordForChangePassword)
            {
                return new CymeVikError(ErrorDefinition.Legacy.InvalidPassword);
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordNotDifferent)
            {
                return ErrorDefinition.Legacy.PasswordNotDifferent.ToError("Password");
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordMinLength)
            {
                // Reads the first parameter, the value placed there from the Action key when the
                // message was made by the other overload.
                return new CymeVikError(ErrorDefinition.Legacy.PasswordMinLength, validationMessage.Parameters[0]);
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresMixedCase)
            {
                return ErrorDefinition.Legacy.PasswordRequiresMixedCase.ToError("Password");
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresNumber)
            {
                return ErrorDefinition.Legacy.PasswordRequiresNumber.ToError("Password");
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresSymbol)
            {
                return ErrorDefinition.Legacy.PasswordRequiresSymbol.ToError("Password");
            }
            else if (validationMessage.ErrorMessageId == ErrorCode.PasswordCannotReuse)
            {
                return new CymeVikError(ErrorDefinition.Legacy.PasswordCannotReuse, validationMessage.Parameters[0]);
            }
            else throw new System.Exception("Unexpected ValidationMessage: " + validationMessage.ErrorMessageId);

        }
        #endregion
    }
}
