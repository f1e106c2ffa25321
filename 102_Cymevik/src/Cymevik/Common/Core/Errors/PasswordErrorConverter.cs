/*
 * Translates password errors between the CymeVikError and ValidationMessage forms by walking a
 * chain of equality checks. The first ChangePasswordError compares the error's definition with
 * each Legacy password definition and returns the matching ErrorCode message, copying the one
 * value that two cases carry. The second goes the other way, starting from ErrorMessageId. Both
 * throw a plain Exception when nothing matches, so callers never get a null result.
 */
using System;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    /// <summary>
    /// Maps password errors both ways between CymeVikError and ValidationMessage; the two
    /// directions do not cover the same set of cases.
    /// </summary>
    public static class PasswordErrorConverter
    {
        public static ValidationMessage ChangePasswordError(CymeVikError error)
        {
            if (error.ErrorDefinition == ErrorDefinition.Legacy.InvalidPassword)
                return new ValidationMessage(ErrorCode.InvalidPasswordForChangePassword);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordExpired)
                return new ValidationMessage(ErrorCode.PasswordExpired);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordNotDifferent)
                return new ValidationMessage(ErrorCode.PasswordNotDifferent);
            // The minimum length is read from Parameters by key. An error built without a value
            // for MinimumPasswordLength therefore throws KeyNotFoundException here rather than
            // producing a message, and the same holds for PasswordNonRepeatCount below.
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordMinLength)
                return new ValidationMessage(ErrorCode.PasswordMinLength, error.Parameters[ErrorParameterKey.MinimumPasswordLength]);
            // PasswordRequired maps to the general Required code, not a password-specific one. The
            // reverse method has no case for Required, so converting that message back throws.
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequired)
                return new ValidationMessage(ErrorCode.Required);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresLowerCase)
                return new ValidationMessage(ErrorCode.PasswordRequiresLowerCase);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresUpperCase)
                return new ValidationMessage(ErrorCode.PasswordRequiresUpperCase);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresNumber)
                return new ValidationMessage(ErrorCode.PasswordRequiresNumber);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordRequiresSymbol)
                return new ValidationMessage(ErrorCode.PasswordRequiresSymbol);
            if (error.ErrorDefinition == ErrorDefinition.Legacy.PasswordCannotReuse)
                return new ValidationMessage(ErrorCode.PasswordCannotReuse, error.Parameters[ErrorParameterKey.PasswordNonRepeatCount]);

            // Reached for any definition not listed above, including non-password errors; the
            // message carries only the definition's ErrorCode.
            throw new Exception("Unexpected CymeVikError: " + error.ErrorDefinition.ErrorCode);
        }
        
        /// <summary>
        /// There is no case here for PasswordExpired or Required, although the method above
        /// produces both, so those ids fall through to the exception.
        /// </summary>
        public static CymeVikError ChangePasswordError(ValidationMessage validationMessage)
        {
            if (validationMessage.ErrorMessageId == ErrorCode.InvalidPasswordForChangePassword)
                return new CymeVikError(ErrorDefinition.Legacy.InvalidPassword);
            // The requirement cases go through the typed ToError with the literal "Password" as
            // their only value. InvalidPassword is built with no values at all.
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordNotDifferent)
                return ErrorDefinition.Legacy.PasswordNotDifferent.ToError("Password");
            // The length limit is taken from the message's first parameter and handed to the
            // constructor untyped, which pairs it with the definition's first key.
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordMinLength)
                return new CymeVikError(ErrorDefinition.Legacy.PasswordMinLength, validationMessage.Parameters[0]);
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresLowerCase)
                return ErrorDefinition.Legacy.PasswordRequiresLowerCase.ToError("Password");
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresUpperCase)
                return ErrorDefinition.Legacy.PasswordRequiresUpperCase.ToError("Password");
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresNumber)
                return ErrorDefinition.Legacy.PasswordRequiresNumber.ToError("Password");
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordRequiresSymbol)
                return ErrorDefinition.Legacy.PasswordRequiresSymbol.ToError("Password");
            if (validationMessage.ErrorMessageId == ErrorCode.PasswordCannotReuse)
                return new CymeVikError(ErrorDefinition.Legacy.PasswordCannotReuse, validationMessage.Parameters[0]);

            throw new Exception("Unexpected ValidationMessage: " + validationMessage.ErrorMessageId);
        }
    }
}
