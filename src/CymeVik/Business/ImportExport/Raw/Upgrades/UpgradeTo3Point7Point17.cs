/*
 * Rewrites an exported archive, in place through RawUpgradeUtils, into the layout this upgrade
 * expects. Every table is stored as a .csv data file plus a .csv.dt file. The .dt file lists
 * ColumnName, ColumnSize and DataTypeName per column. Existing tables get renamed or added
 * columns. Each new column gets a definition in the .dt file and a default value in every data
 * row. Eight new tables are written as header-only data files with matching definitions. Any
 * change to a column must therefore touch both files, with the same name, so they stay aligned.
 */
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point17
    {
        /// <summary>
        /// Interval must run first among these, because its value conversion reads the old
        /// IsIntervalFixed header before that header is renamed. The calls that create new tables
        /// are independent of one another.
        /// </summary>
        public static void Upgrade(ZipFile zipFile)
        {
            Interval(zipFile);
            IntervalVariableGroup(zipFile);
            Project(zipFile);
            Variable(zipFile);
            VariableGroup(zipFile);
            IntervalCustomEntityDefinition(zipFile);
            IntervalVariableSetting(zipFile);
            CustomEntityRevision(zipFile);
            CustomEntityRevisionVariableGroup(zipFile);
            CustomEntityRevisionVariableGroupHiddenVariable(zipFile);
            CustomEntityRevisionVariableValue(zipFile);
            CustomEntityReconciliation(zipFile);
            CustomEntityReconciliationAuditLog(zipFile);
            CustomEntityRevisionDeleted(zipFile);
        }

        /// <summary>
        /// The new table starts with a header row and no data. Its .dt lists the same six columns
        /// in the same order.
        /// </summary>
        private static void CustomEntityRevisionDeleted(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionDeleted.csv",
                "CustomEntityGlobalId,CreatedOnEncounterGlobalId,UserGlobalId,ActionDate,EffectiveDate,ChangeReason");

            // The verbatim string holds one definition line per column, followed by a trailing
            // newline.
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionDeleted.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
CustomEntityGlobalId,16,uniqueidentifier
CreatedOnEncounterGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
ActionDate,8,datetime
EffectiveDate,8,datetime
ChangeReason,3000,varchar
");
        }

        private static void CustomEntityReconciliationAuditLog(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityReconciliationAuditLog.csv", 
                "IntersectedEncounterGlobalId,CustomEntityGlobalId,SubjectGlobalId,UserGlobalId,ActionDate,ActionTaken");

            RawUpgradeUtils.AddFile(zipFile, "CustomEntityReconciliationAuditLog.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
IntersectedEncounterGlobalId,16,uniqueidentifier
CustomEntityGlobalId,16,uniqueidentifier
SubjectGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
ActionDate,8,datetime
ActionTaken,1,char
");
        }

        private static void CustomEntityReconciliation(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityReconciliation.csv", 
                "SubjectGlobalId,IntersectedEncounterGlobalId,CustomEntityGlobalId");

            RawUpgradeUtils.AddFile(zipFile, "CustomEntityReconciliation.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
SubjectGlobalId,16,uniqueidentifier
IntersectedEncounterGlobalId,16,uniqueidentifier
CustomEntityGlobalId,16,uniqueidentifier
");
        }

        private static void CustomEntityRevisionVariableValue(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableValue.csv",
                "CustomEntityRevisionGlobalId,CurrentVariableGlobalId,VariableValue,Memo");

            // The Memo size is 2147483647, which equals int.MaxValue. The same size is used later
            // for the ThemeCss, AdePassMessage and AdeFailMessage columns.
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableValue.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
CustomEntityRevisionGlobalId,16,uniqueidentifier
CurrentVariableGlobalId,16,uniqueidentifier
VariableValue,256,varchar
Memo,2147483647,varchar
");
        }

        private static void CustomEntityRevisionVariableGroupHiddenVariable(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv", "CustomEntityRevisionGlobalId,CurrentVariableGroupGlobalId,CurrentVariableGlobalId");

            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
CustomEntityRevisionGlobalId,16,uniqueidentifier
CurrentVariableGroupGlobalId,16,uniqueidentifier
CurrentVariableGlobalId,16,uniqueidentifier
");
        }

        private static void CustomEntityRevisionVariableGroup(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableGroup.csv", "CustomEntityRevisionGlobalId,CurrentVariableGroupGlobalId,DataCompletionStatusId");

            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevisionVariableGroup.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
CustomEntityRevisionGlobalId,16,uniqueidentifier
CurrentVariableGroupGlobalId,16,uniqueidentifier
DataCompletionStatusId,4,int
");
        }

        private static void CustomEntityRevision(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevision.csv", "GlobalId,CustomEntityGlobalId,CreatedOnEncounterGlobalId,EffectiveDate,EndDate,DataCompletionStatusId");

            RawUpgradeUtils.AddFile(zipFile, "CustomEntityRevision.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
CustomEntityGlobalId,16,uniqueidentifier
CreatedOnEncounterGlobalId,16,uniqueidentifier
EffectiveDate,8,datetime
EndDate,8,datetime
DataCompletionStatusId,4,int
");
        }

        private static void IntervalCustomEntityDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "IntervalCustomEntityDefinition.csv", "IntervalGlobalId,CustomEntityDefinitionGlobalId");

            RawUpgradeUtils.AddFile(zipFile, "IntervalCustomEntityDefinition.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
IntervalGlobalId,16,uniqueidentifier
CustomEntityDefinitionGlobalId,16,uniqueidentifier
");
        }

        private static void IntervalVariableSetting(ZipFile zipFile)
        {
            // Ten columns are listed in both the header and the .dt file. Five of them are bit
            // flags stored with size 1.
            RawUpgradeUtils.AddFile(zipFile, "IntervalVariableSetting.csv", 
                "IntervalGlobalId,CurrentVariableGlobalId,SystemVariableId,PrimaryKey,DisplayInList,DisplayOnTimeline,CustomEntityOpenDate,CustomEntityCloseDate,Heading,DisplayOrder");

            RawUpgradeUtils.AddFile(zipFile, "IntervalVariableSetting.csv.dt",
                @"ColumnName,ColumnSize,DataTypeName
IntervalGlobalId,16,uniqueidentifier
CurrentVariableGlobalId,16,uniqueidentifier
SystemVariableId,4,int
PrimaryKey,1,bit
DisplayInList,1,bit
DisplayOnTimeline,1,bit
CustomEntityOpenDate,1,bit
CustomEntityCloseDate,1,bit
Heading,80,varchar
DisplayOrder,4,int
");
        }

        /// <summary>
        /// The row values must be converted while the column is still named IsIntervalFixed.
        /// AdjustColumnsInInterval renames it, and running the steps the other way round would make
        /// the lookup in the lambda fail to find the column.
        /// </summary>
        private static void Interval(ZipFile zipFile)
        {
            ChangeIsFixedValueToIntervalTypeValue(zipFile);
            AdjustColumnsInInterval(zipFile);
        }

        private static void IntervalVariableGroup(ZipFile zipFile)
        {
            // Unlike the Interval DisplayOrder column, this one is given a callback that turns the
            // row index into its string form alongside the default "0".
            RawUpgradeUtils.AddColumnDefinition(zipFile, "IntervalVariableGroup.csv.dt", "DisplayOrder", "17", "decimal");
            RawUpgradeUtils.AddColumnOfData(zipFile, "IntervalVariableGroup.csv", "DisplayOrder", "0", (index, reader) => index.ToString());

            RawUpgradeUtils.AddColumnDefinition(zipFile, "IntervalVariableGroup.csv.dt", "CategoryId", "4", "int");
            // Every existing row gets the constant category "3".
            RawUpgradeUtils.AddColumnOfData(zipFile, "IntervalVariableGroup.csv", "CategoryId", "3");
        }

        private static void Variable(ZipFile zipFile)
        {
            // The header of the data file is renamed, and every occurrence of the old name in the
            // .dt file is replaced. Data rows are not touched, so the column keeps its values
            // under the new name.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Variable.csv", "LayoutTemplateId",
                "LayoutTemplateTypeId");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Variable.csv.dt", "LayoutTemplateId",
                "LayoutTemplateTypeId");

            // Existing variables get TrackHistory set to "0".
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "TrackHistory", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "TrackHistory", "0");
        }

        private static void VariableGroup(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "VariableGroup.csv", "LayoutTemplateId",
                "LayoutTemplateTypeId");

            RawUpgradeUtils.ChangeAllInMemory(zipFile, "VariableGroup.csv.dt", "LayoutTemplateId",
                "LayoutTemplateTypeId");
        }

        private static void Project(ZipFile zipFile)
        {
            // The OnboardingUrlSegment column becomes Code, and its values carry over unchanged.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Project.csv", "OnboardingUrlSegment", "Code");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Project.csv.dt", "OnboardingUrlSegment", "Code");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "UseCustomEntities", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "UseCustomEntities", "0");
        }

        private static void AdjustColumnsInInterval(ZipFile zipFile)
        {
            // The whole .dt line is replaced, not just the name, so the definition changes from a
            // 1-byte bit to a 4-byte int. This matches the "1"/"2" values written by
            // ChangeIsFixedValueToIntervalTypeValue.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Interval.csv", "IsIntervalFixed", "IntervalTypeId");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Interval.csv.dt", 
                "IsIntervalFixed,1,bit", 
                "IntervalTypeId,4,int");

            // Each new Interval column is added to the .dt file first and then filled with a
            // constant in every data row.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "HistoryTrackingTypeId", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "HistoryTrackingTypeId", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "DisplayOrder", "17", "decimal");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "DisplayOrder", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "Closable", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "Closable", "0");

            // The definition name matches the data column name. Same
            // for Foreground.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "Background", "80", "varchar");
            // Existing intervals get an empty Background, and later an empty Foreground.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "Background", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Interval.csv.dt", "Foreground", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Interval.csv", "Foreground", "");
        }

        /// <summary>
        /// Maps the old boolean text to the new type number. "True" becomes "1", and any other
        /// value, including "False" or an empty cell, becomes "2".
        /// </summary>
        private static void ChangeIsFixedValueToIntervalTypeValue(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeRowOfData(zipFile, "Interval.csv", (reader) =>
            {
                // This is an exact, case-sensitive string comparison, so "true" in lower case
                // would also become "2".
                if (reader["IsIntervalFixed"] == "True")
                    reader["IsIntervalFixed"] = "1";
                else
                    reader["IsIntervalFixed"] = "2";
            });
        }
    }
}
