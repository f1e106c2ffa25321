using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Security
{
    /// <summary>
    /// One customer's password policy, read from the customer row (see CustomerDAO.GetValue).
    /// A negative DaysIsValid means passwords never expire.
    /// </summary>
    public class PasswordRules
    {
        public int DaysIsValid { get; set; }
        public int MinimumLength { get; set; }
        public int NonRepeatCount { get; set; }
        public bool RequiresLowerCase { get; set; }
        public bool RequiresUpperCase { get; set; }
        public bool RequiresNumber { get; set; }
        public bool RequiresSymbol { get; set; }

        /// <summary>
        /// Merges the policies of several customers into the strictest one, so a password that
        /// meets the result meets every customer: the longest minimum length and repeat count,
        /// every required character class, and the shortest validity that expires at all.
        /// </summary>
        public static PasswordRules Aggregate(IEnumerable<PasswordRules> rules)
        {
            var list = rules.Where(r => r != null).ToList();
            var expiring = list.Where(r => r.DaysIsValid >= 0).Select(r => r.DaysIsValid).ToList();

            return new PasswordRules
            {
                DaysIsValid = expiring.Count > 0 ? expiring.Min() : -1,
                MinimumLength = list.Select(r => r.MinimumLength).DefaultIfEmpty(0).Max(),
                NonRepeatCount = list.Select(r => r.NonRepeatCount).DefaultIfEmpty(0).Max(),
                RequiresLowerCase = list.Any(r => r.RequiresLowerCase),
                RequiresUpperCase = list.Any(r => r.RequiresUpperCase),
                RequiresNumber = list.Any(r => r.RequiresNumber),
                RequiresSymbol = list.Any(r => r.RequiresSymbol)
            };
        }
    }
}
