/*
 * Holds the outcome of a project import: counts of sites, subjects, users, medications, medication
 * classes and universal variable groups, each split into matched existing items and new ones. It
 * also holds project and encounter variable group counts and the created project's ID and name.
 * ProjectId is nullable, so it can stay unset.
 */
using CymeVik.Common.Core.Errors;
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImportResults : ImportResults
    {
        public int EncounterVariableGroupCount { get; set; }
        public ProjectImportType ImportType { get; set; }
        public int MatchedMedicationClassCount { get; set; }
        public int MatchedMedicationCount { get; set; }
        public int MatchedSiteCount { get; set; }
        public int MatchedSubjectCount { get; set; }
        public int MatchedUniversalProjectVariableGroupCount { get; set; }
        public int MatchedUniversalSubjectVariableGroupCount { get; set; }
        public int MatchedUserCount { get; set; }
        public int NewMedicationClassCount { get; set; }
        public int NewMedicationCount { get; set; }
        public int NewSiteCount { get; set; }
        public int NewSubjectCount { get; set; }
        public int NewUserCount { get; set; }
        public int NewUniversalProjectVariableGroupCount { get; set; }
        public int NewUniversalSubjectVariableGroupCount { get; set; }
        public int? ProjectId { get; set; }
        public string ProjectName { get; set; }
        public int ProjectVariableGroupCount { get; set; }

        /// <summary>
        /// Used for an import run. It stores the import type and passes the importer to the base
        /// results.
        /// </summary>
        public ProjectImportResults(ProjectImportType importType, Importer importer) : base(importer)
        {
            ImportType = importType;
        }

        /// <summary>
        /// Builds results from a file name and an error list, and leaves the import type at its
        /// default.
        /// </summary>
        public ProjectImportResults(string fileName, List<CymeVikError> errors) : base(fileName, errors)
        {
        }
    }
}
