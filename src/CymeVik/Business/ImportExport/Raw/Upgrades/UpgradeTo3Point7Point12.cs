/*
 * Upgrades the archive from schema 3.7.11 to 3.7.12 by adding one varchar Project column that
 * starts empty in every existing row.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.11 to schema 3.7.12.
    /// </summary>
    public static class UpgradeTo3Point7Point12
    {
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            AddFieldsToProject(zipFile);
        }

        private static void AddFieldsToProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
	        // The definition line is added before the data column, matching the pattern of the
	        // earlier upgrade steps.
	        RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "ProjectVariablesHeadingForSubjects", "80", "varchar");
	        RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "ProjectVariablesHeadingForSubjects", "");
        }
    }
}
