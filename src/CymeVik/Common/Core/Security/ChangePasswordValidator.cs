using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Security
{
    /// <summary>
    /// Checks a new password for a password change: it must differ from the current one, meet the
    /// merged rules of the user's customers and not repeat a password from the user's history.
    /// </summary>
    public class ChangePasswordValidator
    {
        private const string FieldName = "Password";

        private readonly string _originalPasswordHash;
        private readonly IList<string> _passwordHistory;
        private readonly PasswordValidator _validator;

        public ChangePasswordValidator(string originalPasswordHash, List<string> passwordHistory, PasswordRules[] rules)
        {
            _originalPasswordHash = originalPasswordHash;
            _passwordHistory = passwordHistory ?? new List<string>();
            _validator = new PasswordValidator(rules);
        }

        /// <summary>
        /// Reusing the current password is reported on its own; otherwise every failed rule is
        /// reported, then a match in the history.
        /// </summary>
        public IList<CymeVikError> Validate(int userId, string newPassword)
        {
            if (PasswordHash.DoesPasswordMatch(newPassword, _originalPasswordHash))
            {
                return new List<CymeVikError> { ErrorDefinition.Legacy.PasswordNotDifferent.ToError(FieldName) };
            }

            var errors = _validator.ValidateRules(newPassword).ToList();

            if (_validator.Rules.NonRepeatCount > 0 && PasswordHash.DoesPasswordMatchAny(newPassword, _passwordHistory))
            {
                errors.Add(ErrorDefinition.Legacy.PasswordCannotReuse.ToError(_validator.Rules.NonRepeatCount));
            }

            return errors;
        }
    }
}
