/*
 * Works out which edited values need a recorded change reason for one subject, one encounter or
 * one variable provider, stores them keyed by variable id, and later writes the reasons the user
 * entered back to the objects that keep them. The constructor only stores its inputs; nothing is
 * collected until Update runs Initialize, which visits the subject, then the encounter, then the
 * provider. Add keeps the first entry for an id, so that order decides which source wins a
 * duplicate id. SetChangeReason and SetChangeReasonInProvider act on the current entries, and
 * Update can be called again after further edits without losing reasons already typed.
 */
using System;
using System.Collections;
using CymeVik.Business.Config.Constants;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Attributes;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;
using System.Linq;

namespace CymeVik.Web.UI.App_Code
{
    /// <summary>
    /// Implements the non-generic ICollection, but CopyTo and SyncRoot throw NotSupportedException,
    /// so only Count, IsSynchronized and enumeration are usable.
    /// </summary>
    public class ChangedValueCollection : ICollection
    {
        private readonly Subject _subject;
        private readonly Encounter _encounter;
        private readonly IVariablePanelItemProvider _provider;

        /// <summary>
        /// Replaced by a new instance in Update instead of being cleared, so the previous entries
        /// can still be read while the new set is built.
        /// </summary>
        private SortedByValueDictionary<int, ChangedValue> _values = new SortedByValueDictionary<int, ChangedValue>();

        public int Count { get { return _values.Count; } }

        /// <summary>
        /// Also true when the collection is empty, because the loop never runs.
        /// </summary>
        public bool HasAllChangeReasons
        {
            get
            {
                foreach (ChangedValue value in _values.Values)
                {
                    if (string.IsNullOrEmpty(value.ChangeReason)) return false;
                }
                return true;
            }
        }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { throw new NotSupportedException(); } }

        public ChangedValueCollection(Subject subject, Encounter encounter, IVariablePanelItemProvider provider)
        {
            _subject = subject;
            _encounter = encounter;
            _provider = provider;
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public IEnumerator GetEnumerator()
        {
            return _values.Values.GetEnumerator();
        }

        public void SetChangeReason(int variableId, string changeReason)
        {
            ChangedValue changedValue;
            // The returned flag is not checked, so the id must already be in the collection; an
            // unknown id leaves changedValue null and the assignment below throws.
            _values.TryGetValue(variableId, out changedValue);
            changedValue.ChangeReason = changeReason;
        }

        /// <summary>
        /// Routes each reason by variable id: the system variables listed here go to properties of
        /// the subject, its project enrollment or the encounter, and every other id goes to the
        /// provider passed in, which need not be the one given to the constructor.
        /// </summary>
        public void SetChangeReasonInProvider(IVariablePanelItemProvider provider)
        {
            foreach (var changedValue in _values.Values)
            {
                if (changedValue.VariableId == SystemVariableEnum.ReferenceId.IntValue)
                {
                    _subject.ReferenceIdChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.ProjectSpecificId.IntValue)
                {
                    _subject.Enrollment.ProjectSubject.ProjectSpecificIdChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.Site.IntValue)
                {
                    _subject.Enrollment.ProjectSubject.SiteIdChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.FirstName.IntValue)
                {
                    _subject.FirstNameChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.MiddleInitial.IntValue)
                {
                    _subject.MiddleInitialChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.LastName.IntValue)
                {
                    _subject.LastNameChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.ScreeningDate.IntValue)
                {
                    _subject.Enrollment.ProjectSubject.ScreeningDateChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.EnrollmentDate.IntValue)
                {
                    _subject.Enrollment.ProjectSubject.EnrollmentDateChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.AllowDoubleDataEntry.IntValue)
                {
                    _subject.Enrollment.ProjectSubject.AllowDoubleDataEntryChangeReason = changedValue.ChangeReason;
                }
                else if (changedValue.VariableId == SystemVariableEnum.EncounterDate.IntValue)
                {
                    // EncounterDate entries are added only by InitializeEncounter, which returns
                    // early when no encounter was given.
                    _encounter.ChangeReason = changedValue.ChangeReason;
                }
                else
                {
                    provider.SetChangeReason(changedValue.VariableId, changedValue.ChangeReason);
                }
            }
        }

        public void Update()
        {
            // The old entries are kept so reasons typed before this call survive the rebuild.
            // Example: FirstName "Ann" to "Anna" with reason "typo", then LastName also edited;
            // after Update both ids are present, FirstName keeps "typo", LastName has a null
            // reason, so HasAllChangeReasons is false.
            var oldChangedValues = _values;
            _values = new SortedByValueDictionary<int, ChangedValue>();
            // recompute _values
            Initialize();
            foreach (var variableId in _values.Keys)
            {
                var oldChangedValue = oldChangedValues[variableId];
                // A null result means the id is new since the last rebuild and is left without a
                // reason; ids that are no longer changed are not carried over.
                if (oldChangedValue != null) _values[variableId].ChangeReason = oldChangedValue.ChangeReason;
            }
        }

        /// <summary>
        /// A second Add for the same id is ignored, so the first source in Initialize wins. The
        /// prompt falls back to the variable name when the data entry prompt is null or empty.
        /// </summary>
        private void Add(int variableId, string variableName, string dataEntryPrompt, string originalValue, string value)
        {
            if (!_values.ContainsKey(variableId))
            {
                var prompt = (string.IsNullOrEmpty(dataEntryPrompt) ? variableName : dataEntryPrompt);
                _values.Add(variableId, new ChangedValue(variableId, prompt, originalValue, value));
            }
        }

        private void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue, string newValue)
        {
            if (!NeedToCaptureChangeReason(originalValue, newValue)) return;
            // The display prompt comes from the Property resource text for resourceKey;
            // variableName is passed as null, so an empty resource text leaves the prompt null.
            var name = ResourceContext.ResourceProvider.GetText(ResourceType.Property, resourceKey);
            Add(systemVariable.IntValue, null, name, originalValue, newValue);
        }

