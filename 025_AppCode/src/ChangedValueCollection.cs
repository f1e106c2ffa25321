/*
 * Finds the subject, encounter and variable panel values that differ from their originally loaded
 * values and so need a change reason, then hands the entered reasons back to those objects.
 * Initialize, run from Update, fills a map keyed by variable id from subject system fields, the
 * encounter date and panel variables. Each of these is gated by a project change-reason setting or
 * a per-field flag. Update rebuilds the map and carries over reasons already typed for ids still
 * present. SetChangeReason records one reason, HasAllChangeReasons checks that none is empty, and
 * SetChangeReasonInProvider routes every reason to the object that saves it. The constructor does
 * not fill the map, so the collection stays empty until Update runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Applications;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Variables;
using System.Linq;
using CymeVik.Web.UI.Resources;

/// <summary>
/// Enumerates ChangedValue entries in the order the dictionary's Values yields them; ICollection
/// synchronisation and CopyTo are not supported.
/// </summary>
public class ChangedValueCollection : ICollection
{
    #region Private Fields

    private readonly Subject _subject;
    private readonly Encounter _encounter;
    private readonly IVariablePanelItemProvider _provider;
    /// <summary>
    /// Keyed by variable id, where system fields use the enum's IntValue as their id; Update
    /// replaces the instance rather than clearing it, so the previous entries stay readable during
    /// the rebuild.
    /// </summary>
    private SortedByValueDictionary<int, ChangedValue> _values = new SortedByValueDictionary<int, ChangedValue>();

    #endregion

    #region Constructor

    public ChangedValueCollection(Subject subject, Encounter encounter, IVariablePanelItemProvider provider)
    {
        _subject = subject;
        _encounter = encounter;
        _provider = provider;
    }

    #endregion

    #region Properties

    public int Count
    {
        get { return _values.Count; }
    }

    /// <summary>
    /// True when the collection is empty, because the loop then finds no entry; false as soon as
    /// one entry has a null or empty reason.
    /// </summary>
    public bool HasAllChangeReasons
    {
        get
        {
            foreach (ChangedValue value in _values.Values)
            {
                if (string.IsNullOrEmpty(value.ChangeReason))
                {
                    return false;
                }
            }
            return true;
        }
    }

    #endregion

    #region Methods

    public void Update()
    {
        // The old map is kept so reasons already entered survive the rebuild; for example, if
        // FirstName had reason X and still differs after Initialize, the new FirstName entry gets
        // X again.
        SortedByValueDictionary<int, ChangedValue> originals = _values;
        _values = new SortedByValueDictionary<int, ChangedValue>();

        Initialize();

        // Only ids present after the rebuild are visited, so entries whose values no longer differ
        // are dropped together with their reasons.
        foreach (int variableId in _values.Keys)
        {
            ChangedValue originalValue = originals[variableId];

            if (originalValue != null)
            {
                _values[variableId].ChangeReason = originalValue.ChangeReason;
            }
        }
    }

    /// <summary>
    /// Stores a reason on the entry for variableId; the id is one taken from the entries built by
    /// the last Update.
    /// </summary>
    public void SetChangeReason(int variableId, string changeReason)
    {
        ChangedValue changedValue;

        _values.TryGetValue(variableId, out changedValue);

        changedValue.ChangeReason = changeReason;
    }

    public bool IsSynchronized
    {
        get { return false; }
    }

    public object SyncRoot
    {
        get { throw new System.NotSupportedException(); }
    }

    public void CopyTo(System.Array array, int index)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Yields the ChangedValue objects themselves rather than key/value pairs.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return _values.Values.GetEnumerator();
    }

    /// <summary>
    /// Keeps the first entry for an id and ignores later adds for it, so the source that Initialize
    /// visits first wins on a shared id.
    /// </summary>
    private void Add(int variableId, string dataEntryPrompt, string originalValue, string value)
    {
        if (!_values.ContainsKey(variableId))
        {
            _values.Add(variableId, new ChangedValue(variableId, dataEntryPrompt, originalValue, value));
        }
    }

    /// <summary>
    /// A reason is needed only when there was an original value and it was cleared or altered.
    /// Examples: empty to "Smith" gives false, "Smith" to empty gives true, "Smith" to "Smyth"
    /// gives true, and equal strings give false. The comparison is ordinal and case-sensitive.
    /// </summary>
    private static bool NeedToCaptureChangeReason(string originalValue, string newValue)
    {
        if (string.IsNullOrEmpty(originalValue))
        {
            return false;
        }

        if (string.IsNullOrEmpty(newValue)
            || originalValue != newValue)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The prompt is looked up by resource key only when a reason is needed, and the raw values are
    /// stored as the shown values.
    /// </summary>
    private void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue,
                            string newValue)
    {
        if (!NeedToCaptureChangeReason(originalValue, newValue))
        {
            return;
        }

        string dataEntryPrompt = ApplicationContext.ResourceProvider.GetText(ResourceType.None, resourceKey);
        Add(systemVariable.IntValue, dataEntryPrompt, originalValue, newValue);
    }

    /// <summary>
    /// Used for fields whose stored value is an id: the raw values decide whether a reason is
    /// needed, while the entry shows the display values. For the site, a change from id 3 to id 5
    /// is detected on "3" versus "5" but recorded with the two site names.
    /// </summary>
    private void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue,
                            string newValue, string originalDisplayValue, string displayValue)
    {
        if (!NeedToCaptureChangeReason(originalValue, newValue))
        {
            return;
        }

        string dataEntryPrompt = ApplicationContext.ResourceProvider.GetText(ResourceType.None, resourceKey);
        Add(systemVariable.IntValue, dataEntryPrompt, originalDisplayValue, displayValue);
    }

    /// <summary>
    /// Subject fields go first, then the encounter date, then panel variables; because Add keeps
    /// the first entry per id, this order settles which source wins.
    /// </summary>
    private void Initialize()
    {
        InitializeSubject(_subject);
        InitializeEncounter(_encounter);
        InitializeVariableProvider(_provider);
    }

    private void InitializeEncounter(Encounter encounter)
    {
        if (encounter == null)
        {
            return;
        }

        // The encounter's own project decides; when its change-reason setting is off, the date is
        // never recorded.
        ProjectValue2 project = ProjectCache.GetValue(encounter.ProjectId.Value);

        if (!project.UseChangeReason)
        {
            return;
        }

        DateTime? origEncounterDate = encounter.OriginalEncounterDate;
        // Nothing is recorded when there was no original date or it equals the current one. The
        // comparison covers the full DateTime, so a time difference alone still counts even though
        // both values show the same short date.
        if (origEncounterDate == null ||
            (origEncounterDate.HasValue &&
            origEncounterDate.Value == encounter.EncounterDate))
        {
            return;
        }

        // Both dates are stored as current-culture short date text, not as DateTime values.
        string originalValue = origEncounterDate.Value.ToShortDateString();

        Add(SystemVariableEnum.EncounterDate.IntValue, ApplicationContext.ResourceProvider.GetText(ResourceType.None, "EncounterDate"), originalValue, encounter.EncounterDate.ToShortDateString());
    }

    private void InitializeSubject(Subject subject)
    {
        if (subject == null)
        {
            return;
        }

        // Reference id and the three name fields are gated by per-subject flags, independent of
        // the project setting.
        if (subject.UseChangeReasonForReferenceId)
        {
            AddSubjectSystemVariable(SystemVariableEnum.ReferenceId, "ReferenceId", subject.OriginalReferenceId,
                                     subject.ReferenceId);
        }

        if (subject.UseChangeReasonForName)
        {
            AddSubjectSystemVariable(SystemVariableEnum.FirstName, "FirstName", subject.OriginalFirstName, subject.FirstName);
            AddSubjectSystemVariable(SystemVariableEnum.MiddleInitial, "MiddleInitial", subject.OriginalMiddleInitial, subject.MiddleInitial);
            AddSubjectSystemVariable(SystemVariableEnum.LastName, "LastName", subject.OriginalLastName, subject.LastName);
        }

        // Enrollment fields are gated by the setting of the project the subject is enrolled in.
        ProjectSubject enrollment = subject.Enrollment.ProjectSubject;

        ProjectValue2 project = ProjectCache.GetValue(enrollment.ProjectId.Value);

        if (project.UseChangeReason)
        {
            AddSubjectSystemVariable(SystemVariableEnum.ProjectSpecificId, "ProjectSpecificId", enrollment.OriginalProjectSpecificId, enrollment.ProjectSpecificId);

            // The flags are compared as yes/no resource text, so a change from true to false
            // compares two different strings.
            AddSubjectSystemVariable(SystemVariableEnum.AllowDoubleDataEntry, "AllowDoubleDataEntry",
                                     ResourceListUtils.GetYesNoString(enrollment.OriginalAllowDoubleDataEntry),
                                     ResourceListUtils.GetYesNoString(enrollment.AllowDoubleDataEntry));

            // Site names come from the project held in the session's authorization context, not
            // from the project cache.
            ProjectValue p = ContextManager.Current.SessionManager.AuthorizationContext.GetProject(enrollment.ProjectId.Value);

            // A null original site becomes an empty string, which NeedToCaptureChangeReason treats
            // as having no original, so assigning a first site needs no reason.
            string originalSite = enrollment.OriginalSiteId.IsNull ? "" : p.GetSiteNameFromId(enrollment.OriginalSiteId.Value);
            string site = p.GetSiteNameFromId(enrollment.SiteId.Value);

            // The raw site ids decide whether a reason is needed; the site names are what the
            // entry shows.
            AddSubjectSystemVariable(SystemVariableEnum.Site, "Site", enrollment.OriginalSiteId.IsNull ? "" : enrollment.OriginalSiteId.Value.ToString(), enrollment.SiteId.ToString(),
                                     originalSite, site);
        }
    }

    private void InitializeVariableProvider(IVariablePanelItemProvider provider)
    {
        if (provider == null)
        {
            return;
        }

        // The provider's project gives the default setting for every panel variable.
        ProjectValue2 project = ProjectCache.GetValue(provider.ProjectId.Value);

        IList<IVariableGroupExt> groups =
            provider.GetVariableGroups();

        foreach (IVariableGroupExt group in groups)
        {
            foreach (IVariableExt v in group.Variables)
            {
                // Only variable types that support a change reason are considered.
                if (v.VariableType.CanHaveChangeReason())
                {
                    bool useChangeReason = project.UseChangeReason;

                    // Subject demographics variables can require a reason through the provider
                    // even when the project setting is off; the provider cannot turn a reason off
                    // for a project that has it on.
                    if (group.Category == VariableGroupCategory.SubjectDemographics &&
                        provider.DoesVariableNeedChangeReason(v.VariableId))
                    {
                        useChangeReason = true;
                    }

                    if (useChangeReason)
                    {
                        string variableValue = provider.GetVariableValue(v.VariableId, v.VariableType);
                        string originalValue = provider.GetOriginalVariableValue(v.VariableId, v.VariableType);

                        if (NeedToCaptureChangeReason(originalValue, variableValue))
                        {
                            // Categorical values hold pick-list numbers, so both are converted to
                            // decimal and matched to the pick-list element with that value, and
                            // the entry shows the element's display name. When the new value
                            // converts to no number, the new display is an empty string.
                            if (v.VariableType.IsCategorical())
                            {
                                decimal originalValueDecimal = TypeConvert.ChangeType<decimal>(originalValue);
                                decimal? valueDecimal = TypeConvert.ChangeType<decimal?>(variableValue);

                                string originalDisplayValue =
                                    v.PickListElements.Where(ple => ple.PickListElementValue.Value == originalValueDecimal).SingleOrDefault().DisplayName;

                                string displayValue =
                                    !valueDecimal.HasValue ? "" :
                                    v.PickListElements.Where(ple => ple.PickListElementValue.Value == valueDecimal).SingleOrDefault().DisplayName;

                                Add(v.VariableId, v.DataEntryPrompt, originalDisplayValue, displayValue);
                            }
                            else
                            {
                                Add(v.VariableId, v.DataEntryPrompt, originalValue, variableValue);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes each entry's reason to where it is saved: subject system ids go to fields on the
    /// subject or its enrollment, and the encounter date goes to the encounter. Every other id goes
    /// to the given provider through SetChangeReason. It uses the same subject and encounter passed
    /// to the constructor.
    /// </summary>
    public void SetChangeReasonInProvider(IVariablePanelItemProvider provider)
    {
        foreach (ChangedValue changedValue in _values.Values)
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
            else if (changedValue.VariableId == SystemVariableEnum.AllowDoubleDataEntry.IntValue)
            {
                _subject.Enrollment.ProjectSubject.AllowDoubleDataEntryChangeReason = changedValue.ChangeReason;
            }
            else if (changedValue.VariableId == SystemVariableEnum.EncounterDate.IntValue)
            {
                _encounter.ChangeReason = changedValue.ChangeReason;
            }
            else
            {
                provider.SetChangeReason(changedValue.VariableId, changedValue.ChangeReason);
            }
        }
    }

    #endregion
}
