/*
 * Adds the SubjectView table to an export archive. SubjectView.csv gets only its header row, and
 * SubjectView.csv.dt gets each column's name, size and data type, listed in the same order as the
 * header.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point02
    {
        public static void Upgrade(ZipFile zipFile)
        {
            SubjectView(zipFile);
        }

        private static void SubjectView(ZipFile zipFile)
        {
            const string FILE_HEADER = @"UserGlobalId,SubjectGlobalId,ViewTypeId,ActionDate";
            const string DT_HEADER = @"ColumnName,ColumnSize,DataTypeName
UserGlobalId,16,uniqueidentifier
SubjectGlobalId,16,uniqueidentifier
ViewTypeId,4,int
ActionDate,8,datetime";

            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv", FILE_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv.dt", DT_HEADER);
        }
    }
}
