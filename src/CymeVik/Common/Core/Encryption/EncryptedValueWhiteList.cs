/*
 * Maps approved field names to a salt string, ignoring case, and GetSalt looks a name up after
 * dropping any type prefix that ends at the last dot. Most entries map a name to itself. The two
 * FilterBy entries map to the plain Id name, so "FilterByVariableId" and "VariableId" share the
 * salt "VariableId". A name that is not listed gets null back.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Encryption
{
    public static class EncryptedValueWhiteList
    {
        /// <summary>
        /// Keys are compared case-insensitively, so "customerid" finds the "CustomerId" entry. The
        /// value is the salt that GetSalt returns. The static constructor fills it once.
        /// </summary>
        internal static readonly IDictionary<string, string> WhiteList;

        static EncryptedValueWhiteList()
        {
            WhiteList = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
                {
                    // The list of approved key values
                    { "AutoLoginResetPassword", "AutoLoginResetPassword" },
                    { "CustomerId", "CustomerId" },
                    { "DataSetId", "DataSetId" },
                    { "EmailTemplateId", "EmailTemplateId" },
                    { "EncounterId", "EncounterId" },
                    { "ExpirationDate", "ExpirationDate" },
                    { "FilterId", "FilterId" },
                    { "Id", "Id" },
                    { "IntervalId", "IntervalId" },
                    { "PortalId", "PortalId" },
                    { "PortalPageId", "PortalPageId" },
                    { "ProjectId", "ProjectId" },
                    { "ReportId", "ReportId" },
                    { "SiteId", "SiteId" },
                    { "SubjectId", "SubjectId" },
                    { "UserId", "UserId" },
                    { "VariableGroupId", "VariableGroupId" },
                    { "FilterByVariableGroupId", "VariableGroupId" },
                    { "VariableId", "VariableId" },
                    { "FilterByVariableId", "VariableId" },
                    { "ecv", "ecv" },
                };
        }

        public static string GetSalt(string fieldName)
        {
            // The key-value can be formatted like [T].[F] where T is the type, and F is the field.
            // Prune the type if it exists.
            if (fieldName.Contains("."))
            {
                // Only the text after the last dot is kept, so "A.B.CustomerId" becomes
                // "CustomerId". A trailing dot leaves an empty string, which matches no entry.
                fieldName = fieldName.Substring(fieldName.LastIndexOf(".", StringComparison.Ordinal) + 1);
            }

            string salt;
            // The result of TryGetValue is ignored; when the name is missing, salt stays null and
            // null is returned.
            WhiteList.TryGetValue(fieldName, out salt);
            return salt;
        }

        private static void Add(string key)
        {
            Add(key, key);
        }

        private static void Add(string key, string value)
        {
            // Dictionary.Add throws ArgumentException for a key that is already present, compared
            // without regard to case.
            WhiteList.Add(key, value);
        }
    }
}
