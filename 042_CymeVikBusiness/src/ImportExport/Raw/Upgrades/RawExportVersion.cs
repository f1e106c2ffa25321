/*
 * Fixes the set of raw export format versions as static instances of a sealed class whose
 * constructor is private, so no code outside the class can create others. Each instance carries
 * its dotted version string, from "3.4.001" through "3.5.002". The class overrides no equality, so
 * versions compare by reference.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public sealed class RawExportVersion
    {
        public string VersionAsString;

        private RawExportVersion(string versionAsString)
        {
            VersionAsString = versionAsString;
        }

        public static readonly RawExportVersion V341 = new RawExportVersion("3.4.001");
        public static readonly RawExportVersion V342 = new RawExportVersion("3.4.002");
        public static readonly RawExportVersion V343 = new RawExportVersion("3.4.003");
        public static readonly RawExportVersion V344 = new RawExportVersion("3.4.004");
        public static readonly RawExportVersion V345 = new RawExportVersion("3.4.005");
        public static readonly RawExportVersion V346 = new RawExportVersion("3.4.006");
        public static readonly RawExportVersion V347 = new RawExportVersion("3.4.007");
        public static readonly RawExportVersion V348 = new RawExportVersion("3.4.008");
        public static readonly RawExportVersion V349 = new RawExportVersion("3.4.009");
        public static readonly RawExportVersion V351 = new RawExportVersion("3.5.001");
        public static readonly RawExportVersion V352 = new RawExportVersion("3.5.002");

        /// <summary>
        /// Points at the same object as V352, so a new version needs its own field and this
        /// reassigned to it.
        /// </summary>
        public static readonly RawExportVersion CurrentVersion = V352;
    }
}
