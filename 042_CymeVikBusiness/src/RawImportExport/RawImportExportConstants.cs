/*
 * Holds the fixed table-name lists and the archive password shared by the raw import and export
 * code. Every list is built once in the static constructor, so any reader finds them already
 * filled. Table names are CSV entry names in an import archive with ".csv" removed, and every
 * comparison against them is case-sensitive. The import pre-processors call GetZipFilePassword
 * both to open a source archive and to write the converted one, and RawImportPreProcessor uses
 * UniversalProjectRelatedTables to choose which extracted CSVs may have rows stripped.
 */
using System.Collections.Generic;

namespace CymeVik.Business.RawImportExport
{
    public static class RawImportExportConstants
    {
        /// <summary>
        /// These key names have values equal to their own identifiers. Because they are const,
        /// their values are copied into each referencing assembly at compile time, so changing one
        /// means rebuilding those assemblies.
        /// </summary>
        public const string ErrorFieldName = "ErrorFieldName";

        public const string ErrorSourceValue = "ErrorSourceValue";

        public const string ErrorTargetValue = "ErrorTargetValue";
        /// <summary>
        /// The password for reading source archives and for writing the converted ones, so an
        /// export and a later import have to agree on it.
        /// </summary>
        private const string ZipFilePassword = "<zip-file-password>";
        /// <summary>
        /// These fields are public, static and writable, so code that reassigns a list or adds to
        /// it changes it for every importer in the process.
        /// </summary>
        public static IList<string> ConfigurationTables;
        /// <summary>
        /// A subset of ConfigurationTables: each of its 19 names is also among the 35 names in that
        /// list.
        /// </summary>
        public static IList<string> ConfigurationTablesToValidate;
        /// <summary>
        /// Its 13 names each also appear in ConfigurationTablesToValidate. Project, Site, the
        /// medication tables and ProjectSubjectExpression are validated but left out of the count
        /// check.
        /// </summary>
        public static IList<string> ConfigurationTablesWithCountValidation;
        /// <summary>
        /// The 22 names here share none with ConfigurationTables.
        /// </summary>
        public static IList<string> SubjectDataTables;
        /// <summary>
        /// A HashSet because RemoveProjectVariables only calls Contains on it, once per extracted
        /// entry.
        /// </summary>
        public static HashSet<string> UniversalProjectRelatedTables;

