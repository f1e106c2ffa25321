/*
 * Collects the edits from one data entry save and later applies them to an encounter and to system
 * variable values. Callers pass each changed value to RecordSystemVariableChange,
 * RecordOpenOrCloseDateChange and RecordSystemVariableLastUpdateDate. These route it by variable
 * id into typed properties, delete flags and two category-wide last-update dates.
 * ApplyChangesToEncounter then merges the recorded encounter, open and close dates with the
 * previously queried encounter. UpdateLastUpdateDateOnData stamps the collected values with the
 * recorded last-update dates, so both methods read state that the recording calls must have filled
 * first.
 */
namespace CymeVik.Business.DataEntry
{
    using CymeVik.Business.Encounters;
    using CymeVik.Business.VariableGroups;

    using CymeVik.Common.Core.Enums;

    using System;
    using System.Collections.Generic;
    using global::NLog;

    public class ChangedDataEntryData
    {
        /// <summary>
        /// Written to only when a variable id passes IsSystemVariable but the GetByInt lookup
        /// throws.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Properties

        public IList<DataEntryVariableValue> ChangedValues { get; set; } = new List<DataEntryVariableValue>();

        /// <summary>
        /// Once a recorded value differs from its queried value this stays true for the rest of the
        /// object's life. Changes to the encounter date and the custom entity open and close dates
        /// never set it.
        /// </summary>
        public bool HasAnySystemDataChanged { get; set; }

        public HashSet<int> ChangedVariableGroupIds { get; set; } = new HashSet<int>();

        #region System Variables

        public DataEntryVariableValue ReferenceId { get; set; }

        public DataEntryVariableValue LastName { get; set; }

        public DataEntryVariableValue MiddleInitial { get; set; }

        public DataEntryVariableValue FirstName { get; set; }

        public DataEntryVariableValue ProjectSpecificId { get; set; }

        public DataEntryVariableValue SiteId { get; set; }

        public DataEntryVariableValue ScreeningDate { get; set; }

        public DataEntryVariableValue EnrollmentDate { get; set; }

        /// <summary>
        /// Kept as plain dates rather than variable values; ApplyChangesToEncounter reads them
        /// together with the delete flag below.
        /// </summary>
        public DateTime? EncounterDate { get; set; }

        public DateTime? OpenEffectiveDate { get; set; }

        public DateTime? CloseEffectiveDate { get; set; }

        /// <summary>
        /// True only when the new close value is null while the queried one was not, which makes
        /// ApplyChangesToEncounter clear the close date instead of restoring the queried one.
        /// </summary>
        public bool DeleteCloseEffectiveDate { get; set; }

        /// <summary>
        /// Same rule for the three name parts; each call to RecordSystemVariableChange for that
        /// variable recomputes the flag.
        /// </summary>
        public bool DeleteLastName { get; set; }

        public bool DeleteMiddleInitial { get; set; }

        public bool DeleteFirstName { get; set; }

        /// <summary>
        /// Holds the LastUpdateDate of the latest recorded Subject-category system variable; the
        /// next property does the same for the ProjectSubject category.
        /// </summary>
        public DateTime? SubjectLastUpdateDate { get; set; }

        public DateTime? ProjectSubjectLastUpdateDate { get; set; }

        #endregion

        #endregion

        #region Methods

        public void ApplyChangesToEncounter(DataEntryEncounter encounter, DataEntryEncounter queriedEncounter)
        {
            if (this.EncounterDate != null)
            {
                encounter.EncounterDate = (DateTime)this.EncounterDate;
            }

            // An open effective date overrides the encounter date set just above, so whenever one
            // was recorded the encounter date ends up equal to it.
            if (this.OpenEffectiveDate != null)
            {
                encounter.EncounterDate = (DateTime)this.OpenEffectiveDate;
                encounter.OpenEffectiveDate = this.OpenEffectiveDate;
            }
            else if (encounter.OpenEffectiveDate == null && queriedEncounter != null && queriedEncounter.OpenEffectiveDate != null)
            {
                // With no recorded open date and none on the encounter, the queried encounter's
                // open date is copied back, and it also becomes the encounter date.
                encounter.EncounterDate = (DateTime)queriedEncounter.OpenEffectiveDate;
                encounter.OpenEffectiveDate = queriedEncounter.OpenEffectiveDate;
            }

            // Close date precedence: a recorded value first, then an explicit delete, then the
            // queried value if the encounter has none; otherwise the encounter's close date is
            // left unchanged.
            if (this.CloseEffectiveDate != null)
            {
                encounter.CloseEffectiveDate = this.CloseEffectiveDate;
            }
            else if (DeleteCloseEffectiveDate)
            {
                encounter.CloseEffectiveDate = null;
            }
            else if (encounter.CloseEffectiveDate == null && queriedEncounter != null && queriedEncounter.CloseEffectiveDate != null)
            {
                encounter.CloseEffectiveDate = queriedEncounter.CloseEffectiveDate;
            }
        }

