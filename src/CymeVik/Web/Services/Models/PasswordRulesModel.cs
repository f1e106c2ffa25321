/*
 * Carries a set of password rules to clients as a flat copy. The constructor taking PasswordRules
 * copies each rule field by field, and the parameterless one leaves every number at 0 and every
 * flag false until a serialiser fills them.
 */
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// The password rules a user's new password must meet (the strictest over the user's
    /// customers).
    /// </summary>
    public class PasswordRulesModel
    {
        public int DaysIsValid { get; set; }
        public int MinimumLength { get; set; }
        public int NonRepeatCount { get; set; }
        public bool RequiresLowerCase { get; set; }
        public bool RequiresUpperCase { get; set; }
        public bool RequiresNumber { get; set; }
        public bool RequiresSymbol { get; set; }

        public PasswordRulesModel()
        {
        }

        /// <summary>
        /// Reads every property of rules, so a null rules throws NullReferenceException on the
        /// first read.
        /// </summary>
        public PasswordRulesModel(PasswordRules rules)
        {
            DaysIsValid = rules.DaysIsValid;
            MinimumLength = rules.MinimumLength;
            NonRepeatCount = rules.NonRepeatCount;
            RequiresLowerCase = rules.RequiresLowerCase;
            RequiresUpperCase = rules.RequiresUpperCase;
            RequiresNumber = rules.RequiresNumber;
            RequiresSymbol = rules.RequiresSymbol;
        }
    }
}