        /// <summary>
        /// The file name has no effect on the result: every archive, read or written, gets the same
        /// password.
        /// </summary>
        public static string GetZipFilePassword(string fileName)
        {
            return ZipFilePassword;
        }
        /// <summary>
        /// The runtime runs this once, before the first use of any static field or method, so
        /// GetZipFilePassword and the lists never return before these assignments finish.
        /// </summary>
        static RawImportExportConstants()
        {
            #region Configuration Data Tables

            // Insertion order is the order any enumeration of these lists sees, so reordering
            // entries changes the order that consumers walk the tables.
            ConfigurationTables = new List<string>();

            ConfigurationTables.Add("Project");

            // Site, Medication, MedicationClass and Users are the configuration tables that
            // RawImportOptions.ShouldGetGuidsByCode can select for matching against existing
            // records.
            ConfigurationTables.Add("Site");

            ConfigurationTables.Add("Medication");
            ConfigurationTables.Add("MedicationClass");
            ConfigurationTables.Add("MedicationClassMedication");
            ConfigurationTables.Add("ProjectMedication");

            ConfigurationTables.Add("VariableGroup");
            ConfigurationTables.Add("VariableGroupAuditLog");
            ConfigurationTables.Add("VariableGroupLayoutTemplate");

            ConfigurationTables.Add("Variable");

            ConfigurationTables.Add("VariableMissingValue");
            ConfigurationTables.Add("VariablePickListElement");
            ConfigurationTables.Add("ProjectVariableValue");

            ConfigurationTables.Add("Interval");
            ConfigurationTables.Add("IntervalExpressionAlias");
            ConfigurationTables.Add("ScreeningExpressionAlias");
            ConfigurationTables.Add("IntervalVariableGroup");

            ConfigurationTables.Add("ProjectSubjectExpression");
            ConfigurationTables.Add("ProjectSubjectExpressionAlias");

            ConfigurationTables.Add("VariableGroupExpression");
            ConfigurationTables.Add("VariableGroupExpressionAlias");

            ConfigurationTables.Add("VariableExpression");
            ConfigurationTables.Add("VariableExpressionAlias");

            ConfigurationTables.Add("SubjectReportTemplate");
            ConfigurationTables.Add("SubjectReportTemplateAlias");
            ConfigurationTables.Add("SubjectReportTemplateIntervalVariableGroup");

            ConfigurationTables.Add("Randomization");
            ConfigurationTables.Add("TreatmentGroup");
            ConfigurationTables.Add("PrognosticFactor");
            ConfigurationTables.Add("SubGroup");
            ConfigurationTables.Add("SubGroupVariable");
            ConfigurationTables.Add("SubGroupBlockSizeHistory");

            ConfigurationTables.Add("Users");
            ConfigurationTables.Add("UserRoleProject");
            ConfigurationTables.Add("UserRoleProjectSite");

            #endregion

            #region Configuration Data Tables To Validate

            ConfigurationTablesToValidate = new List<string>();

            ConfigurationTablesToValidate.Add("Project");

            ConfigurationTablesToValidate.Add("Site");

            ConfigurationTablesToValidate.Add("Medication");
            ConfigurationTablesToValidate.Add("MedicationClass");
            ConfigurationTablesToValidate.Add("ProjectMedication");

            ConfigurationTablesToValidate.Add("VariableGroup");

            ConfigurationTablesToValidate.Add("Variable");

            ConfigurationTablesToValidate.Add("VariableMissingValue");
            ConfigurationTablesToValidate.Add("VariablePickListElement");

            ConfigurationTablesToValidate.Add("Interval");
            ConfigurationTablesToValidate.Add("IntervalExpressionAlias");
            ConfigurationTablesToValidate.Add("ScreeningExpressionAlias");
            ConfigurationTablesToValidate.Add("IntervalVariableGroup");

            ConfigurationTablesToValidate.Add("ProjectSubjectExpression");
            ConfigurationTablesToValidate.Add("ProjectSubjectExpressionAlias");

            ConfigurationTablesToValidate.Add("VariableGroupExpression");
            ConfigurationTablesToValidate.Add("VariableGroupExpressionAlias");

            ConfigurationTablesToValidate.Add("VariableExpression");
            ConfigurationTablesToValidate.Add("VariableExpressionAlias");

            #endregion

            #region Configuration Data Tables With Count Validation

            ConfigurationTablesWithCountValidation = new List<string>();

            ConfigurationTablesWithCountValidation.Add("VariableGroup");

            ConfigurationTablesWithCountValidation.Add("Variable");

            ConfigurationTablesWithCountValidation.Add("VariableMissingValue");
            ConfigurationTablesWithCountValidation.Add("VariablePickListElement");

            ConfigurationTablesWithCountValidation.Add("Interval");
            ConfigurationTablesWithCountValidation.Add("IntervalExpressionAlias");
            ConfigurationTablesWithCountValidation.Add("ScreeningExpressionAlias");
            ConfigurationTablesWithCountValidation.Add("IntervalVariableGroup");

            ConfigurationTablesWithCountValidation.Add("ProjectSubjectExpressionAlias");

            ConfigurationTablesWithCountValidation.Add("VariableGroupExpression");
            ConfigurationTablesWithCountValidation.Add("VariableGroupExpressionAlias");

            ConfigurationTablesWithCountValidation.Add("VariableExpression");
            ConfigurationTablesWithCountValidation.Add("VariableExpressionAlias");

            #endregion

            #region Subject Data Tables

            SubjectDataTables = new List<string>();

            // Subject is the one subject table that can be matched to existing records, by
            // ReferenceId, in the pre-processor.
            SubjectDataTables.Add("Subject");

            SubjectDataTables.Add("SubjectVariableValue");
            SubjectDataTables.Add("SubjectVariableAuditLog");

            SubjectDataTables.Add("SubjectMedication");
            SubjectDataTables.Add("SubjectMedicationAuditLog");

            SubjectDataTables.Add("ProjectSubject");

            SubjectDataTables.Add("ProjectSubjectDeleted");

            SubjectDataTables.Add("UserProjectAttribute");

            SubjectDataTables.Add("ProjectSubjectVariableValue");
            SubjectDataTables.Add("ProjectSubjectVariableAuditLog");

            SubjectDataTables.Add("ProjectSubjectVariableGroup");
            SubjectDataTables.Add("ProjectSubjectVariableGroupAuditLog");
            SubjectDataTables.Add("ProjectSubjectVariableGroupHiddenVariable");

            SubjectDataTables.Add("Encounter");

            SubjectDataTables.Add("EncounterVariableValue");
            SubjectDataTables.Add("EncounterVariableAuditLog");
            SubjectDataTables.Add("EncounterVariableValueDouble");
            SubjectDataTables.Add("EncounterVariableDoubleAuditLog");

            SubjectDataTables.Add("EncounterVariableGroup");
            SubjectDataTables.Add("EncounterVariableGroupAuditLog");
            SubjectDataTables.Add("EncounterVariableGroupHiddenVariable");

            SubjectDataTables.Add("AdverseEvent");

            #endregion

            #region Universal Project Related Tables

            // Every name here starts with Variable or VariableGroup, or equals
            // ProjectVariableValue. RemoveProjectVariables throws "Unexpected Table" for any other
            // name, so a new entry needs a matching branch there.
            UniversalProjectRelatedTables = new HashSet<string>();

            // RemoveProjectVariables works out which Variable rows to drop from the VariableGroup
            // rows it has already seen. Removal therefore depends on the VariableGroup entry
            // coming earlier in the archive.
            UniversalProjectRelatedTables.Add("VariableGroup");
            UniversalProjectRelatedTables.Add("VariableGroupLayoutTemplate");

            UniversalProjectRelatedTables.Add("Variable");
            UniversalProjectRelatedTables.Add("VariableMissingValue");
            UniversalProjectRelatedTables.Add("VariablePickListElement");
            UniversalProjectRelatedTables.Add("ProjectVariableValue");

            UniversalProjectRelatedTables.Add("VariableGroupExpression");
            UniversalProjectRelatedTables.Add("VariableGroupExpressionAlias");

            UniversalProjectRelatedTables.Add("VariableExpression");
            UniversalProjectRelatedTables.Add("VariableExpressionAlias");

            #endregion
        }
    }
}
