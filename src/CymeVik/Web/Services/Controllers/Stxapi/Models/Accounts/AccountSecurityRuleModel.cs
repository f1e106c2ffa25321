/*
 * Describes account password and multi-factor rules. Each rule value is paired with a companion
 * Customers list of string-keyed dictionaries.
 */
using System.Collections.Generic;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class AccountSecurityRuleModel
    {
        public bool MultiFactorAuthenticationRequired { get; set; }

        public IEnumerable<IDictionary<string, object>> MultiFactorAuthenticationRequiredCustomers { get; set; }

        public int MinimumPasswordLength { get; set; }

        public IEnumerable<IDictionary<string, object>> MinimumPasswordLengthCustomers { get; set; }

        public bool PasswordRequiresLowerCase { get; set; }

        public IEnumerable<IDictionary<string, object>> PasswordRequiresLowerCaseCustomers { get; set; }

        public bool PasswordRequiresUpperCase { get; set; }

        public IEnumerable<IDictionary<string, object>> PasswordRequiresUpperCaseCustomers { get; set; }

        public bool PasswordRequiresNumber { get; set; }

        public IEnumerable<IDictionary<string, object>> PasswordRequiresNumberCustomers { get; set; }

        public bool PasswordRequiresSymbol { get; set; }

        public IEnumerable<IDictionary<string, object>> PasswordRequiresSymbolCustomers { get; set; }

        /// <summary>
        /// Nested id-and-name shape for a customer. The rule lists above are typed as dictionaries,
        /// not as this class.
        /// </summary>
        public class SecurityRuleCustomerModel
        {
            [Unrestricted]
            public int Id { get; set; }

            public string Name { get; set; }
        }
    }

}
