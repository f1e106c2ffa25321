/*
 * Reports a project import back to the client and carries the client's import choices in. The
 * outer constructor copies a ProjectImportResults field by field, turning a null error list into
 * an empty one so a client gets an empty list rather than null. The nested OptionsModel converts
 * to ProjectImportOptions with the eight choices it holds; anything else the options need has to
 * be set on the result afterwards by the caller. Counts come in New and Matched pairs for sites,
 * subjects, users, medications, medication classes and the two universal variable group kinds.
 */
using System.Collections.Generic;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// What a project import did (or, analysed, would do): counts of new and matched items, the
    /// project, and the errors.
    /// </summary>
    public class ProjectImportModel
    {
        /// <summary>
        /// The choices a caller makes for a project import.
        /// </summary>
        public class OptionsModel
        {
            public bool CorrectVariableCodeErrors { get; set; }
            public bool CreateSitesThatDoNotExist { get; set; }
            public bool DoNotImportSubjectVariables { get; set; }
            public bool ImportUserRoleAssignments { get; set; }
            public string LicenseKey { get; set; }
            public string ProjectName { get; set; }
            public bool RenameConflictingInstallationLevelCodes { get; set; }
            public bool SkipUsersThatExist { get; set; }

            /// <summary>
            /// Customer and user are set by the caller.
            /// </summary>
            public ProjectImportOptions ToProjectImportOptions()
            {
                // Each of the eight properties maps to the one of the same name; a new choice
                // needs both a property here and a line in this initialiser, or its value never
                // reaches the import options.
                return new ProjectImportOptions
                {
                    CorrectVariableCodeErrors = CorrectVariableCodeErrors,
                    CreateSitesThatDoNotExist = CreateSitesThatDoNotExist,
                    DoNotImportSubjectVariables = DoNotImportSubjectVariables,
                    ImportUserRoleAssignments = ImportUserRoleAssignments,
                    LicenseKey = LicenseKey,
                    ProjectName = ProjectName,
                    RenameConflictingInstallationLevelCodes = RenameConflictingInstallationLevelCodes,
                    SkipUsersThatExist = SkipUsersThatExist
                };
            }
        }

        public string FileName { get; set; }
        public bool Upgraded { get; set; }
        /// <summary>
        /// Copied straight from the results; this model does not relate it to the
        /// CorrectVariableCodeErrors option.
        /// </summary>
        public bool DoesNotContainVariableCodeConflicts { get; set; }
        /// <summary>
        /// Copied as measured in the results; the model does no timing of its own.
        /// </summary>
        public long ProcessingMilliseconds { get; set; }
        public ProjectImportType ImportType { get; set; }
        /// <summary>
        /// Nullable: the results may carry no project id, and a null passes through unchanged.
        /// </summary>
        public int? ProjectId { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// These two have no New and Matched split; they are single totals copied as they are.
        /// </summary>
        public int EncounterVariableGroupCount { get; set; }
        public int ProjectVariableGroupCount { get; set; }
        public int NewSiteCount { get; set; }
        public int MatchedSiteCount { get; set; }
        public int NewSubjectCount { get; set; }
        public int MatchedSubjectCount { get; set; }
        public int NewUserCount { get; set; }
        public int MatchedUserCount { get; set; }
        public int NewMedicationCount { get; set; }
        public int MatchedMedicationCount { get; set; }
        public int NewMedicationClassCount { get; set; }
        public int MatchedMedicationClassCount { get; set; }
        public int NewUniversalProjectVariableGroupCount { get; set; }
        public int MatchedUniversalProjectVariableGroupCount { get; set; }
        public int NewUniversalSubjectVariableGroupCount { get; set; }
        public int MatchedUniversalSubjectVariableGroupCount { get; set; }
        public IList<CymeVikError> Errors { get; set; }

        public ProjectImportModel()
        {
        }

        /// <summary>
        /// A null results throws on the first read.
        /// </summary>
        public ProjectImportModel(ProjectImportResults results)
        {
            FileName = results.FileName;
            Upgraded = results.Upgraded;
            DoesNotContainVariableCodeConflicts = results.DoesNotContainVariableCodeConflicts;
            ProcessingMilliseconds = results.ProcessingMilliseconds;
            ImportType = results.ImportType;
            ProjectId = results.ProjectId;
            ProjectName = results.ProjectName;
            EncounterVariableGroupCount = results.EncounterVariableGroupCount;
            ProjectVariableGroupCount = results.ProjectVariableGroupCount;
            NewSiteCount = results.NewSiteCount;
            MatchedSiteCount = results.MatchedSiteCount;
            NewSubjectCount = results.NewSubjectCount;
            MatchedSubjectCount = results.MatchedSubjectCount;
            NewUserCount = results.NewUserCount;
            MatchedUserCount = results.MatchedUserCount;
            NewMedicationCount = results.NewMedicationCount;
            MatchedMedicationCount = results.MatchedMedicationCount;
            NewMedicationClassCount = results.NewMedicationClassCount;
            MatchedMedicationClassCount = results.MatchedMedicationClassCount;
            NewUniversalProjectVariableGroupCount = results.NewUniversalProjectVariableGroupCount;
            MatchedUniversalProjectVariableGroupCount = results.MatchedUniversalProjectVariableGroupCount;
            NewUniversalSubjectVariableGroupCount = results.NewUniversalSubjectVariableGroupCount;
            MatchedUniversalSubjectVariableGroupCount = results.MatchedUniversalSubjectVariableGroupCount;
            // Errors is the only field given a fallback; every other value, including a null
            // FileName or ProjectName, is copied as it is.
            Errors = results.Errors ?? new List<CymeVikError>();
        }
    }
}
