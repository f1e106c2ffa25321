/*
 * Holds constants and table-name lists shared by raw import and export: three error keys, a zip
 * password lookup, and five collections of table names. The collections are created by field
 * initializers and filled once by the static constructor. ConfigurationTables covers project setup
 * data. ConfigurationTablesToValidate and ConfigurationTablesWithCountValidation are narrower
 * selections drawn from it. SubjectDataTables covers per-subject and encounter data.
 * UniversalProjectRelatedTables is a HashSet of the variable and variable-group tables. All five
 * are public static mutable fields, so any change a caller makes is seen across the whole process.
 */
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Raw
{
    public static class RawImportExportConstants
    {
        /// <summary>
        /// The value of each of these three constants matches its own name.
        /// </summary>
        public const string ErrorFieldName = "ErrorFieldName";
        public const string ErrorSourceValue = "ErrorSourceValue";
        public const string ErrorTargetValue = "ErrorTargetValue";

        internal const string ZipFilePassword = "ZIP_FILE_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Field initializers run before the static constructor body, so these collections already
        /// exist when the Add calls below run. The lists keep the order of the Add calls; the
        /// HashSet does not keep any order.
        /// </summary>
        public static IList<string> ConfigurationTables = new List<string>();
        public static IList<string> ConfigurationTablesToValidate = new List<string>();
        public static IList<string> ConfigurationTablesWithCountValidation = new List<string>();
        public static IList<string> SubjectDataTables = new List<string>();
        /// <summary>
        /// Declared as a HashSet rather than a list, so membership checks take constant time on
        /// average and adding a name again has no effect.
        /// </summary>
        public static HashSet<string> UniversalProjectRelatedTables = new HashSet<string>();

        public static string GetZipFilePassword(string fileName)
        {
            var resultRaw = ZipFilePassword;
            return resultRaw;
        }

        /// <summary>
        /// Runs once, before the first access to a static field or method of this class. Reading
        /// one of the const fields alone does not trigger it, because const values are compiled
        /// into the code that reads them.
        /// </summary>
        static RawImportExportConstants()
        {
            #region ConfigurationTables

            // ConfigurationTables gets 41 names. They are grouped into project, site, medication,
            // portal, variable, interval, expression, email, report template, randomization, user
            // and audit-log tables.
            ConfigurationTables.Add("Project");

            ConfigurationTables.Add("Site");

            ConfigurationTables.Add("Medication");
            ConfigurationTables.Add("MedicationClass");
            ConfigurationTables.Add("MedicationClassMedication");
            ConfigurationTables.Add("ProjectMedication");
            
            ConfigurationTables.Add("Portal");
            ConfigurationTables.Add("DefaultPortal");
            ConfigurationTables.Add("PortalPage");
            ConfigurationTables.Add("PortalPageReference");
            ConfigurationTables.Add("PortalPageBrokenReference");

            ConfigurationTables.Add("VariableGroup");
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

            ConfigurationTables.Add("EmailTemplate");

            ConfigurationTables.Add("SubjectReportTemplate");
            ConfigurationTables.Add("SubjectReportTemplateAlias");
            ConfigurationTables.Add("SubjectReportTemplateIntervalVariableGroup");

            ConfigurationTables.Add("Randomization");
            ConfigurationTables.Add("TreatmentGroup");
            ConfigurationTables.Add("StratificationFactor");
            ConfigurationTables.Add("SubGroup");
            ConfigurationTables.Add("SubGroupVariable");
            ConfigurationTables.Add("SubGroupBlockSizeHistory");

            ConfigurationTables.Add("Users");
            ConfigurationTables.Add("UserRoleProject");
            ConfigurationTables.Add("UserRoleProjectSite");

            ConfigurationTables.Add("VariableGroupAuditLog");

            #endregion

            #region ConfigurationTablesToValidate

            // Every name here also appears in ConfigurationTables. MedicationClassMedication,
            // VariableGroupLayoutTemplate, ProjectVariableValue, the subject report template
            // tables, the randomization tables, the user tables and VariableGroupAuditLog are not
            // in this list.
            ConfigurationTablesToValidate.Add("Project");

            ConfigurationTablesToValidate.Add("Site");
            
            ConfigurationTablesToValidate.Add("Medication");
            ConfigurationTablesToValidate.Add("MedicationClass");
            ConfigurationTablesToValidate.Add("ProjectMedication");
            
            ConfigurationTablesToValidate.Add("Portal");
            ConfigurationTablesToValidate.Add("DefaultPortal");
            ConfigurationTablesToValidate.Add("PortalPage");
            ConfigurationTablesToValidate.Add("PortalPageReference");
            ConfigurationTablesToValidate.Add("PortalPageBrokenReference");

            ConfigurationTablesToValidate.Add("VariableGroup");
            ConfigurationTablesToValidate.Add("Variable");
            ConfigurationTablesToValidate.Add("VariableMissingValue");
            ConfigurationTablesToValidate.Add("VariablePickListElement");

            ConfigurationTablesToValidate.Add("EmailTemplate");
            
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

            ConfigurationTablesToValidate.Add("EmailTemplate");

            #endregion

            #region ConfigurationTablesWithCountValidation

            // These names are drawn from ConfigurationTablesToValidate. Project, Site, the
            // medication tables and ProjectSubjectExpression are left out, although
            // ProjectSubjectExpressionAlias is included.
            ConfigurationTablesWithCountValidation.Add("Portal");
            ConfigurationTablesWithCountValidation.Add("DefaultPortal");
            ConfigurationTablesWithCountValidation.Add("PortalPage");
            ConfigurationTablesWithCountValidation.Add("PortalPageReference");
            ConfigurationTablesWithCountValidation.Add("PortalPageBrokenReference");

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

            ConfigurationTablesWithCountValidation.Add("EmailTemplate");

            #endregion

            #region SubjectDataTables

            // SubjectDataTables gets 24 names, none of which appears in ConfigurationTables. They
            // cover subject, project-subject and encounter values, their double-valued variants,
            // audit logs and hidden variables, plus AdverseEvent.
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
            SubjectDataTables.Add("ProjectSubjectVariableValueDouble");
            SubjectDataTables.Add("ProjectSubjectVariableDoubleAuditLog");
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

            #region UniversalProjectRelatedTables

            // UniversalProjectRelatedTables gets 10 names, each also present in
            // ConfigurationTables. They cover the variable-group and variable tables, layout
            // templates, project variable values and their expression tables.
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
