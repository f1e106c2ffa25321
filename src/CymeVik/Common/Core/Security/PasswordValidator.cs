using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Security
{
    /// <summary>
    /// Checks a password against the merged rules of one or more customers and returns one error
    /// per rule it fails (none when it passes).
    /// </summary>
    public class PasswordValidator
    {
        private const string FieldName = "Password";

        private readonly PasswordRules _rules;

        public PasswordValidator(PasswordRules[] rules)
        {
            _rules = PasswordRules.Aggregate(rules);
        }

        /// <summary>
        /// passwordTimestamp is when the password was last set; it is expired once DaysIsValid
        /// whole days have passed (never, when DaysIsValid is negative).
        /// </summary>
        public IList<CymeVikError> Validate(int userId, string password, DateTime passwordTimestamp)
        {
            var errors = new List<CymeVikError>();

            if (_rules.DaysIsValid >= 0 && (DateTime.Now - passwordTimestamp).Days >= _rules.DaysIsValid)
            {
                errors.Add(ErrorDefinition.Legacy.PasswordExpired.ToError());
            }

            errors.AddRange(ValidateRules(password));
            return errors;
        }

        internal IEnumerable<CymeVikError> ValidateRules(string password)
        {
            password = password ?? "";

            if (password.Length < _rules.MinimumLength)
                yield return ErrorDefinition.Legacy.PasswordMinLength.ToError(FieldName, _rules.MinimumLength);

            if (_rules.RequiresLowerCase && !IsLowerCase(password))
                yield return ErrorDefinition.Legacy.PasswordRequiresLowerCase.ToError(FieldName);

            if (_rules.RequiresUpperCase && !IsUpperCase(password))
                yield return ErrorDefinition.Legacy.PasswordRequiresUpperCase.ToError(FieldName);

            if (_rules.RequiresNumber && !ContainsNumber(password))
                yield return ErrorDefinition.Legacy.PasswordRequiresNumber.ToError(FieldName);

            if (_rules.RequiresSymbol && !ContainsSymbol(password))
                yield return ErrorDefinition.Legacy.PasswordRequiresSymbol.ToError(FieldName);
        }

        internal PasswordRules Rules
        {
            get { return _rules; }
        }

        /// <summary>True when the password holds at least one lower-case letter.</summary>
        public static bool IsLowerCase(string password)
        {
            return password != null && password.Any(char.IsLower);
        }

        /// <summary>True when the password holds at least one upper-case letter.</summary>
        public static bool IsUpperCase(string password)
        {
            return password != null && password.Any(char.IsUpper);
        }

        public static bool ContainsNumber(string password)
        {
            return password != null && password.Any(char.IsDigit);
        }

        /// <summary>A symbol is any character that is neither a letter, a digit nor white space.</summary>
        public static bool ContainsSymbol(string password)
        {
            return password != null && password.Any(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c));
        }
    }
}
