/*
 * Upgrades a raw export archive to 3.4.02 by adding an empty SubjectView table, made of a
 * header-only .csv and a .dt schema for its four columns.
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
            // The header lists the columns in the same order as the .dt rows.
            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv", "UserGlobalId,SubjectGlobalId,ViewTypeId,ActionDate");
            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv.dt", "ColumnName,ColumnSize,DataTypeName"
                + "\r\nUserGlobalId,16,uniqueidentifier"
                + "\r\nSubjectGlobalId,16,uniqueidentifier"
                + "\r\nViewTypeId,4,int"
                + "\r\nActionDate,8,datetime");
        }
    }
}
