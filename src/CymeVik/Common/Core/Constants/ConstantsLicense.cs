/*
 * Holds a key constant and field labels for license content. Each label ends with a colon so that
 * it can prefix a value.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsLicense
    {
        ////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string ENCRYPTION_KEY = "<license-encryption-key>";
        public const string TIMESTAMP = "Timestamp:";
        public const string CHECKSUM = "Checksum:";
        public const string NUMBER_OF_USERS = "NumberOfUsers:";
        public const string NUMBER_OF_SUBJECTS = "NumberOfSubjects:";
        /// <summary>
        /// The label text is LicenseExpirationDate:, which differs from the constant's own name.
        /// </summary>
        public const string LICENSE_LAST_INSTALL_DATE = "LicenseExpirationDate:";
        public const string UPGRADE_ONLY = "UpgradeOnly:";
        ////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsLicense()
        {
        }
    }
}
