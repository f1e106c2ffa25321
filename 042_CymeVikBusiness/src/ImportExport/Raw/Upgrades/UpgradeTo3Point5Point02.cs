/*
 * Adds a TreatmentGroupGlobalId column, declared as a uniqueidentifier of size 16, to
 * ProjectSubjectAuditLog's definition file. It passes an empty string as the column's value in the
 * data file.
 */
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point5Point02
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddTreatmentGroupGlobalIdProjectSubjectAuditLog(zipFile);
        }

        private static void AddTreatmentGroupGlobalIdProjectSubjectAuditLog(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefintion(zipFile, "ProjectSubjectAuditLog.csv.dt", "TreatmentGroupGlobalId", "16", "uniqueidentifier");
            RawUpgradeUtils.AddColumnOfData(zipFile, "ProjectSubjectAuditLog.csv", "TreatmentGroupGlobalId", "", null);
        }
    }
}
