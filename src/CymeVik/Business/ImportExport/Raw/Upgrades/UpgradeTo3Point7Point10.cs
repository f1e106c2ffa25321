/*
 * Upgrades the archive from schema 3.7.09 to 3.7.10. It drops two Project columns and adds an
 * empty UserProject table. It then removes variable groups in category 4 and cascades that removal
 * through the dependent tables. Removed group ids select the variables to remove. Those ids and
 * the removed variable ids then select rows in the expression, alias, layout, missing-value and
 * picklist tables.
 */
using CymeVik.Common.Core.Csv;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.09 to schema 3.7.10.
    /// </summary>
    public static class UpgradeTo3Point7Point10
    {
        /// <summary>
        /// Group removal must come first. Its returned ids feed every later removal, and the
        /// variable ids come from the variable removal.
        /// </summary>
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
	        DropFieldsFromProject(zipFile);
            AddTableUserProject(zipFile);

            var removedUniversalProjectVariableGroupGlobalIds = RemoveUniversalProjectVariableGroups(zipFile);
            // If no group was removed, no dependent row can match, so the cascade is skipped.
            if(removedUniversalProjectVariableGroupGlobalIds.Count > 0)
            {
                var removedUniversalProjectVariableGlobalIds = RemoveUniversalProjectVariables(zipFile, removedUniversalProjectVariableGroupGlobalIds);

                RemoveUniversalProjectVariableGroupExpressionsAndAliases(zipFile, removedUniversalProjectVariableGroupGlobalIds);
                RemoveUniversalProjectVariableGroupLayouts(zipFile, removedUniversalProjectVariableGroupGlobalIds);

                RemoveUniversalProjectVariableExpressionsAndAliases(zipFile, removedUniversalProjectVariableGlobalIds);
                RemoveUniversalProjectPicklistAndMissingValues(zipFile, removedUniversalProjectVariableGlobalIds);
            }
        }

        /// <summary>
        /// CategoryId is compared as exact text, so "4" matches but "04" or " 4" does not. The
        /// GlobalId of each removed row is collected and returned.
        /// </summary>
        private static IList<string> RemoveUniversalProjectVariableGroups(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            bool ShouldRemove(CsvReader reader) => reader["CategoryId"] == "4";
            string ReturnItem(CsvReader reader) => reader["GlobalId"];

            return RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableGroup.csv", ShouldRemove, ReturnItem);
        }

        private static IList<string> RemoveUniversalProjectVariables(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile, IList<string> variableGroupsToDelete)
        {
            // A variable is removed when its group id equals one of the removed group ids. The
            // match is an exact, case-sensitive string comparison, repeated for each row.
            bool ShouldRemove(CsvReader reader) => variableGroupsToDelete.Any(vg => vg == reader["VariableGroupGlobalId"]);
            string ReturnItem(CsvReader reader) => reader["GlobalId"];

            return RawUpgradeUtils.RemoveRowsOfData(zipFile, "Variable.csv", ShouldRemove, ReturnItem);
        }

        /// <summary>
        /// Layout rows are matched on VariableGroupGlobalId against the removed group ids. Nothing
        /// is returned because no table depends on them here.
        /// </summary>
        private static void RemoveUniversalProjectVariableGroupLayouts(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile, IList<string> variableGroupsToDelete)
        {
            bool ShouldRemove(CsvReader reader) => variableGroupsToDelete.Any(vg => vg == reader["VariableGroupGlobalId"]);

            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableGroupLayoutTemplate.csv", ShouldRemove);
        }

        /// <summary>
        /// One predicate serves both files, because each keys its rows by VariableGroupGlobalId.
        /// </summary>
        private static void RemoveUniversalProjectVariableGroupExpressionsAndAliases(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile, IList<string> variableGroupsToDelete)
        {
            bool ShouldRemove(CsvReader reader) => variableGroupsToDelete.Any(vg => vg == reader["VariableGroupGlobalId"]);

            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableGroupExpression.csv", ShouldRemove);
            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableGroupExpressionAlias.csv", ShouldRemove);
        }

        /// <summary>
        /// These tables key rows by VariableGlobalId. They use the variable ids returned earlier,
        /// not the group ids.
        /// </summary>
        private static void RemoveUniversalProjectVariableExpressionsAndAliases(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile, IList<string> variablesToDelete)
        {
            bool ShouldRemove(CsvReader reader) => variablesToDelete.Any(vg => vg == reader["VariableGlobalId"]);

            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableExpression.csv", ShouldRemove);
            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableExpressionAlias.csv", ShouldRemove);
        }

        private static void RemoveUniversalProjectPicklistAndMissingValues(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile, IList<string> variablesToDelete)
        {
            bool ShouldRemove(CsvReader reader) => variablesToDelete.Any(vg => vg == reader["VariableGlobalId"]);

            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariableMissingValue.csv", ShouldRemove);
            RawUpgradeUtils.RemoveRowsOfData(zipFile, "VariablePicklistElement.csv", ShouldRemove);
        }

        /// <summary>
        /// The new table has a header and no rows. Its .dt file lists three columns, with "\n" line
        /// endings.
        /// </summary>
        private static void AddTableUserProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
            RawUpgradeUtils.AddFile(zipFile, "UserProject.csv", "UserGlobalId,AliasFirstName,AliasLastName");
            RawUpgradeUtils.AddFile(zipFile, "UserProject.csv.dt", "ColumnName,ColumnSize,DataTypeName\nUserGlobalId,16,uniqueidentifier\nAliasFirstName,80,varchar\nAliasLastName,80,varchar\n");
		}

        /// <summary>
        /// Each column is removed from both the definition file and the data rows, so the two stay
        /// in step.
        /// </summary>
        private static void DropFieldsFromProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "TangoTestApiKey");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "TangoTestApiKey");

            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "TangoTestPlatform");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "TangoTestPlatform");
        }
    }
}
