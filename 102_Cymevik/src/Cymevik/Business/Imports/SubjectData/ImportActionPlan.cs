using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Imports.SubjectData
{
    /// <summary>
    /// Gathers data about an import that was performed.
    /// </summary>
    public sealed class ImportActionPlan
    {
        private readonly bool _wasDetailedValidationDone;
        /// <summary>
        /// Reserved key for Project Subject Records in the per-interval dictionaries. The report
        /// always adds its row and keeps it out of the sorted interval rows.
        /// </summary>
        public const string ProjectSubjectKey = "#PS";
		/// <summary>
		/// Reserved key for Subject Records. An interval actually named "#S" or "#PS" would be
		/// merged into these rows.
		/// </summary>
		public const string SubjectKey = "#S";
        #region List/Dictionary Declarations

        private readonly IDictionary<string, List<string>> _entitiesAdded = new Dictionary<string, List<string>>();
        private readonly IDictionary<string, List<string>> _entitiesModified = new Dictionary<string, List<string>>();
        private readonly IDictionary<string, List<string>> _entitiesWithSubjectsWithUnknownVariableGroups = new Dictionary<string, List<string>>();
        private readonly HashSet<string> _medicationsAddedToProject = new HashSet<string>();
        private readonly List<ReferenceIdMedication> _subjectMedicationsAdded = new List<ReferenceIdMedication>();
        private readonly List<ReferenceIdMedication> _subjectMedicationDuplicates = new List<ReferenceIdMedication>();
        private readonly IDictionary<string, VariableImportStatistics> _variableModifications = new Dictionary<string, VariableImportStatistics>();
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        private readonly List<ValidationMessage> _warnings = new List<ValidationMessage>();

		#endregion

        #region Properties

        /// <summary>
        /// Gets an object that serves as a cache of expensive data that could be reused within a subject data import.
        /// </summary>
        public SubjectDataImportCache Cache { get; private set; }

        /// <summary>
        /// Gets the encounters by their display text that were added during the data import.  Subject Records are
        /// stored with the key "#S", and Project Subject Records are stored with the key "#PS".
        /// </summary>
        public IDictionary<string, List<string>> EntitiesAdded
        {
            get { return _entitiesAdded; }
        }

        /// <summary>
        /// Gets the encounters by their display text that were modified during the data import.  Subject Records are
        /// stored with the key "#S", and Project Subject Records are stored with the key "#PS".
        /// </summary>
        public IDictionary<string, List<string>> EntitiesModified
        {
            get { return _entitiesModified; }
        }

        /// <summary>
        /// Gets the encounters by their display text that contain subjects with unknown variable groups during a the detailed validation.  Subject Records 
        /// are stored with the key "#S", and Project Subject Records are stored with the key "#PS".
        /// </summary>
        public IDictionary<string, List<string>> EntitiesWithSubjectsWithUnknownVariableGroups
        {
            get { return _entitiesWithSubjectsWithUnknownVariableGroups; }
        }

        /// <summary>
        /// Gets the list of validation errors that occurred.
        /// </summary>
        public List<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Gets the name of the file that was imported.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the list of new e-CRF medications that were added to the project.
        /// </summary>
        public HashSet<string> MedicationsAddedToProject
        {
            get { return _medicationsAddedToProject; }
        }

        /// <summary>
        /// Gets the list of subject medications that were added.
        /// </summary>
        public List<ReferenceIdMedication> SubjectMedicationsAdded
        {
            get { return _subjectMedicationsAdded; }
        }

        /// <summary>
        /// Gets the list of subject medications that are duplicates of existing records. We are not saving these, but we want to show the user.
        /// </summary>
        public List<ReferenceIdMedication> SubjectMedicationDuplicates
        {
            get { return _subjectMedicationDuplicates; }
        }

        /// <summary>
        /// Gets the metrics of how many variables were imported into each encounter/subject type.  Subject Records are
        /// stored with the key "#S", and Project Subject Records are stored with the key "#PS".
        /// </summary>
        public IDictionary<string, VariableImportStatistics> VariableModifications
        {
            get { return _variableModifications; }
        }

        /// <summary>
        /// Gets the list of validation warnings that occurred.
        /// </summary>
        public List<ValidationMessage> Warnings
        {
            get { return _warnings; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the ImportActionPlan object.
        /// </summary>
        public ImportActionPlan(int userId, int customerId, bool subjectsCanLogin, ProjectsNS.ProjectRoles project, bool wasDetailedValidationDone,SubjectDataImportCache cache=null)
        {
            // Passing in an existing cache lets several plans share lookups that were already
            // loaded. FileName stays null with this constructor.
            Cache = cache ?? new SubjectDataImportCache(userId, customerId, subjectsCanLogin, project);
            _wasDetailedValidationDone = wasDetailedValidationDone;
        }

        /// <summary>
        /// Instantiates a new instance of the ImportActionPlan object for the given imported file.
        /// </summary>
        public ImportActionPlan(int userId, int customerId, string fileName, bool subjectsCanLogin, ProjectsNS.ProjectRoles project, bool wasDetailedValidationDone)
        {
            FileName = fileName;
            // This constructor always starts with an empty cache, so nothing is reused from
            // earlier imports.
            Cache = new SubjectDataImportCache(userId, customerId, subjectsCanLogin, project);
            _wasDetailedValidationDone = wasDetailedValidationDone;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds an error message to the list of errors that occurred during the import processing.
        /// </summary>
        public void AddError(ValidationMessage error)
        {
            _errors.Add(error);
        }

        /// <summary>
        /// Adds a warning message to the list of warnings that occurred during the import processing.
        /// </summary>
        public void AddWarning(ValidationMessage warning)
        {
            _warnings.Add(warning);
        }

        /// <summary>
        /// Adds a reference ID to the collection of encounter records that were added during the data import. This should be 
        /// used for Subject Records and Project Subject Records.
        /// </summary>
        public void AddToEncountersAdded(string intervalName, string referenceId)
        {
            List<string> referenceIds;
            // Get-or-create per interval. The list is not deduplicated, so adding the same
            // reference ID twice counts it twice in RecordsNew.
            if (!_entitiesAdded.TryGetValue(intervalName, out referenceIds))
            {
                referenceIds = new List<string>();
                _entitiesAdded.Add(intervalName, referenceIds);
            }
            referenceIds.Add(referenceId);
        }

        /// <summary>
        /// Adds a reference ID to the collection of encounter records that were modified during the data import. This should be 
        /// used for Subject Records and Project Subject Records.
        /// </summary>
        public void AddToEncountersModified(string intervalName, string referenceId)
        {
            List<string> referenceIds;
            // Same get-or-create pattern as for added records. Duplicates are kept and counted.
            if (!_entitiesModified.TryGetValue(intervalName, out referenceIds))
            {
                referenceIds = new List<string>();
                _entitiesModified.Add(intervalName, referenceIds);
            }
            referenceIds.Add(referenceId);
        }

        /// <summary>
        /// Adds a reference ID to the collection of encounter records that contain subjects with unknown variable groups. This should be 
        /// used for Subject Records and Project Subject Records.
        /// </summary>
        public void AddToEncountersWithSubjectsWithUnknownVariableGroups(string intervalName, string referenceId)
        {
            List<string> referenceIds;
            // Same pattern. These counts appear in the report only when detailed validation was
            // done.
            if (!_entitiesWithSubjectsWithUnknownVariableGroups.TryGetValue(intervalName, out referenceIds))
            {
                referenceIds = new List<string>();
                _entitiesWithSubjectsWithUnknownVariableGroups.Add(intervalName, referenceIds);
            }
            referenceIds.Add(referenceId);
        }

        /// <summary>
        /// Get-or-create. Callers increment Added, Updated or Deleted on the returned instance, and
        /// that changes the stored statistics in place. Calling it only to read still inserts an
        /// all-zero entry, which then shows 0 instead of null in the report.
        /// </summary>
        public VariableImportStatistics GetVariableImportStatistics(string key)
        {
            VariableImportStatistics variableImportStatistics;
            if (_variableModifications.TryGetValue(key, out variableImportStatistics))
            {
                return variableImportStatistics;
            }
            variableImportStatistics = new VariableImportStatistics();
            _variableModifications.Add(key, variableImportStatistics);
            return variableImportStatistics;
        }

        #endregion

        #region Reporting Methods

        public IList<DisplayRow> GetStatisticsForDisplay()
        {
            // Only intervals that had added or modified records get a row. Intervals known only
            // from variable statistics or unknown-group entries are not listed. Union already
            // drops duplicates. Sorting uses the default string comparer.
            var intervals = _entitiesAdded.Keys.Union(_entitiesModified.Keys).Where(e => e != SubjectKey && e != ProjectSubjectKey).Distinct().OrderBy(e => e);
            IList<DisplayRow> rows = new List<DisplayRow>();

            // The Subject and Project rows always come first and appear even when they have no
            // activity, for example with all counts 0.
            rows.Add(CreateDisplayRow(SubjectKey));
            rows.Add(CreateDisplayRow(ProjectSubjectKey));
            foreach (var interval in intervals)
            {
                rows.Add(CreateDisplayRow(interval));
            }
            // The medication rows fill only RecordsNew. Their other columns stay null.
            rows.Add(new DisplayRow
            {
                Title = ApplicationContext.ResourceProvider.GetText(ResourceType.Content, "SubjectMedications"),
                RecordsNew = SubjectMedicationsAdded.Count
            });
            // This counts distinct medication names, because the backing collection is a HashSet.
            rows.Add(new DisplayRow
            {
                Title = ApplicationContext.ResourceProvider.GetText(ResourceType.Content, "ProjectMedications"),
                RecordsNew = MedicationsAddedToProject.Count
            });
            return rows;
        }

        /// <summary>
        /// Maps a reserved key to its localized title. Any other key is an interval name and is
        /// shown as it stands.
        /// </summary>
        private DisplayRow CreateDisplayRow(string key)
        {
			string value = key ;
	        if (key == SubjectKey)
	        {
		        value = ApplicationContext.ResourceProvider.GetText(ResourceType.Content, "SubjectRecords");
	        }
	        if (key == ProjectSubjectKey)
	        {
		        value = ApplicationContext.ResourceProvider.GetText(ResourceType.Content, "ProjectRecords");
	        }
            DisplayRow row = new DisplayRow
            {
				Title = value,
                RecordsNew = _entitiesAdded.ContainsKey(key) ? _entitiesAdded[key].Count : 0,
                RecordsUpdated = _entitiesModified.ContainsKey(key) ? _entitiesModified[key].Count : 0
            };
            // Null means "not checked", as opposed to 0, meaning "checked and none found". The
            // display can only tell these apart if this stays null when detailed validation was
            // skipped.
            if (_wasDetailedValidationDone)
            {
                row.UnknownStatus = _entitiesWithSubjectsWithUnknownVariableGroups.ContainsKey(key) ? _entitiesWithSubjectsWithUnknownVariableGroups[key].Count : 0;
            }
            else
            {
                row.UnknownStatus = null;
            }
            VariableImportStatistics variableImportStatistics;
            if (_variableModifications.TryGetValue(key, out variableImportStatistics))
            {
                row.VariablesAdded = variableImportStatistics.Added;
                row.VariablesUpdated = variableImportStatistics.Updated;
                row.VariablesDeleted = variableImportStatistics.Deleted;
            }
            else
            {
                // With no statistics for the key, the columns show 0 after detailed validation and
                // null otherwise, matching the rule for UnknownStatus.
                int? defaultValue = _wasDetailedValidationDone ? 0 : (int?)null;
                row.VariablesAdded = defaultValue;
                row.VariablesUpdated = defaultValue;
                row.VariablesDeleted = defaultValue;
            }
            return row;
        }

        /// <summary>
        /// Nullable counts let the display leave cells blank when a value does not apply.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Resets only the collected results. Cache and FileName are kept, so lookups made before
        /// the reset are still reused.
        /// </summary>
        internal void ClearStatistics()
        {
            _entitiesAdded.Clear();
            _entitiesModified.Clear();
            _entitiesWithSubjectsWithUnknownVariableGroups.Clear();
            _medicationsAddedToProject.Clear();
            _subjectMedicationsAdded.Clear();
            _subjectMedicationDuplicates.Clear();
            _variableModifications.Clear();
            _errors.Clear();
            _warnings.Clear();
        }
    }

    /// <summary>
    /// Outcome of applying one imported value. The flags are set independently, so more than one
    /// can be true.
    /// </summary>
    internal struct ValueUpdateResult
    {
        public bool ValueAdded;
        public bool ValueUpdated;
        public bool ValueDeleted;

        /// <summary>
        /// Only updating or deleting an existing value requires a change reason. A pure addition
        /// does not.
        /// </summary>
        public bool RequiresChangeReason { get { return ValueUpdated || ValueDeleted; } }

        public bool DidValueChange { get { return ValueAdded || ValueUpdated || ValueDeleted; } }

        public ValueUpdateResult(bool valueAdded, bool valueUpdated, bool valueDeleted)
        {
            ValueAdded = valueAdded;
            ValueUpdated = valueUpdated;
            ValueDeleted = valueDeleted;
        }
    }
}
