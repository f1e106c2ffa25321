using System.Xml;

namespace CymeVik.Core.ImportExportVersioning
{
    public static class ImportExportUtils
    {
        public const string VersionAttribute = "CymeVikVersion";

        /// <summary>
        /// A missing or empty version attribute marks a file written before versions were stamped.
        /// </summary>
        public static ImportExportVersionEnum GetVersion(XmlElement element)
        {
            var versionString = element.GetAttribute(VersionAttribute);

            if (string.IsNullOrEmpty(versionString))
            {
                return ImportExportVersionEnum.PreV300;
            }

            // Any integer maps to the enum without a range check; text that is not an integer
            // makes int.Parse throw.
            ImportExportVersionEnum version = (ImportExportVersionEnum) int.Parse(versionString);
            return version;
        }

        public static void SetCurrentVersion(XmlElement element)
        {
            // The current format number; an upgrade path must exist up to this value.
            element.SetAttribute(VersionAttribute, "310");
        }
    }
}
