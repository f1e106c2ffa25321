using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public static class PasswordUtils
    {
        #region Private Variables
        /// <summary>
        /// IsMatch searches the whole string, so one matching character anywhere is enough. An
        /// empty password fails all three checks.
        /// </summary>
        private static readonly Regex ContainsNumberRegex = new Regex(@"(?=.*[0-9]).*"); // At least one number
        /// <summary>
        /// Any character outside ASCII letters and digits counts, including spaces and accented
        /// letters.
        /// </summary>
        private static readonly Regex ContainsSymbolRegex= new Regex(@"(?=.*[^a-zA-Z0-9]).*"); // At least one symbol
        private static readonly Regex IsMixedCaseRegex = new Regex(@"(?=.*[a-z])(?=.*[A-Z]).*"); // At least one each of a lowercase letter and an upcase letter
        #endregion

        public static bool ContainsNumber(string password)
        {
            // Regex.IsMatch throws ArgumentNullException for a null password.
            return ContainsNumberRegex.IsMatch(password);
        }

        public static bool ContainsSymbol(string password)
        {
            return ContainsSymbolRegex.IsMatch(password);
        }

        public static bool IsMixedCase(string password)
        {
            return IsMixedCaseRegex.IsMatch(password);
        }
    }
}
