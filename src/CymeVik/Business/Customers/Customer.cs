/*
 * Holds one customer's settings: password and session rules, multi-factor options, reference id
 * generation, display preferences and licensing. Most string setters store null in place of empty
 * or whitespace input, so readers test for null rather than blank text. CustomerLicense parses
 * LicenseKey on first read, caches the result and returns it only when it reports itself valid.
 * CreateFromXmlNode builds an instance from an element's attributes with fallback values, while
 * the two Get...Errors methods hand template checks to IdGenerationUtils. ClassMetadata gives a
 * shared per-property description of names, flags, lengths and types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.Core;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Customers
{
    public sealed class Customer
    {
        /// <summary>
        /// Passed as the fallback to XmlUtils.GetAttr for the reference id template in
        /// CreateFromXmlNode; as a public const its text is compiled into any caller that reads it.
        /// </summary>
        public const string DefaultReferenceIdTemplate = "RI-{Seq:000000}";
        /// <summary>
        /// Tag list given to IdGenerationUtils.GetSubjectIdTemplateErrors by
        /// GetReferenceIdTemplateErrors; how each entry is matched is decided inside that method.
        /// </summary>
        static readonly string[] ValidReferenceIdTemplateTags = { "seq:[0]+", "seq", "Prefix" };
        /// <summary>
        /// Backing fields for the string properties whose setters turn blank input into null;
        /// CustomerName and ThemeCss are auto-properties and keep whatever they are given.
        /// </summary>
        string _abVersion;

        string _defaultDateFormat;

        string _description;

        string _licenseKey;

        string _referenceIdTemplate;

        string _templatePrefixList;

        /// <summary>
        /// Filled by the CustomerLicense getter; nothing here clears it, so once set it stays even
        /// if LicenseKey changes later.
        /// </summary>
        CymeVik.Common.Core.License.CymeVikLicense _customerLicense;

        /// <summary>
        /// CustomerLicense compares its text with LicenseKey; CreateFromXmlNode does not set it, so
        /// a parsed customer holds 0 until a caller assigns one.
        /// </summary>
        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        /// <summary>
        /// The only nullable numeric setting; CreateFromXmlNode reads it as int? with no fallback
        /// value.
        /// </summary>
        public int? AccountInactivityAllowedDays { get; set; }

        /// <summary>
        ///     Should be a valid .Ab version; same as Engine version
        ///     Example: 6.0.3.6
        /// </summary>
        public string AbVersion
        {
            get { return _abVersion; }
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _abVersion = value;
            }
        }

        /// <summary>
        ///     Is SET to NULL if input is empty or white space
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _description = value;
            }
        }

        /// <summary>
        /// CreateFromXmlNode reads it under the DaysPasswordValid name, not this property's name,
        /// with 180 as the fallback.
        /// </summary>
        public int DaysPasswordIsValid { get; set; }

        /// <summary>
        ///     Is SET to NULL if input is empty or white space
        /// </summary>
        public string DefaultDateFormat
        {
            get { return _defaultDateFormat; }
            set
            {
                // XmlElement.GetAttribute returns an empty string when the attribute is absent,
                // and this check turns that into null.
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _defaultDateFormat = value;
            }
        }

        /// <summary>
        /// CreateFromXmlNode always sets this to true and reads no attribute for it.
        /// </summary>
        public bool IsActive { get; set; }

        public bool AllowDateFormatPreference { get; set; }

        public bool HideInaccessibleUniversalVariables { get; set; }

        public bool IsReferenceIdEditAllowed { get; set; }

        public CymeVik.Common.Core.License.CymeVikLicense CustomerLicense
        {
            get
            {
                if (_customerLicense == null)
                {
                    // Skips parsing when LicenseKey equals CustomerId's text, e.g. CustomerId 42
                    // and LicenseKey "42"; the cache then stays null, so this check runs again on
                    // every read. The number is formatted with the current culture here.
                    if (LicenseKey != CustomerId.ToString())
                    {
                        _customerLicense = Common.Core.License.CymeVikLicense.CreateFromLicenseKey(LicenseKey);
                    }
                }

                // Parses as ((_customerLicense?.IsValid) ?? false) ? _customerLicense : null,
                // because ?? binds tighter than ?:; a missing or invalid license both give null,
                // and an invalid one stays cached and is not parsed again.
                return _customerLicense?.IsValid ?? false ? _customerLicense : null;
            }
        }

        /// <summary>
        ///     Is SET to NULL if input is empty or white space
        /// </summary>
        public string LicenseKey
        {
            get { return _licenseKey; }
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _licenseKey = value;
            }
        }

        /// <summary>
        /// CreateFromXmlNode does not set this, LastUpdateUserId, LastUpdateDate, the NumberOf
        /// counts or TangoConfigurationId, so they keep their type defaults there.
        /// </summary>
        public string LicenseType { get; set; }

        public int LastUpdateUserId { get; set; }

        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// CreateFromXmlNode reads it under the MinPasswordLength name with fallback 8;
        /// PasswordNonRepeatCount falls back to 3 and the four PasswordRequires flags to false.
        /// </summary>
        public int MinimumPasswordLength { get; set; }

        /// <summary>
        /// Returns the one shared ClassMetadata, not a per-customer copy.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;

        public int NumberOfPrimaryUsers { get; set; }

        public int NumberOfProjects { get; set; }

        public int NumberOfUsers { get; set; }

        public int PasswordNonRepeatCount { get; set; }

        public bool PasswordRequiresLowerCase { get; set; }

        public bool PasswordRequiresUpperCase { get; set; }

        public bool PasswordRequiresNumber { get; set; }

        public bool PasswordRequiresSymbol { get; set; }

        /// <summary>
        /// CreateFromXmlNode falls back to ReferenceIdGenerationRule.Allow; ClassMetadata lists
        /// this setting as ReferenceIdGenerationRuleId of type int.
        /// </summary>
        public ReferenceIdGenerationRule ReferenceIdGenerationRule { get; set; }

        public string ReferenceIdTemplate
        {
            get { return _referenceIdTemplate; }
            set
            {
                // Whatever XmlUtils.GetAttr returns in CreateFromXmlNode passes through here, so a
                // blank result is stored as null rather than replaced by
                // DefaultReferenceIdTemplate.
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _referenceIdTemplate = value;
            }
        }

        /// <summary>
        /// Every new instance starts at 30, and CreateFromXmlNode also uses 30 as its fallback, as
        /// it does for MultiFactorAuthenticationExpirationDays.
        /// </summary>
        public int SessionTimeoutMinutes { get; set; } = 30;

        public int MultiFactorAuthenticationExpirationDays { get; set; } = 30;

        public bool SubjectMultiFactorAuthenticationRequired { get; set; }

        public bool UserMultiFactorAuthenticationRequired { get; set; }

        public int TangoConfigurationId { get; set; }

        /// <summary>
        /// Not normalized: when the attribute is absent, CreateFromXmlNode stores the empty string
        /// GetAttribute returns, not null; CustomerName behaves the same way.
        /// </summary>
        public string ThemeCss { get; set; }

        /// <summary>
        ///     Is SET to NULL if input is empty or white space
        ///     Comma seperated list of template prefixes that end with ':'.
        /// </summary>
        public string TemplatePrefixList
        {
            get { return _templatePrefixList; }
            set
            {
                // Only blank input is changed; the setter does no format check, which is left to
                // GetTemplatePrefixErrors.
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                _templatePrefixList = value;
            }
        }

        /// <summary>
        /// Checks the template passed in, not the stored ReferenceIdTemplate, and reads no instance
        /// state; the null third argument goes to IdGenerationUtils as given.
        /// </summary>
        public List<Common.Core.Validation.ValidationMessage>
            GetReferenceIdTemplateErrors(string template)
        {
            return IdGenerationUtils.GetSubjectIdTemplateErrors(template, ValidReferenceIdTemplateTags, null);
        }

        /// <summary>
        /// Passes the list straight to IdGenerationUtils and never looks at TemplatePrefixList, so
        /// callers run it themselves before or after assigning a value.
        /// </summary>
        public List<Common.Core.Validation.ValidationMessage>
            GetTemplatePrefixErrors(string prefixList)
        {
            return IdGenerationUtils.GetTemplatePrefixErrors(prefixList);
        }

        /// <summary>
        /// Each attribute name goes through StringUtils.LowerCaseFirstLetter before lookup, and
        /// three differ from their property: CustomerName uses Name, DaysPasswordIsValid uses
        /// DaysPasswordValid and MinimumPasswordLength uses MinPasswordLength. A null element
        /// throws NullReferenceException at the first GetAttribute call.
        /// </summary>
        public static Customer CreateFromXmlNode(XmlElement customerNode)
        {
            // The initializer assigns through the property setters in the order written, so blank
            // AbVersion, DefaultDateFormat, Description, LicenseKey, ReferenceIdTemplate and
            // TemplatePrefixList values end up null.
            return new Customer()
            {
                AbVersion = customerNode.GetAttribute(
                    StringUtils.LowerCaseFirstLetter("AbVersion")),
                AccountInactivityAllowedDays = XmlUtils.GetAttr<int?>(customerNode,
                    StringUtils.LowerCaseFirstLetter("AccountInactivityAllowedDays")),
                AllowDateFormatPreference = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("AllowDateFormatPreference"), true),
                CustomerName = customerNode.GetAttribute(StringUtils.LowerCaseFirstLetter("Name")),
                DaysPasswordIsValid = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("DaysPasswordValid"), 180),
                DefaultDateFormat = customerNode.GetAttribute(StringUtils.LowerCaseFirstLetter("DefaultDateFormat")),
                Description =
                    customerNode.GetAttribute(
                        StringUtils.LowerCaseFirstLetter("Description")),
                HideInaccessibleUniversalVariables = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("HideInaccessibleUniversalVariables"), false),
                IsActive = true,
                IsReferenceIdEditAllowed = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("IsReferenceIdEditAllowed"), false),
                LicenseKey = customerNode.GetAttribute(StringUtils.LowerCaseFirstLetter("LicenseKey")),
                MinimumPasswordLength = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("MinPasswordLength"), 8),
                PasswordNonRepeatCount = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("PasswordNonRepeatCount"), 3),
                PasswordRequiresLowerCase = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("PasswordRequiresLowerCase"), false),
                PasswordRequiresUpperCase = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("PasswordRequiresUpperCase"), false),
                PasswordRequiresSymbol = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("PasswordRequiresSymbol"), false),
                PasswordRequiresNumber = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("PasswordRequiresNumber"), false),
                ReferenceIdGenerationRule = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("ReferenceIdGenerationRule"),
                    Customers.ReferenceIdGenerationRule.Allow),
                ReferenceIdTemplate = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("ReferenceIdTemplate"), DefaultReferenceIdTemplate),
                SessionTimeoutMinutes = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("SessionTimeoutMinutes"), 30),
                MultiFactorAuthenticationExpirationDays = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("MultiFactorAuthenticationExpirationDays"), 30),
                SubjectMultiFactorAuthenticationRequired = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("SubjectMultiFactorAuthenticationRequired"),
                    false),
                UserMultiFactorAuthenticationRequired = XmlUtils.GetAttr(customerNode,
                    StringUtils.LowerCaseFirstLetter("UserMultiFactorAuthenticationRequired"), false),
                TemplatePrefixList =
                    customerNode.GetAttribute(
                        StringUtils.LowerCaseFirstLetter("TemplatePrefixList")),
                ThemeCss =
                    customerNode.GetAttribute(
                        StringUtils.LowerCaseFirstLetter("ThemeCss"))
            };
        }

        /// <summary>
        /// Per-property descriptors, each giving a name, a flag, an optional length and a CLR type;
        /// reached through Customer.Metadata.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance { get; } = new ClassMetadata();

            public Common.Core.Entities.PropertyMetadata AbVersion =
                new Common.Core.Entities.PropertyMetadata("AbVersion", false, 80, typeof (string));

            public Common.Core.Entities.PropertyMetadata AccountInactivityAllowedDays =
                new Common.Core.Entities.PropertyMetadata("AccountInactivityAllowedDays", false, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata AllowDateFormatPreference =
                new Common.Core.Entities.PropertyMetadata("AllowDateFormatPreference", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata CustomerId =
                new Common.Core.Entities.PropertyMetadata("CustomerId", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata CustomerName =
                new Common.Core.Entities.PropertyMetadata("CustomerName", true, 80, typeof (string));

            public Common.Core.Entities.PropertyMetadata DaysPasswordIsValid =
                new Common.Core.Entities.PropertyMetadata("DaysPasswordIsValid", true, null, typeof (int));

            /// <summary>
            /// The setters above do not check this length of 10, nor Description's 500.
            /// </summary>
            public Common.Core.Entities.PropertyMetadata DefaultDateFormat =
                new Common.Core.Entities.PropertyMetadata("DefaultDateFormat", false, 10, typeof (string));

            public Common.Core.Entities.PropertyMetadata Description =
                new Common.Core.Entities.PropertyMetadata("Description", false, 500, typeof (string));

            public Common.Core.Entities.PropertyMetadata HideInaccessibleUniversalVariables =
                new Common.Core.Entities.PropertyMetadata("HideInaccessibleUniversalVariables", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata IsActive =
                new Common.Core.Entities.PropertyMetadata("AllowDateFormatPreference", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata IsReferenceIdEditAllowed =
                new Common.Core.Entities.PropertyMetadata("IsReferenceIdEditAllowed", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata LicenseKey =
                new Common.Core.Entities.PropertyMetadata("LicenseKey", false, 255, typeof (string));

            public Common.Core.Entities.PropertyMetadata LicenseType =
                new Common.Core.Entities.PropertyMetadata("LicenseType", true, 80, typeof (string));

            public Common.Core.Entities.PropertyMetadata MinimumPasswordLength =
                new Common.Core.Entities.PropertyMetadata("MinimumPasswordLength", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata NumberOfProjects =
                new Common.Core.Entities.PropertyMetadata("NumberOfProjects", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata NumberOfUsers =
                new Common.Core.Entities.PropertyMetadata("NumberOfUsers", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata PasswordNonRepeatCount =
                new Common.Core.Entities.PropertyMetadata("PasswordNonRepeatCount", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata PasswordRequiresLowerCase =
                new Common.Core.Entities.PropertyMetadata("PasswordRequiresLowerCase", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata PasswordRequiresUpperCase =
                new Common.Core.Entities.PropertyMetadata("PasswordRequiresUpperCase", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata PasswordRequiresNumber =
                new Common.Core.Entities.PropertyMetadata("PasswordRequiresNumber", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata PasswordRequiresSymbol =
                new Common.Core.Entities.PropertyMetadata("PasswordRequiresSymbol", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata ReferenceIdGenerationRuleId =
                new Common.Core.Entities.PropertyMetadata("ReferenceIdGenerationRuleId", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata ReferenceIdTemplate =
                new Common.Core.Entities.PropertyMetadata("ReferenceIdTemplate", true, 256, typeof (string));

            public Common.Core.Entities.PropertyMetadata SessionTimeoutMinutes =
                new Common.Core.Entities.PropertyMetadata("SessionTimeoutMinutes", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata MultiFactorAuthenticationExpirationDays =
                new Common.Core.Entities.PropertyMetadata("MultiFactorAuthenticationExpirationDays", true, null, typeof (int));

            public Common.Core.Entities.PropertyMetadata SubjectMultiFactorAuthenticationRequired =
                new Common.Core.Entities.PropertyMetadata("SubjectMultiFactorAuthenticationRequired", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata UserMultiFactorAuthenticationRequired =
                new Common.Core.Entities.PropertyMetadata("UserMultiFactorAuthenticationRequired", true, null, typeof (bool));

            public Common.Core.Entities.PropertyMetadata TemplatePrefixList =
                new Common.Core.Entities.PropertyMetadata("TemplatePrefixList", false, 0, typeof (string));

            public Common.Core.Entities.PropertyMetadata ThemeCss =
                new Common.Core.Entities.PropertyMetadata("ThemeCss", false, int.MaxValue, typeof (string));

            /// <summary>
            /// Private, so only ClassMetadata itself can construct one and Instance is the only
            /// object callers get.
            /// </summary>
            private ClassMetadata()
            {
            }
        }
    }
}
