using System;

namespace CymeVik.Business.ImportExport.Common
{
    /// <summary>
    /// This class encapsulates the version of an exported dictionary.
    /// </summary>
    public sealed class ExportVersion
    {
        /// <summary>
        /// The integer representation of the version number of the export.
        /// </summary>
        public int Version;

        // These versions and their integers should ONLY be changed if:
        // 1) the version can no longer be exported
        // 2) We completely remove the import ability and no dictionary can be imported (999 would be used)
        // Do NOT change them if a new version comes out - just add to it.
        public static readonly ExportVersion Unknown = new ExportVersion(int.MaxValue, "Unknown");
        /// <summary>
        /// This version is stored as the integer 0 and the string "0". GetFromString matches the
        /// string "0", not "240".
        /// </summary>
        public static readonly ExportVersion V240 = new ExportVersion(0, "0");
        public static readonly ExportVersion V300 = new ExportVersion(300, "300");
        public static readonly ExportVersion V310 = new ExportVersion(310, "310");
        public static readonly ExportVersion V330 = new ExportVersion(330, "330");
        public static readonly ExportVersion V340 = new ExportVersion(340, "340");
        public static readonly ExportVersion V341 = new ExportVersion(341, "341");
        public static readonly ExportVersion V342 = new ExportVersion(342, "342");
        public static readonly ExportVersion V343 = new ExportVersion(343, "343");
        public static readonly ExportVersion V344 = new ExportVersion(344, "344");
        public static readonly ExportVersion V345 = new ExportVersion(345, "345");

        public static readonly ExportVersion V346 = new ExportVersion(346, "346");

        /// <summary>
        /// Whenever a new version is hit, this will need to be updated
        /// </summary>
        public static readonly ExportVersion CurrentVersion = V346;

        /// <summary>
        /// Create and return an ExportVersion from the value string.
        /// </summary>
        public static ExportVersion GetFromString(string version)
        {
            // Matching is ordinal and case-sensitive on VersionAsString. A null input matches
            // nothing and ends in the exception below.
            if (string.Equals(version, V240.VersionAsString))
            {
                return V240;
            }

            if (string.Equals(version, V300.VersionAsString))
            {
                return V300;
            }

            if (string.Equals(version, V310.VersionAsString))
            {
                return V310;
            }

            if (string.Equals(version, V330.VersionAsString))
            {
                return V330;
            }

            if (string.Equals(version, V340.VersionAsString))
            {
                return V340;
            }

            if (string.Equals(version, V341.VersionAsString))
            {
                return V341;
            }

            if (string.Equals(version, V342.VersionAsString))
            {
                return V342;
            }

            if (string.Equals(version, V343.VersionAsString))
            {
                return V343;
            }

            if (string.Equals(version, V344.VersionAsString))
            {
                return V344;
            }

            if (string.Equals(version, V345.VersionAsString))
            {
                return V345;
            }
            
            if (string.Equals(version, V346.VersionAsString))
            {
                return V346;
            }

            // Any string not listed above, including null, throws instead of mapping to Unknown.
            throw new Exception("No defined conversion from value " + version + " to an ExportVersion");
        }

        /// <summary>
        /// Hidden constructor - set up the version fields.
        /// </summary>
        private ExportVersion(int version, string versionAsString)
        {
            Version = version;
            VersionAsString = versionAsString;
        }

        /// <summary>
        /// The version as a string.
        /// </summary>
        public string VersionAsString;
    }
}