        public void RecordSystemVariableChange(DataEntryVariableValue value, DataEntryVariableValue queriedValue)
        {
            // Evaluates as A || (B && C && D && E), so the three exclusions only qualify the
            // comparison. With a null queriedValue the comparison is against null, so any non-null
            // new value counts as changed.
            HasAnySystemDataChanged = HasAnySystemDataChanged || value.Value != queriedValue?.Value && value.VariableId != SystemVariableEnum.EncounterDate.IntValue && value.VariableId != SystemVariableEnum.CustomEntityOpenDate.IntValue && value.VariableId != SystemVariableEnum.CustomEntityCloseDate.IntValue;

            if (value.VariableId == SystemVariableEnum.ReferenceId.IntValue)
            {
                ReferenceId = value;
            }
            else if (value.VariableId == SystemVariableEnum.LastName.IntValue)
            {
                LastName = value;
                // Example: the queried last name is present and the new value is null, so
                // DeleteLastName becomes true; if both are null it becomes false.
                DeleteLastName = value.Value == null && queriedValue?.Value != null;
            }
            else if (value.VariableId == SystemVariableEnum.MiddleInitial.IntValue)
            {
                MiddleInitial = value;
                DeleteMiddleInitial = value.Value == null && queriedValue?.Value != null;
            }
            else if (value.VariableId == SystemVariableEnum.FirstName.IntValue)
            {
                FirstName = value;
                DeleteFirstName = value.Value == null && queriedValue?.Value != null;
            }
            else if (value.VariableId == SystemVariableEnum.ProjectSpecificId.IntValue)
            {
                ProjectSpecificId = value;
            }
            else if (value.VariableId == SystemVariableEnum.Site.IntValue)
            {
                SiteId = value;
            }
            else if (value.VariableId == SystemVariableEnum.ScreeningDate.IntValue)
            {
                ScreeningDate = value;
            }
            else if (value.VariableId == SystemVariableEnum.EnrollmentDate.IntValue)
            {
                EnrollmentDate = value;
            }
            else if (value.VariableId == SystemVariableEnum.EncounterDate.IntValue)
            {
                // Stored only for ApplyChangesToEncounter to consume; the exclusion above keeps
                // this variable from setting HasAnySystemDataChanged.
                this.EncounterDate = value.Value;
            }
        }

        public void RecordOpenOrCloseDateChange(int? openDateVariableId, int? closeDateVariableId, DataEntryVariableValue value, DataEntryVariableValue queriedValue)
        {
            // A null id disables its branch. If both ids equal the variable id, only the open date
            // branch runs.
            if (openDateVariableId != null && value.VariableId == openDateVariableId)
            {
                OpenEffectiveDate = value.Value;
            }
            else if (closeDateVariableId != null && value.VariableId == closeDateVariableId)
            {
                CloseEffectiveDate = value.Value;
                // Same delete rule as for the name parts: a new null over a queried non-null
                // value.
                DeleteCloseEffectiveDate = value.Value == null && queriedValue?.Value != null;
            }
        }

        public void RecordSystemVariableLastUpdateDate(DataEntryVariableValue value)
        {
            // Non-system variables return here without being logged.
            if (!SystemVariableEnum.IsSystemVariable(value.VariableId))
            {
                return;
            }

            SystemVariableEnum systemVariableEnum;
            try
            {
                // A lookup failure is logged, and then nothing is recorded for this value.
                systemVariableEnum = SystemVariableEnum.GetByInt(value.VariableId);
            }
            catch
            {
                Logger.Error("No system variable found for Variable Value with VariableId of {0}", value.VariableId);
                return;
            }

            // Categories other than Subject and ProjectSubject are ignored. Repeated calls
            // overwrite the property, so the last value seen in each category wins.
            switch (systemVariableEnum.Category)
            {
                case VariableGroupCategory.Subject:
                    SubjectLastUpdateDate = value.LastUpdateDate;
                    break;

                case VariableGroupCategory.ProjectSubject:
                    ProjectSubjectLastUpdateDate = value.LastUpdateDate;
                    break;

                default:
                    break;
            }
        }

        internal void UpdateLastUpdateDateOnData()
        {
            // The subject date goes to the reference id and the three name parts, and the
            // project-subject date goes to the four values below. Each line is guarded, so a
            // missing recorded date leaves that value's own LastUpdateDate as it was.
            if (ReferenceId != null && SubjectLastUpdateDate != null) ReferenceId.LastUpdateDate = SubjectLastUpdateDate != null ? (DateTime)SubjectLastUpdateDate : (DateTime?)null;
            if (FirstName != null && SubjectLastUpdateDate != null) FirstName.LastUpdateDate = SubjectLastUpdateDate != null ? (DateTime)SubjectLastUpdateDate : (DateTime?)null;
            if (LastName != null && SubjectLastUpdateDate != null) LastName.LastUpdateDate = SubjectLastUpdateDate != null ? (DateTime)SubjectLastUpdateDate : (DateTime?)null;
            if (MiddleInitial != null && SubjectLastUpdateDate != null) MiddleInitial.LastUpdateDate = SubjectLastUpdateDate != null ? (DateTime)SubjectLastUpdateDate : (DateTime?)null;
            if (ProjectSpecificId != null && ProjectSubjectLastUpdateDate != null) ProjectSpecificId.LastUpdateDate = ProjectSubjectLastUpdateDate != null ? (DateTime)ProjectSubjectLastUpdateDate : (DateTime?)null;
            if (SiteId != null && ProjectSubjectLastUpdateDate != null) SiteId.LastUpdateDate = ProjectSubjectLastUpdateDate != null ? (DateTime)ProjectSubjectLastUpdateDate : (DateTime?)null;
            if (ScreeningDate != null && ProjectSubjectLastUpdateDate != null) ScreeningDate.LastUpdateDate = ProjectSubjectLastUpdateDate != null ? (DateTime)ProjectSubjectLastUpdateDate : (DateTime?)null;
            if (EnrollmentDate != null && ProjectSubjectLastUpdateDate != null) EnrollmentDate.LastUpdateDate = ProjectSubjectLastUpdateDate != null ? (DateTime)ProjectSubjectLastUpdateDate : (DateTime?)null;
        }
        #endregion
    }
}
