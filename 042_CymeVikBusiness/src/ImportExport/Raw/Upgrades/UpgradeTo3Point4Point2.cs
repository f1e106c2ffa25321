/*
 * Adds two entries to a raw export zip: SubjectView.csv, holding only a header row, and a .dt
 * companion that gives each column a name, a size and a type.
 */
using ICSharpCode.SharpZipLib.Zip;


namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point2
    {
        public static void Upgrade(ZipFile zipFile)
        {
            SubjectView(zipFile);
        }

        private static void SubjectView(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv", "UserGlobalId,SubjectGlobalId,ViewTypeId,ActionDate");

            // The .dt text is CRLF-separated rows in ColumnName,ColumnSize,DataTypeName form, and
            // its rows list the same four columns in the same order as the header above.
            RawUpgradeUtils.AddFile(zipFile, "SubjectView.csv.dt",
                "ColumnName,ColumnSize,DataTypeName\r\nUserGlobalId,16,uniqueidentifier\r\nSubjectGlobalId,16,uniqueidentifier\r\nViewTypeId,4,int\r\nActionDate,8,datetime");
        }
    }
}
