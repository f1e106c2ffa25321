/*
 * Carries a customer's settings as plain properties, without Customer's blank-to-null setters,
 * plus password rules fixed at construction and the same cached, validity-gated license lookup.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Security;

namespace CymeVik.Business.Customers
{
    public sealed class CustomerValue
    {
        /// <summary>
        ///     Should be a valid .Ab version; same as Engine version
        ///     Example: 6.0.3.6
        /// </summary>
        public string AbVersion { get; set; }

        public int? AccountInactivityAllowedDays { get; set; }

        public bool AllowDateFormatPreference { get; set; }
        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string Description { get; set; }

        public int DaysPasswordIsValid { get; set; }

        public string DefaultDateFormat { get; set; }

        public bool HideInaccessibleUniversalVariables { get; set; }

        public bool IsActive { get; set; }

        public bool IsReferenceIdEditAllowed { get; set; }

        /// <summary>
        /// True only when the rule is not the enum's zero value and the template is non-empty; a
        /// nonzero rule with template "" gives false.
        /// </summary>
        public bool CanAutoGenerateReferenceId => ReferenceIdGenerationRule != 0 && !String.IsNullOrEmpty(ReferenceIdTemplate);

        /// <summary>
        /// Get-only, so the constructor sets it once and it cannot be replaced later.
        /// </summary>
        public PasswordRules PasswordRules { get; }

        private Common.Core.License.CymeVikLicense _customerLicense;

        public Common.Core.License.CymeVikLicense CustomerLicense
        {
            get
            {
                if (_customerLicense == null)
                {
                    // CustomerId is formatted with the invariant culture before the comparison; a
                    // key equal to that text, such as "42" for customer 42, means nothing is
                    // parsed and the getter returns null.
                    if (LicenseKey != CustomerId.ToString(CultureInfo.InvariantCulture))
                    {
                        _customerLicense = Common.Core.License.CymeVikLicense.CreateFromLicenseKey(LicenseKey);
                    }
                }

                // An absent or invalid license both give null, and an invalid one stays cached, so
                // it is not parsed again.
                return _customerLicense?.IsValid ?? false ? _customerLicense : null;
            }
        }

        public string LicenseKey { get; set; }

        public string LicenseType { get; set; }

        public int MultiFactorAuthenticationExpirationDays { get; set; }

        public ReferenceIdGenerationRule ReferenceIdGenerationRule { get; set; }

        public string ReferenceIdTemplate { get; set; }

        public int SessionTimeoutMinutes { get; set; }

        public bool SubjectMultiFactorAuthenticationRequired { get; set; }

        public string TemplatePrefixList { get; set; }

        public int TangoConfigurationId { get; set; }

        public bool UserMultiFactorAuthenticationRequired { get; set; }

        public CustomerValue(PasswordRules passwordRules)
        {
            PasswordRules = passwordRules;
        }
    }
}
