/*
 * Reads a license key: it strips whitespace and decrypts the key, splits the plain text into
 * "Name:value" lines separated by ';', fills the properties from them, and checks a checksum
 * computed over the text before the Checksum line. Any decrypt failure, wrong line count, unknown
 * line name or checksum mismatch leaves IsValid false. GetErrorMessage then checks the parsed
 * values against how the key is being used, and IsUsable reduces that check to a bool.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.License
{
    public class CymeVikLicense
    {
        public string Checksum { get; private set; }
        public bool IsValid { get; private set; }
        public int? NumberOfUsers { get; private set; }
        public int? NumberOfSubjects { get; private set; }
        public int MaxDocumentUploadBytes { get; private set; }
        public DateTime LastInstallDate { get; private set; }
        public bool UpgradeOnly { get; private set; }
        
        private CymeVikLicense( string decryptedKey )
        {
            IsValid = true;
            // Defaults to 1,048,576 bytes (1 MiB) unless the key has a MaxDocumentUploadBytes
            // line.
            MaxDocumentUploadBytes = 1048576;

            ProcessDecryptedKey( decryptedKey );
        }

        public static CymeVikLicense CreateFromLicenseKey( string licenseKey )
        {
            licenseKey = licenseKey.RemoveAllWhitespace();
            string decryptedKey = "";

            try
            {
                // A failed decryption is swallowed and leaves the text empty; it then splits into
                // one line and fails the line-count check, so the result is an invalid license
                // rather than an exception.
                decryptedKey = EncryptionUtils.DecodeAndDecrypt(licenseKey);
            }
            catch
            { }

            return new CymeVikLicense(decryptedKey);
        }
        
        public static string GetChecksum( string sentence )
        {
            var checksum = 0;
            var chars = sentence.ToCharArray();

            foreach (var c in chars)
            {
                checksum += Convert.ToInt32(c);
            }

            // Folds the carry above 16 bits back into the low 16 bits twice, then complements. For
            // "AB" the sum 65+66=131 needs no folding, and ~131 cut to 16 bits gives "65404".
            checksum = (checksum >> 16) + (checksum & 0xFFFF);
            checksum += (checksum >> 16);

            return ((UInt16) ~checksum).ToString(CultureInfo.InvariantCulture);
        }

        public ValidationMessage GetErrorMessage(bool isCustomerKey, bool isNew)
        {
            var isProjectKey = !isCustomerKey;

            // Checks run in a fixed order and the first failure is the message returned. A
            // customer key must give NumberOfUsers and not NumberOfSubjects, and a project key the
            // reverse. UpgradeOnly must be true exactly when the install is not new.
            if( ! IsValid )
            {
                return new ValidationMessage("InvalidLicenseKey");
            }
            if( isCustomerKey && NumberOfSubjects.HasValue )
            {
                return new ValidationMessage("InvalidLicenseKey.ProjectAsCustomer");
            }
            if( isProjectKey && NumberOfUsers.HasValue )
            {
                return new ValidationMessage("InvalidLicenseKey.CustomerAsProject");
            }
            if( isCustomerKey && ! NumberOfUsers.HasValue )
            {
                return new ValidationMessage("InvalidLicenseKey.NumberOfUsersNotSpecified");
            }
            if( isProjectKey && ! NumberOfSubjects.HasValue )
            {
                return new ValidationMessage("InvalidLicenseKey.NumberOfSubjectsNotSpecified");
            }
            if( UpgradeOnly && isNew )
            {
                return new ValidationMessage("InvalidLicenseKey.UpgradeOnly");
            }
            if( ! UpgradeOnly && ! isNew )
            {
                return new ValidationMessage("InvalidLicenseKey.NewInstallOnly");
            }
            // If the key has no LicenseExpirationDate line, LastInstallDate stays
            // DateTime.MinValue and the key reports as expired.
            if( LastInstallDate < DateTime.Now )
            {
                return new ValidationMessage("InvalidLicenseKey.Expired", new object[]{ LastInstallDate.ToShortDateString() });
            }

            return null;
        }

        public bool IsUsable(bool isCustomerKey, bool isNew)
        {
            return GetErrorMessage(isCustomerKey, isNew) == null;
        }

        private string GetKeyWithoutChecksum(string key)
        {
            int index = key.IndexOf("Checksum:");

            if (index == -1)
            {
                IsValid = false;
                return "";
            }

            // The returned text keeps the ';' before the Checksum line, e.g. "A:1;Checksum:9"
            // yields "A:1;", so the client must compute its checksum over exactly that prefix.
            return key.Substring(0, index);
        }

        private void ProcessDecryptedKey( string decryptedLicenseKey )
        {
            char[] lineSeparator = new[] { ';' };
            char[] fieldSeparator = new[] { ':' };
            string[] keyLines = decryptedLicenseKey.Split(lineSeparator);

            // Only six or seven segments pass; a trailing ';' adds an empty last segment.
            if (keyLines.Length != 6 && keyLines.Length != 7)
            {
                IsValid = false;
                return;
            }

            foreach (var keyLine in keyLines)
            {
                var fields = keyLine.Split(fieldSeparator);

                // Empty segments match ":" and are ignored. Timestamp is accepted but not stored.
                // A repeated name overwrites the earlier value.
                switch( fields[ 0 ] + ":" )
                {
                    case ":":
                        break;
                    case "MaxDocumentUploadBytes:":
                        MaxDocumentUploadBytes = int.Parse( fields[ 1 ] );
                        break;
                    case "NumberOfSubjects:":
                        NumberOfSubjects = int.Parse( fields[ 1 ] );
                        break;
                    case "NumberOfUsers:":
                        NumberOfUsers = int.Parse( fields[ 1 ] );
                        break;
                    case "LicenseExpirationDate:":
                        LastInstallDate = DateUtils.Parse( fields[ 1 ] );
                        break;
                    case "UpgradeOnly:":
                        UpgradeOnly = bool.Parse( fields[ 1 ] );
                        break;
                    case "Checksum:":
                        Checksum = fields[ 1 ];
                        break;
                    case "Timestamp:":
                        break;
                    default:
                        // An unknown line name ends parsing at once, so the checksum is never
                        // compared.
                        IsValid = false;
                        return;
                }
            }

            // Checksum is the same as applying algorithm to sentence sent to client, entire key without checksum
            var wholeLicenseWithoutChecksum = GetKeyWithoutChecksum(decryptedLicenseKey);
            var calculatedChecksum = GetChecksum(wholeLicenseWithoutChecksum);

            if (calculatedChecksum != Checksum)
            {
                IsValid = false;
            }
        }
    }
}
