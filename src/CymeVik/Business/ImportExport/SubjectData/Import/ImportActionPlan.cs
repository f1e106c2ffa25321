/*
 * Gathers the outcome of one subject data import: the errors and warnings raised by validators,
 * plus counts of what would be added or modified, keyed by interval name or by the two reserved
 * subject keys. Validators and importers write into it through the Add and get-or-create methods
 * while reading lookups from the shared Cache. GetStatisticsForDisplay later turns the collected
 * counts into report rows, and ClearStatistics resets every collection so that another pass can
 * start clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    /// <summary>
    /// Describes all of the data updates that will occur in the database if the import is completed.
    /// </summary>
    public sealed class ImportActionPlan
    {
        /// <summary>
        /// Reserved keys for the subject and project-subject rows. They are excluded from the
        /// encounter list in the report and get localized titles.
        /// </summary>
        public const string ProjectSubjectKey = "#PS";
        public const string SubjectKey = "#S";

        /// <summary>
        /// Reference ids per key whose variable groups were unknown; used only for the
        /// UnknownStatus column.
        /// </summary>
        private readonly IDictionary<string, List<string>> _entitiesWithSubjectsWithUnknownVariableGroups =
                            new Dictionary<string, List<string>>();

        /// <summary>
        /// Decides whether missing counts show as 0, after detailed validation, or as null when
        /// that validation was not run.
        /// </summary>
        private readonly bool _wasDetailedValidationDone;

        public DateTime ImportStartTime { get; set; }
        /// <summary>
        /// Shared lookups of subjects, enrollment and encounters used by the validators; it is
        /// created from the user and project details when none is passed in.
        /// </summary>
        public SubjectDataImportCache Cache { get; }
        public string FileName { get; }
        /// <summary>
        /// Each value is a list of reference ids, so a subject recorded twice under one key counts
        /// twice in the report.
        /// </summary>
        public IDictionary<string, List<string>> EntitiesAdded { get; } = new Dictionary<string, List<string>>();
        public IDictionary<string, List<string>> EntitiesModified { get; } = new Dictionary<string, List<string>>();
        public List<ValidationMessage> Errors { get; } = new List<ValidationMessage>();
        public HashSet<string> MedicationsAddedToProject { get; } = new HashSet<string>();

        public List<ReferenceIdMedication> SubjectMedicationsAdded { get; } 
            = new List<ReferenceIdMedication>();

        public List<ReferenceIdMedication> SubjectMedicationDuplicates { get; }
            = new List<ReferenceIdMedication>();

        public IDictionary<string, VariableImportStatistics> VariableModifications { get; } =
                    new Dictionary<string, VariableImportStatistics>();

        public List<ValidationMessage> Warnings { get; } = new List<ValidationMessage>();

        /// <summary>
        /// Lets a caller reuse an existing cache; FileName stays null with this constructor.
        /// </summary>
        public ImportActionPlan(int userId, int customerId, bool subjectsCanLogin, IList<UserRoleAssignment> projectRoles, bool wasDetailedValidationDone, SubjectDataImportCache cache = null)
        {
            Cache = cache ?? new SubjectDataImportCache(userId, customerId, subjectsCanLogin, projectRoles);
            _wasDetailedValidationDone = wasDetailedValidationDone;
        }

        /// <summary>
        /// Always builds a fresh cache and records the source file name.
        /// </summary>
        public ImportActionPlan(int userId, int customerId, string fileName, bool subjectsCanLogin,IList<UserRoleAssignment> project, bool wasDetailedValidationDone)
        {
            FileName = fileName;
            Cache = new SubjectDataImportCache(userId, customerId, subjectsCanLogin, project);
            _wasDetailedValidationDone = wasDetailedValidationDone;
        }

        public void AddError(ValidationMessage error)
        {
            Errors.Add(error);
        }

        public void AddWarning(ValidationMessage warning)
        {
            Warnings.Add(warning);
        }

        /// <summary>
        /// Get-or-create: the first call for an interval name creates its list. For example, adding
        /// "A1" and then "B2" under "Visit" leaves Visit with 2 new records.
        /// </summary>
        public void AddToEncountersAdded(string intervalName, string referenceId)
        {
            List<string> ids;
            if (!EntitiesAdded.TryGetValue(intervalName, out ids))
            {
                ids = new List<string>();
                EntitiesAdded.Add(intervalName, ids);
            }
            ids.Add(referenceId);
        }

        public void AddToEncountersModified(string intervalName, string referenceId)
        {
            List<string> ids;
            if (!EntitiesModified.TryGetValue(intervalName, out ids))
            {
                ids = new List<string>();
                EntitiesModified.Add(intervalName, ids);
            }
            ids.Add(referenceId);
        }

        public void AddToEncountersWithSubjectsWithUnknownVariableGroups(string intervalName, string referenceId)
        {
            List<string> ids;
            if (!_entitiesWithSubjectsWithUnknownVariableGroups.TryGetValue(intervalName, out ids))
            {
                ids = new List<string>();
                _entitiesWithSubjectsWithUnknownVariableGroups.Add(intervalName, ids);
            }
            ids.Add(referenceId);
        }

        /// <summary>
        /// Get-or-create: callers change the returned object in place. Once an entry exists, that
        /// key's row shows its counts instead of the defaults.
        /// </summary>
        public VariableImportStatistics GetVariableImportStatistics(string key)
        {
            VariableImportStatistics vas;
            if (VariableModifications.TryGetValue(key, out vas))
            {
                return vas;
            }
            vas = new VariableImportStatistics();
            VariableModifications.Add(key, vas);
            return vas;
        }

        public sealed class DisplayRow
        {
            public string Title { get; set; }
            public int? UnknownStatus { get; set; }
            public int? RecordsNew { get; set; }
            public int? RecordsUpdated { get; set; }
            public int? VariablesAdded { get; set; }
            public int? VariablesUpdated { get; set; }
            public int? VariablesDeleted { get; set; }
        }

        /// <summary>
        /// Returns the rows of import statistics for display.
        /// The first row is for Subjects, the next for Project Subjects, followed by one row per encounter,
        /// and finally the subject medication and project medication rows.
        /// </summary>
        public IList<DisplayRow> GetStatisticsForDisplay()
        {
            // get distinct list of encounters
            var encounters = EntitiesAdded.Keys.Union(EntitiesModified.Keys)
                .Where(e => e != SubjectKey && e != ProjectSubjectKey).Distinct().OrderBy(e => e);

            // Add the appropriate amount of rows for this report
            IList<DisplayRow> rowList = new List<DisplayRow>();
            // The subject and project-subject rows are always present, even with zero counts. They
            // are followed by encounter rows sorted by name, covering keys that appear among added
            // or modified entities; keys with only variable statistics get no row.
            rowList.Add(CreateDisplayRow(SubjectKey));
            rowList.Add(CreateDisplayRow(ProjectSubjectKey));
            foreach (var encounterName in encounters)
            {
                rowList.Add(CreateDisplayRow(encounterName));
            }

            // Add the additional medication records
            DisplayRow tradeNames = new DisplayRow();
            // The two medication rows fill only Title and RecordsNew; their other columns stay
            // null.
            tradeNames.Title = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "SubjectMedications");
            // List length, so a repeated subject and trade name pair counts each time it is added.
            tradeNames.RecordsNew = SubjectMedicationsAdded.Count;
            rowList.Add(tradeNames);

            DisplayRow medications = new DisplayRow();
            medications.Title = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "ProjectMedications");
            // Set count, so each medication name is counted once.
            medications.RecordsNew = MedicationsAddedToProject.Count;
            rowList.Add(medications);

            return rowList;
        }

        /// <summary>
        /// Builds one report row for an interval name or a reserved key, taking the counts from
        /// each collection under that key.
        /// </summary>
        private DisplayRow CreateDisplayRow(string key)
        {
            // Encounter rows use the interval name itself as their title.
            string label = key;
            if (key == SubjectKey)
            {
                label = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "SubjectRecords");
            }
            if (key == ProjectSubjectKey)
            {
                label = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "ProjectRecords");
            }

            DisplayRow row = new DisplayRow();

            // put in title
            row.Title = label;

            // put in records that hold the number of new records and number of updated records
            row.RecordsNew = EntitiesAdded.ContainsKey(key) ? EntitiesAdded[key].Count : 0;
            // A key missing from either dictionary counts as 0 for that column.
            row.RecordsUpdated = EntitiesModified.ContainsKey(key) ? EntitiesModified[key].Count : 0;

            // put in unknown status
            row.UnknownStatus = _wasDetailedValidationDone ? 
                _entitiesWithSubjectsWithUnknownVariableGroups.ContainsKey(key) ? _entitiesWithSubjectsWithUnknownVariableGroups[key].Count : 0
                : new int?();

            // put in variable validation summary values
            VariableImportStatistics vi;
            // For example, without detailed validation and with no statistics for the key, all
            // three variable columns are null; with detailed validation they are 0.
            if (VariableModifications.TryGetValue(key, out vi))
            {
                row.VariablesAdded = vi.Added;
                row.VariablesUpdated = vi.Updated;
                row.VariablesDeleted = vi.Deleted;
            }
            else
            {
                int? defaultValue = _wasDetailedValidationDone ? 0 : new int?();
                row.VariablesAdded = defaultValue;
                row.VariablesUpdated = defaultValue;
                row.VariablesDeleted = defaultValue;
            }
             
            return row;
        }

        /// <summary>
        /// Empties every collection, errors and warnings included, but keeps Cache, FileName,
        /// ImportStartTime and the detailed-validation flag.
        /// </summary>
        internal void ClearStatistics()
        {
            EntitiesAdded.Clear();
            EntitiesModified.Clear();
            _entitiesWithSubjectsWithUnknownVariableGroups.Clear();
            MedicationsAddedToProject.Clear();
            SubjectMedicationsAdded.Clear();
            SubjectMedicationDuplicates.Clear();
            VariableModifications.Clear();
            Errors.Clear();
            Warnings.Clear();
        }
    }

    /// <summary>
    /// Pairs a subject reference id with an encounter id.
    /// </summary>
    public struct ReferenceIdEncounterId
    {
        public string ReferenceId { get; }
        public int EncounterId { get; }

        public ReferenceIdEncounterId(string referenceId, int encounterId)
        {
            this.ReferenceId = referenceId;
            this.EncounterId = encounterId;
        }
    }

    /// <summary>
    /// A trade name recorded against a subject, used in the subject medication lists of the plan.
    /// </summary>
    public sealed class ReferenceIdMedication
    {
        public string ReferenceId { get; }
        public string TradeName { get; }

        /// <summary>
        /// For example, reference id "AB12" with trade name "TradeX" gives "AB12 - TradeX".
        /// </summary>
        public override string ToString()
        {
            return ReferenceId + " - " + TradeName;
        }

        public ReferenceIdMedication(string referenceId, string tradeName)
        {
            this.ReferenceId = referenceId;
            this.TradeName = tradeName;
        }
    }
}