        /// <summary>
        /// Compares the raw values but stores the display values. Example: site id "3" changed to
        /// "5" is detected on the ids, and the entry shows the two site names.
        /// </summary>
        private void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue, string newValue, string originalDisplayValue, string displayValue)
        {
            if (!NeedToCaptureChangeReason(originalValue, newValue)) return;
            var name = ResourceContext.ResourceProvider.GetText(ResourceType.Property, resourceKey);
            Add(systemVariable.IntValue, null, name, originalDisplayValue, displayValue);
        }

        private void Initialize()
        {
            // Order matters because Add keeps the first entry per id.
            InitializeSubject(_subject);
            InitializeEncounter(_encounter);
            InitializeVariableProvider(_provider);
        }

        private void InitializeEncounter(Encounter encounter)
        {
            if (encounter == null) return;
            var projectValue = ProjectValueCache.GetValue(encounter.ProjectId);
            var useChangeReason = projectValue.UseChangeReason;
            // The encounter date needs a reason only when the encounter's project enables change
            // reasons.
            if (!useChangeReason) return;
            var originalEncounterDate = encounter.OriginalEncounterDate;
            // No original date, or an unchanged one, means nothing to record; both dates are
            // stored with ToShortDateString, so they are formatted in the current culture.
            if (originalEncounterDate == null || originalEncounterDate == encounter.EncounterDate) return;
            var originalDateString = originalEncounterDate.Value.ToShortDateString();
            Add(SystemVariableEnum.EncounterDate.IntValue, null, ResourceContext.ResourceProvider.GetText(ResourceType.Property, "EncounterDate"), originalDateString,
                encounter.EncounterDate.ToShortDateString());
        }

        private void InitializeSubject(Subject subject)
        {
            // Subject fields are collected only when no encounter is set; with an encounter, only
            // its date and the provider's variables are considered.
            if (subject == null || _encounter != null) return;
            // Reference id and name use per-subject flags, while the enrollment fields below use
            // the project's UseChangeReason setting.
            if (subject.UseChangeReasonForReferenceId)
            {
                AddSubjectSystemVariable(SystemVariableEnum.ReferenceId, "ReferenceId", subject.OriginalReferenceId, subject.ReferenceId);
            }
            if (subject.UseChangeReasonForName)
            {
                AddSubjectSystemVariable(SystemVariableEnum.FirstName, "FirstName", subject.OriginalFirstName, subject.FirstName);
                AddSubjectSystemVariable(SystemVariableEnum.MiddleInitial, "MiddleInitial", subject.OriginalMiddleInitial, subject.MiddleInitial);
                AddSubjectSystemVariable(SystemVariableEnum.LastName, "LastName", subject.OriginalLastName, subject.LastName);
            }
            var projectSubject = subject.Enrollment.ProjectSubject;
            var projectValue = ProjectValueCache.GetValue(projectSubject.ProjectId);
            if (projectValue.UseChangeReason)
            {
                AddSubjectSystemVariable(SystemVariableEnum.ProjectSpecificId, "ProjectSpecificId", projectSubject.OriginalProjectSpecificId, projectSubject.ProjectSpecificId);
                // Both flags are turned into yes/no strings first, so a change from false to true
                // compares the two strings and is recorded.
                AddSubjectSystemVariable(SystemVariableEnum.AllowDoubleDataEntry, "AllowDoubleDataEntry",
                    ResourceListUtils.GetYesNoString(projectSubject.OriginalAllowDoubleDataEntry),
                    ResourceListUtils.GetYesNoString(projectSubject.AllowDoubleDataEntry));
                var projectRoles = Core.ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles(projectSubject.ProjectId);
                // With no original site, both original strings are "", so
                // NeedToCaptureChangeReason returns false and a first site assignment needs no
                // reason.
                var originalSiteName = projectSubject.OriginalSiteId == null ? "" :
                    projectRoles.GetSiteNameFromId(projectSubject.OriginalSiteId.Value);
                var siteName = projectRoles.GetSiteNameFromId(projectSubject.SiteId);
                var originalSiteIdString = projectSubject.OriginalSiteId == null ? "" : projectSubject.OriginalSiteId.Value.ToString();
                AddSubjectSystemVariable(SystemVariableEnum.Site, "Site", originalSiteIdString, projectSubject.SiteId.ToString(), originalSiteName, siteName);
                // Screening date is considered only for projects that screen subjects.
                if (projectValue.AreSubjectsScreened)
                {
                    var originalScreeningDateString = projectSubject.OriginalScreeningDate == null ? "" : projectSubject.OriginalScreeningDate.Value.ToShortDateString();
                    var screeningDateString = projectSubject.ScreeningDate == null ? "" : projectSubject.ScreeningDate.Value.ToShortDateString();
                    AddSubjectSystemVariable(SystemVariableEnum.ScreeningDate, "ScreeningDate", originalScreeningDateString,
                        screeningDateString);
                }
                // Empty strings stand for missing dates: a missing original date records nothing,
                // while clearing a date that was set counts as a change.
                var dateString = projectSubject.EnrollmentDate == null ? "" : projectSubject.EnrollmentDate.Value.ToShortDateString();
                var originalDateString = projectSubject.OriginalEnrollmentDate == null ? "" : projectSubject.OriginalEnrollmentDate.Value.ToShortDateString();
                AddSubjectSystemVariable(SystemVariableEnum.EnrollmentDate, "EnrollmentDate", originalDateString, dateString);
            }
        }

        private void InitializeVariableProvider(IVariablePanelItemProvider provider)
        {
            if (provider == null) return;
            // The provider must have a project id; the Value access throws when it is null.
            var projectValue = ProjectValueCache.GetValue(provider.ProjectId.Value);
            var variableGroups = provider.GetVariableGroups();
            foreach (var variableGroup in variableGroups)
            {
                foreach (var variable in variableGroup.Variables)
                {
                    // Variable types that cannot carry a change reason are skipped before any
                    // value is read.
                    if (!variable.VariableType.CanHaveChangeReason()) continue;
                    var useChangeReason = projectValue.UseChangeReason;
                    // System-category variables that the provider flags need a reason even when
                    // the project has change reasons switched off.
                    if (variableGroup.Category == VariableGroupCategory.System
                        && provider.DoesVariableNeedChangeReason(variable.VariableId)) useChangeReason = true;
                    if (!useChangeReason) continue;
                    var value = provider.GetVariableValue(variable.VariableId, variable.VariableType);
                    var originalValue = provider.GetOriginalVariableValue(variable.VariableId, variable.VariableType);
                    if (!NeedToCaptureChangeReason(originalValue, value)) continue;
                    // Categorical values are numbers matched to pick-list elements, and the entry
                    // shows their display names. The original value is non-empty here and is
                    // converted as it is; each value must match exactly one element, because
                    // DisplayName is read from the SingleOrDefault result. Example: "2" changed to
                    // "" shows element 2's name and "".
                    if (variable.VariableType.IsCategorical())
                    {
                        var originalValueDouble = TypeConvert.ChangeType<double>(originalValue);
                        var valueDouble = TypeConvert.ChangeType<double?>(value);
                        var originalValueDisplay = variable.PickListElements.SingleOrDefault(ple => ple.PickListElementValue == originalValueDouble).DisplayName;
                        var valueDisplay = valueDouble == null ? "" : variable.PickListElements.SingleOrDefault(ple => ple.PickListElementValue == valueDouble).DisplayName;
                        Add(variable.VariableId, variable.VariableName, variable.DataEntryPrompt, originalValueDisplay, valueDisplay);
                    }
                    else Add(variable.VariableId, variable.VariableName, variable.DataEntryPrompt, originalValue, value);
                }
            }
        }

        /// <summary>
        /// Rules by example: ("", "x") is false because it is a first entry; ("x", "") is true;
        /// ("a", "a") is false; ("a", "b") is true. The comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool NeedToCaptureChangeReason(string originalValue, string newValue)
        {
            if (string.IsNullOrEmpty(originalValue)) return false; // the value is initially entered
            if (string.IsNullOrEmpty(newValue)) return true; // non-expert user clearing a value
            return originalValue != newValue;
        }
    }
}
