/*
 * Collects what a subject data import run produces: validation errors and warnings, per-interval
 * lists of reference ids whose encounters are added or modified, medication additions, and per-key
 * variable counts. Validators and importers receive one instance and append to it through the Add
 * methods. The shared SubjectDataImportCache travels with it, so repeated subject lookups reuse
 * earlier database results. GetStatisticsForDisplay turns the collected counts into summary rows.
 * ClearStatistics empties everything except the cache and file name, so the same plan can be
 * filled again.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UsersNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	//ncrunch: no coverage start
	/// <summary>
	/// Represents a list of subject data to be imported along with messages describing errors.
	/// </summary>
   public sealed class ImportActionPlan
   {
      #region Class Members


	  /// <summary>
	  /// Shared lookup cache for subject ids, subjects and enrollment status; the encounter
	  /// validator reads enrollment status and subject ids through it.
	  /// </summary>
	  public SubjectDataImportCache Cache { get; private set; }

	  /// <summary>
	  /// Reserved keys in the entity dictionaries for subject and project-subject records.
	  /// GetStatisticsForDisplay always puts their rows first and leaves them out of the sorted
	  /// interval rows.
	  /// </summary>
	  public const string ProjectSubjectKey = "#PS";
	  public const string SubjectKey = "#S";

      /// <summary>
      /// When false, display rows report null rather than zero for the unknown-status and variable
      /// counts, marking figures that were never computed.
      /// </summary>
      private readonly bool _wasDetailedValidationDone;

	  /// <summary>
	  /// Keyed by interval name or one of the reserved keys. Each list holds one reference id per
	  /// call to AddToEncountersAdded, so a repeated id is counted again.
	  /// </summary>
	  private readonly IDictionary<string, List<string>> _entitiesAdded = new Dictionary<string, List<string>>();
      
      /// <summary>
      /// Gets the encounters added by Intervals and reference id.
      /// </summary>
      public IDictionary<string, List<string>> EntitiesAdded
      {
         get { return _entitiesAdded; }
      }

	  /// <summary>
	  /// Same shape as the added dictionary and filled by AddToEncountersModified; its keys are
	  /// joined with the added keys to decide which interval rows are displayed.
	  /// </summary>
	  private readonly IDictionary<string, List<string>> _entitiesModified = new Dictionary<string, List<string>>();

      /// <summary>
      /// Gets the encounters updated by Intervals and reference id.
      /// </summary>
      public IDictionary<string, List<string>> EntitiesModified
      {
         get { return _entitiesModified; }
      }

	  /// <summary>
	  /// Read only when detailed validation was done; a key that appears only here gets no display
	  /// row of its own.
	  /// </summary>
	  private readonly IDictionary<string, List<string>> _entitiesWithSubjectsWithUnknownVariableGroups = new Dictionary<string, List<string>>();

      /// <summary>
      /// Gets the encounters whose variables cannot be validated.
      /// </summary>
      public IDictionary<string, List<string>> EntitiesWithSubjectsWithUnknownVariableGroups
      {
         get { return _entitiesWithSubjectsWithUnknownVariableGroups; }
      }

	  /// <summary>
	  /// A set with the default ordinal comparer, so a name added twice counts once, while names
	  /// that differ only in case count separately.
	  /// </summary>
	  private readonly HashSet<string> _medicationsAddedToProject = new HashSet<string>();
      
      /// <summary>
      /// Gets the names of the project medications that will be created during the import.
      /// </summary>
      public HashSet<string> MedicationsAddedToProject
      {
         get { return _medicationsAddedToProject; }
      }

	  /// <summary>
	  /// Unlike the project medication set, this list keeps repeats; its Count becomes the subject
	  /// medications display row.
	  /// </summary>
	  private readonly List<ReferenceIdMedication> _subjectMedicationsAdded = new List<ReferenceIdMedication>();
      
      /// <summary>
      /// Gets the subject medications that will be created during the import.
      /// </summary>
      public List<ReferenceIdMedication> SubjectMedicationsAdded
      {
         get { return _subjectMedicationsAdded; }
      }

	  /// <summary>
	  /// Filled by callers through the property below; GetStatisticsForDisplay does not read it.
	  /// </summary>
	  private readonly List<ReferenceIdMedication> _subjectMedicationDuplicates = new List<ReferenceIdMedication>();
      
      /// <summary>
      /// Gets the subject medications that are duplicates.
      /// </summary>
      public List<ReferenceIdMedication> SubjectMedicationDuplicates
      {
         get { return _subjectMedicationDuplicates; }
      }

	  /// <summary>
	  /// Keyed like the entity dictionaries; GetVariableImportStatistics creates entries on demand.
	  /// </summary>
	  private readonly IDictionary<string, VariableImportStatistics> _variableModifications = new Dictionary<string, VariableImportStatistics>();
      
      /// <summary>
      /// Gets the variables added or updated.
      /// </summary>
      public IDictionary<string, VariableImportStatistics> VariableModifications
      {
         get { return _variableModifications; }
      }
		
		/// <summary>
		/// The encounter validator runs its detailed statistics pass only while this list is empty,
		/// so any error added earlier suppresses that pass.
		/// </summary>
		private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
      
      /// <summary>
      /// The list of Errors with this import.
      /// </summary>
      public List<ValidationMessage> Errors
      {
         get { return _errors; }
      }

	  private readonly List<ValidationMessage> _warnings = new List<ValidationMessage>();
      
      /// <summary>
      /// The list of Warnings with this import.
      /// </summary>
      public List<ValidationMessage> Warnings
      {
         get { return _warnings; }
      }

	  /// <summary>
	  /// Set only by the constructor that takes a file name; with the other constructor it stays
	  /// null.
	  /// </summary>
	  public string FileName { get; private set; }

      #endregion

      #region Intialization

	   /// <summary>
	   /// Accepts an existing cache so that earlier lookups carry over; when null, a fresh cache is
	   /// built from the user, customer and project roles.
	   /// </summary>
	   public ImportActionPlan(int userId, int customerId, bool subjectsCanLogin, ProjectRoles projectRoles,
		   bool wasDetailedValidationDone, SubjectDataImportCache cache = null)
		{
			Cache = cache ?? new SubjectDataImportCache(userId, customerId, subjectsCanLogin, projectRoles);
         _wasDetailedValidationDone = wasDetailedValidationDone;
		}

		/// <summary>
		/// Always builds a new cache, so no lookups from an earlier plan are reused.
		/// </summary>
		public ImportActionPlan(int userId, int customerId, string fileName, bool subjectsCanLogin, ProjectRoles project,
			bool wasDetailedValidationDone)
		{
			FileName = fileName;
			Cache = new SubjectDataImportCache(userId, customerId, subjectsCanLogin, project);
         _wasDetailedValidationDone = wasDetailedValidationDone;
		}

      #endregion

      #region Adding Errors & Warnings

      /// <summary>
      /// Adds to the Error collection.
      /// </summary>
      /// <param name="error">
      /// The error.
      /// </param>
      public void AddError(ValidationMessage error)
      {
         _errors.Add(error);
      }

      /// <summary>
      /// Adds to the warning collection.
      /// </summary>
      /// <param name="warning">
      /// The warning.
      /// </param>
      public void AddWarning(ValidationMessage warning)
      {
         _warnings.Add(warning);
      }

		#endregion

		#region Statistic Methods

		#region Encounter Statistics

	   /// <summary>
	   /// Creates the interval's list on first use, then appends. For example, two calls with
	   /// ("Week 4", "A1") give that interval a RecordsNew of 2.
	   /// </summary>
	   public void AddToEncountersAdded(string intervalName, string referenceId)
      {
         List<string> referenceIds;

         if (!_entitiesAdded.TryGetValue(intervalName, out referenceIds))
         {
            referenceIds = new List<string>();
            _entitiesAdded.Add(intervalName, referenceIds);
         }

         referenceIds.Add(referenceId);
      }

	   public void AddToEncountersModified(string intervalName, string referenceId)
      {
         List<string> referenceIds;

         if (!_entitiesModified.TryGetValue(intervalName, out referenceIds))
         {
            referenceIds = new List<string>();
            _entitiesModified.Add(intervalName, referenceIds);
         }

         referenceIds.Add(referenceId);
      }

	   public void AddToEncountersWithSubjectsWithUnknownVariableGroups(string intervalName, string referenceId)
      {
         List<string> referenceIds;

         if (!_entitiesWithSubjectsWithUnknownVariableGroups.TryGetValue(intervalName, out referenceIds))
         {
            referenceIds = new List<string>();
            _entitiesWithSubjectsWithUnknownVariableGroups.Add(intervalName, referenceIds);
         }

         referenceIds.Add(referenceId);
      }

      #endregion

      #region Variable Statistics

      /// <summary>
      /// Get-or-create: the returned instance is the stored one, so callers update its counters in
      /// place and CreateDisplayRow later reads them.
      /// </summary>
      public VariableImportStatistics GetVariableImportStatistics(string key)
      {
         VariableImportStatistics value;

         if (_variableModifications.TryGetValue(key, out value))
            return value;

         value = new VariableImportStatistics();
         _variableModifications.Add(key, value);

         return value;
      }

		#endregion

		/// <summary>
		/// Row order is subject records, project records, then every other key of the added or
		/// modified dictionaries sorted by name, then subject and project medication totals. The
		/// two reserved rows appear even when nothing was recorded for them, and then show zero
		/// counts.
		/// </summary>
		public IList<DisplayRow> GetStatisticsForDisplay()
      {
         // ----
         // Add an entry for each interval kind of. 
         // ----

         var encounterList = (from string encounterName in _entitiesAdded.Keys.Union(_entitiesModified.Keys).Distinct()
                              where encounterName != SubjectKey && encounterName != ProjectSubjectKey
                              orderby encounterName select encounterName);
         IList<DisplayRow> displayRows = new List<DisplayRow>();

         // ---- Subjects.

         displayRows.Add(CreateDisplayRow(SubjectKey));
         displayRows.Add(CreateDisplayRow(ProjectSubjectKey));

         // ---- Intervals.

         foreach (string encounter in encounterList)
            displayRows.Add(CreateDisplayRow(encounter));

         // ---- Medications.

         var medicationRow = new DisplayRow();
         // Medication rows set only Title and RecordsNew; their other counts stay null.
         medicationRow.Title = ResourceContext.ResourceProvider.GetText(ResourceType.General, "SubjectMedications");
         medicationRow.RecordsNew = SubjectMedicationsAdded.Count;
         displayRows.Add(medicationRow);

         var projectMedicationRow = new DisplayRow();
         projectMedicationRow.Title = ResourceContext.ResourceProvider.GetText(ResourceType.General, "ProjectMedications");
         projectMedicationRow.RecordsNew = MedicationsAddedToProject.Count;
         displayRows.Add(projectMedicationRow);

         return displayRows;
      }

      /// <summary>
      /// Maps the two reserved keys to resource titles; any other key is used directly as the
      /// interval title.
      /// </summary>
      private DisplayRow CreateDisplayRow(string key)
      {
         // ---- Changed to resx values as this is markup that gets returned.
         string intervalName = key;

         if (key == SubjectKey)
            intervalName = ResourceContext.ResourceProvider.GetText(ResourceType.General, "SubjectRecords");

         if (key == ProjectSubjectKey)
            intervalName = ResourceContext.ResourceProvider.GetText(ResourceType.General, "ProjectRecords");

         DisplayRow row = new DisplayRow();

         row.Title = intervalName;

         // A missing key gives zero rather than null, because added and modified counts are
         // collected on every run.
         row.RecordsNew = _entitiesAdded.ContainsKey(key) ? _entitiesAdded[key].Count : 0;
         row.RecordsUpdated = _entitiesModified.ContainsKey(key) ? _entitiesModified[key].Count : 0;

         // UnknownStatus is only filled after detailed validation; otherwise it is null so that it
         // shows as not computed.
         if (_wasDetailedValidationDone)
            row.UnknownStatus = _entitiesWithSubjectsWithUnknownVariableGroups.ContainsKey(key) ?
               _entitiesWithSubjectsWithUnknownVariableGroups[key].Count : 0;
         else
            row.UnknownStatus = null;

         VariableImportStatistics stats;

         if (_variableModifications.TryGetValue(key, out stats))
         {
            row.VariablesAdded = stats.Added;
            row.VariablesUpdated = stats.Updated;
            row.VariablesDeleted = stats.Deleted;
         }
         else
         {
            // Example: with detailed validation done and no entry for the key, added, updated and
            // deleted are all 0; without detailed validation, all three are null.
            row.VariablesAdded = _wasDetailedValidationDone ? 0 : (int?)null;
            row.VariablesUpdated = row.VariablesAdded;
            row.VariablesDeleted = row.VariablesAdded;
         }

         return row;
      }

	   #endregion

		/// <summary>
		/// Empties the statistics, medications, errors and warnings, but leaves Cache and FileName
		/// as they are.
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

		//ncrunch: no coverage end

		public sealed class DisplayRow
		{
			/// <summary>
			/// In these counts, null means the value was not computed, as distinct from zero.
			/// </summary>
			public string Title { get; set; }
			public int? UnknownStatus { get; set; }
			public int? RecordsNew { get; set; }
			public int? RecordsUpdated { get; set; }
			public int? VariablesAdded { get; set; }
			public int? VariablesUpdated { get; set; }
			public int? VariablesDeleted { get; set; }
		}
	}
}
