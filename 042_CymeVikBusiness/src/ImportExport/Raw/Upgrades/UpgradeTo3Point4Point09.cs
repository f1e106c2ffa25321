/*
 * Adds an EnableSubjectPortals bit column to the Project table. Its value is "1" when Portal.csv
 * holds at least one data row and "0" otherwise.
 */
using System.IO;
using CymeVik.Common.Core.Utils;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point09
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddEnableSubjectPortalsToProject(zipFile);
        }

        private static void AddEnableSubjectPortalsToProject(ZipFile zipFile)
        {
            string value = HasPortal(zipFile, "Portal.csv") ? "1" : "0";
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "EnableSubjectPortals", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "EnableSubjectPortals", value, null);
        }

        private static bool HasPortal(ZipFile zipFile, string fileName)
        {
            Stream stream = ZipUtils.ExtractFile(zipFile, fileName);
            using (StreamReader sr = new StreamReader(stream))
            {
                // read past header
                sr.ReadLine();

                // The first ReadLine consumed the header. A second non-null line means a data row
                // exists, so a Portal.csv that is empty or has only a header gives false.
                string s = sr.ReadLine();
                return(s != null);  // has a portal
            }
        }
    }

}
