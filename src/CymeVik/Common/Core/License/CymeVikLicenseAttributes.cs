/*
 * A fixed-layout struct holds license terms: an expiration, a feature bit set, subject and user
 * counts, a project id, an upgrade-only switch and a version byte. Sequential layout with Pack = 1
 * keeps the field order and removes padding when the struct is marshaled.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace CymeVik.Common.Core.License
{
    [Flags]
    public enum StudRallatoFeatures : long
    {
        /// <summary>
        /// The lowest flag is 1 &lt;&lt; 1 = 2 and no member has value 1; for example,
        /// AdverseEvents | Medications = 2 + 64 = 66.
        /// </summary>
        AdverseEvents       = (1 << 1),
        ChangeReason        = (1 << 2),
        DataImport          = (1 << 3),
        DoubleDataEntry     = (1 << 4),
        ElectronicSignatures = (1 << 5),
        Medications         = (1 << 6),
        Randomization       = (1 << 7),
        Screening           = (1 << 8),
        SubjectDataEntry    = (1 << 9),
        SubjectReports      = (1 << 10),
        Versioning          = (1 << 11),
        Workbench           = (1 << 12)
    } 

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CymeVikLicenseAttributes
    {
        public long Expiration;
        public StudRallatoFeatures Flags;
        public int NumberOfSubjects; 
        public int NumberOfUsers;
        public string ProjectId;
        public bool UpgradeOnly;
        public byte Version;
    }
}
