/*
 * Replaces Project.csv's IsInProduction flag with StatusId, StartDate and EndDate columns, each
 * with a matching definition in Project.csv.dt. Upgrade reads both source values first, because
 * UpdateProject deletes the IsInProduction column that GetValueOfIsInProduction reads. The status
 * is DataCollection when the flag was True and Test otherwise. The start date is the earliest
 * subject screening or enrollment date found in ProjectSubject.csv.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
    public static class UpgradeTo3Point6Point04 {
        public static void Upgrade(ZipFile zipFile) {
            ProjectStatus projectStatus = GetValueOfIsInProduction(zipFile) ? ProjectStatus.DataCollection : ProjectStatus.Test;
            DateTime? projectStartDate = GetStartDate(zipFile);
            // The enum is cast to its int value and written as text into the StatusId column.
            UpdateProject(zipFile, (int) projectStatus, projectStartDate);
        }

        private static void UpdateProject(ZipFile zipFile, int projectStatusId, DateTime? startDate) {
            // Project.csv, Project.csv.dt
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "StatusId", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "StatusId", projectStatusId.ToString());
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "StartDate", "8", "datetime");
            // StartDate is written as an empty string when no subject had a usable date.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "StartDate", !startDate.HasValue ? "" : DateUtils.GetNeutralDateTime(startDate.Value));
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "EndDate", "8", "datetime");
            // No end date can be derived from the old data, so EndDate is left empty.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "EndDate", "");

            // The old flag is removed only after the new columns exist, and after Upgrade has
            // already read it.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "Project.csv.dt", "IsInProduction");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "Project.csv", "IsInProduction");
        }

        private static bool GetValueOfIsInProduction(ZipFile zipFile) {
            using (var fileStream = ZipUtils.ExtractFile(zipFile, "Project.csv")) {
                var reader = new CsvReader(fileStream, true);
                // Only the first data row is read; the true argument makes the reader treat the
                // first line as a header.
                reader.NextLine();
                string isInProductionAsString = reader["IsInProduction"];
                // The comparison ignores case, and any other text, including an empty value,
                // counts as not in production and maps to Test.
                return String.Equals("True", isInProductionAsString, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Returns the earliest start date across all subjects, or null when ProjectSubject.csv has
        /// no data rows with a date.
        /// </summary>
        private static DateTime? GetStartDate(ZipFile zipFile) {
            DateTime? startDate = null;
            using (var fileStream = ZipUtils.ExtractFile(zipFile, "ProjectSubject.csv")) {
                var reader = new CsvReader(fileStream, true);
                while (reader.NextLine()) {
                    string screeningDateAsString = reader["ScreeningDate"];
                    string enrollmentDateAsString = reader["EnrollmentDate"];

                    // If the screening date is not available, use the enrollment date; a subject
                    // with neither is skipped
                    string startDateAsString = String.IsNullOrEmpty(screeningDateAsString) ? enrollmentDateAsString : screeningDateAsString;
                    if (String.IsNullOrEmpty(startDateAsString)) {
                        continue;
                    }
                    // Only non-empty strings reach this conversion.
                    var currentStartDate = TypeConvert.ChangeType<DateTime>(startDateAsString);
                    // The first date found seeds the minimum, and later rows replace it only when
                    // they are earlier.
                    if (!startDate.HasValue) {
                        startDate = currentStartDate;
                    }
                    else if (currentStartDate < startDate) {
                        startDate = currentStartDate;
                    }
                }
            }
            return startDate;
        }
    }
}
