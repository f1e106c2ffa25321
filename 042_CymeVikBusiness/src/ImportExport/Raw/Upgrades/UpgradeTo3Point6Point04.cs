/*
 * Upgrades a raw export zip archive in place. It first reads the IsInProduction flag from
 * Project.csv and the earliest subject screening or enrollment date from ProjectSubject.csv. It
 * then rewrites Project.csv and its Project.csv.dt column definitions: StatusId, StartDate and
 * EndDate are added and IsInProduction is dropped. Upgrade drives the whole sequence, so callers
 * pass only the open ZipFile.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point6Point04
    {
        public static void Upgrade(ZipFile zipFile)
        {   
            bool isInProductionValue = GetValueOfIsInProduction(zipFile);

            // A case-insensitive "True" becomes Active. Any other value, including an empty or
            // missing one, becomes Planning.
            ProjectStatus projectStatus = isInProductionValue ? ProjectStatus.Active : ProjectStatus.Planning;
            DateTime? startDate = GetStartDate(zipFile);

            // Both values are read before UpdateProject runs because UpdateProject removes the
            // IsInProduction column that GetValueOfIsInProduction looks up. Reversing the order
            // would leave the flag unreadable.
            UpdateProject(zipFile, (int)projectStatus, startDate);
        }

        /// <summary>
        /// Each new column is added in two places: a definition in Project.csv.dt carrying a size
        /// and a type, and data in Project.csv. The data call passes one value for the whole
        /// column. EndDate always gets an empty string, and StartDate gets one when no subject date
        /// was found.
        /// </summary>
        private static void UpdateProject(ZipFile zipFile, int projectStatusId, DateTime? startDate)
        {   
            //StatusId column definition
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "StatusId", "4", "int");
            //StatusId column data
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "StatusId", projectStatusId.ToString(), null);
            
            //StartDate column definition
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "StartDate", "8", "datetime");
            //StartDate column data
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "StartDate",
                startDate == null ? "" : DateUtils.GetNeutralDateTime((DateTime) startDate), null);

            //EndDate column definition
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Project.csv.dt", "EndDate", "8", "datetime");
            //EndDate column data
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "EndDate", "", null);

            //IsInProduction column definition
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "IsInProduction");
            //IsInProduction column data
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "IsInProduction");

        }

        /// <summary>
        /// Only the first data row of Project.csv is read. String.Equals with OrdinalIgnoreCase
        /// returns false for null, so a missing value counts as not in production.
        /// </summary>
        private static bool GetValueOfIsInProduction(ZipFile zipFile)
        {
            using (Stream stream = ZipUtils.ExtractFile(zipFile, "Project.csv"))
            {    
                CsvReader reader = new CsvReader(stream, true);
                reader.NextLine();
                string isInProductionValue = reader["IsInProduction"];
                return String.Equals("True", isInProductionValue, StringComparison.OrdinalIgnoreCase);
            }  
        }

        /// <summary>
        /// Returns the earliest screening date over all subjects, falling back to enrollment date
        /// per row; null when no subject has either date. For example, screening dates of 5 March
        /// and 2 March give 2 March.
        /// </summary>
        private static DateTime? GetStartDate(ZipFile zipFile)
        {
            DateTime? startDate;
            startDate = null;
            using (Stream stream = ZipUtils.ExtractFile(zipFile, "ProjectSubject.csv"))
            {   
                CsvReader reader = new CsvReader(stream, true);
                while (reader.NextLine())
                {
                    string screeningDateValue = reader["ScreeningDate"];
                    string enrollmentDateValue = reader["EnrollmentDate"];

                    // A row with an empty screening date and an enrollment date of 1 April
                    // contributes 1 April. A row with both dates present contributes only the
                    // screening date, even if the enrollment date is earlier.
                    string dateValue = String.IsNullOrEmpty(screeningDateValue) ? enrollmentDateValue : screeningDateValue;
                    if (String.IsNullOrEmpty(dateValue))
                    {
                        continue;
                    }

                    DateTime date = TypeConvert.ChangeType<DateTime>(dateValue);

                    // The first usable date seeds the minimum, and later dates replace it only
                    // when strictly earlier. Rows of 9 May, empty/empty and 3 May give 9 May, then
                    // a skipped row, then 3 May.
                    if(!startDate.HasValue)
                    {
                        startDate = date;

                    }
                    else if(date < startDate)
                    {
                        startDate = date;
                    }
                }
            }

            return startDate;
        }
    }
}
