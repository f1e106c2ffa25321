/*
 * Holds the outcome of one project import: counts of matched and newly created items, the import
 * type, and the new project's id and name.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectImportResults : ImportResults
    {
        public int EncounterVariableGroupCount { get; set; }

        /// <summary>
        /// Set only by the constructor that takes an Importer.
        /// </summary>
        public ProjectImportType ImportType { get; set; }

        public int MatchedMedicationClassCount { get; set; }

        public int MatchedMedicationCount { get; set; }

        public int MatchedSiteCount { get; set; }

        public int MatchedSubjectCount { get; set; }

        /// <summary>
        /// The Matched counts are for items that already existed; the New counts below are for
        /// items the import created.
        /// </summary>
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

        /// <summary>
        /// Null until a project has been created, which happens only when the import gets past
        /// analysis.
        /// </summary>
        public int? ProjectId { get; set; }

        public string ProjectName { get; set; }

        public int ProjectVariableGroupCount { get; set; }

        public ProjectImportResults(ProjectImportType importType, Importer importer) : base(importer)
        {
            ImportType = importType;
        }

        /// <summary>
        /// For reporting a file that failed, with its errors but without an importer or import
        /// type.
        /// </summary>
        public ProjectImportResults(string fileName, List<CymeVikError> errors) : base(fileName, errors)
        {
        }
    }
}
