/*
 * Finds the edited fields of a subject, an encounter and a variable panel provider that need a
 * change reason, and later writes the reasons the user entered back to those sources. The
 * constructor only stores the sources; the collection stays empty until Update runs Initialize.
 * Update rebuilds the entries and keeps reasons already typed for the same ids. After that,
 * SetChangeReason fills in reasons and HasAllChangeReasons checks that none are missing.
 * SetChangeReasonInProvider then routes each reason to the subject, enrollment, encounter or
 * provider property for that id. Values are compared as strings, and a change from an empty value
 * never needs a reason.
 */
using System;
using System.Collections;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Security;


namespace CymeVik.Web.UI.App_Code
{
	public class ChangedValueCollection : ICollection
	{
		/// <summary>
		/// Any of the three sources may be null, and each Initialize step returns early when its
		/// source is null.
		/// </summary>
		readonly Subject _subject;
		readonly Encounter _encounter;
		readonly IVariablePanelItemProvider _provider;

		/// <summary>
		/// Keyed by variable id, with at most one entry per id; Update replaces the whole
		/// dictionary instead of clearing it.
		/// </summary>
		SortedByValueDictionary<int, ChangedValue> _values = new SortedByValueDictionary<int, ChangedValue>();

		public int Count { get { return _values.Count; } }

		/// <summary>
		/// An empty collection reports true, because the loop finds no entry without a reason.
		/// </summary>
		public bool HasAllChangeReasons
		{
			get
			{
				foreach (var changedValue in _values.Values)
				{
					if (string.IsNullOrEmpty(changedValue.ChangeReason))
					{
						return false;
					}
				}

				return true;
			}
		}

		public bool IsSynchronized { get { return false; } }

		/// <summary>
		/// Only Count and enumeration are supported; SyncRoot and CopyTo throw.
		/// </summary>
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

		/// <summary>
		/// The id must already be in the collection, because the looked-up entry is used without a
		/// null check.
		/// </summary>
		public void SetChangeReason(int variableId, string changeReason)
		{
			ChangedValue changedValue;
			_values.TryGetValue(variableId, out changedValue);
			changedValue.ChangeReason = changeReason;
		}

		/// <summary>
		/// Known system variable ids go to the matching property on the subject, its enrollment's
		/// project subject, or the encounter. Any other id goes to the provider passed in, not to
		/// the stored _provider.
		/// </summary>
		public void SetChangeReasonInProvider(IVariablePanelItemProvider provider)
		{
			foreach (ChangedValue val in _values.Values)
			{
				if (val.VariableId == SystemVariableEnum.ReferenceId.IntValue)
				{
					_subject.ReferenceIdChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.ProjectSpecificId.IntValue)
				{
					_subject.Enrollment.ProjectSubject.ProjectSpecificIdChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.Site.IntValue)
				{
					_subject.Enrollment.ProjectSubject.SiteIdChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.FirstName.IntValue)
				{
					_subject.FirstNameChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.MiddleInitial.IntValue)
				{
					_subject.MiddleInitialChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.LastName.IntValue)
				{
					_subject.LastNameChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.ScreeningDate.IntValue)
				{
					_subject.Enrollment.ProjectSubject.ScreeningDateChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.EnrollmentDate.IntValue)
				{
					_subject.Enrollment.ProjectSubject.EnrollmentDateChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.AllowDoubleDataEntry.IntValue)
				{
					_subject.Enrollment.ProjectSubject.AllowDoubleDataEntryChangeReason = val.ChangeReason;
				}
				else if (val.VariableId == SystemVariableEnum.EncounterDate.IntValue)
				{
					_encounter.ChangeReason = val.ChangeReason;
				}
				else
				{
					provider.SetChangeReason(val.VariableId, val.ChangeReason);
				}
			}
		}

		public void Update()
		{
			// The previous entries are kept aside so that reasons typed before the rebuild can be
			// carried over to the new entries with the same id.
			var originalValues = _values;

			_values = new SortedByValueDictionary<int, ChangedValue>();

			Initialize();

			foreach (var variableId in _values.Keys)
			{
				// Only ids still present after the rebuild are visited, so an entry whose field
				// went back to its original value is dropped together with its reason.
				var changedValue = originalValues[variableId];
				if (changedValue != null)
				{
					_values[variableId].ChangeReason = changedValue.ChangeReason;
				}
			}
		}

		/// <summary>
		/// The first entry for an id is kept and later ones are ignored, so the order of the
		/// Initialize steps decides which source wins.
		/// </summary>
		void Add(int variableId, string variableName, string dataEntryPrompt, string originalValue, string value)
		{
			if (!_values.ContainsKey(variableId))
			{
				// System variables pass a null name and a resource label as the prompt, while
				// provider variables fall back to their name when they have no prompt.
				var prompt = string.IsNullOrEmpty(dataEntryPrompt) ? variableName : dataEntryPrompt;

				_values.Add(variableId, new ChangedValue(
					variableId,
					prompt,
					originalValue,
					value
					));
			}
		}

		/// <summary>
		/// Compares and stores the same strings, which suits values that are already readable, such
		/// as names or formatted dates.
		/// </summary>
		void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue, string newValue)
		{
			if (!NeedToCaptureChangeReason(originalValue, newValue))
			{
				return;
			}

			var label = ResourceContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);

			Add(systemVariable.IntValue, null, label, originalValue, newValue);
		}

		/// <summary>
		/// Compares the raw values but stores the display strings. For example, site ids "3" and
		/// "5" differ, so the entry shows the two site names instead of the ids.
		/// </summary>
		void AddSubjectSystemVariable(SystemVariableEnum systemVariable, string resourceKey, string originalValue, string newValue, string originalDisplayValue, string displayValue)
		{
			if (!NeedToCaptureChangeReason(originalValue, newValue))
			{
				return;
			}

			var label = ResourceContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);

			Add(systemVariable.IntValue, null, label, originalDisplayValue, displayValue);
		}

		/// <summary>
		/// Runs the steps in the order subject, encounter, provider, which matters because Add
		/// keeps the first entry for an id.
		/// </summary>
		void Initialize()
		{
			InitializeSubject(_subject);
			InitializeEncounter(_encounter);
			InitializeVariableProvider(_provider);
		}

		void InitializeEncounter(Encounter encounter)
		{
			if (encounter == null)
			{
				return;
			}

			// Encounter date changes are tracked only for projects that use change reasons.
			if (!ProjectValueCache.GetValue(encounter.ProjectId).UseChangeReason)
			{
				return;
			}

			DateTime? originalDate = encounter.OriginalEncounterDate;

			// No entry is made for an encounter that never had a date or whose date is unchanged.
			if (!originalDate.HasValue || originalDate.Value == encounter.EncounterDate)
			{
				return;
			}

			var originalValue = originalDate.Value.ToShortDateString();

			Add(
				SystemVariableEnum.EncounterDate.IntValue,
				null,
				ResourceContext.ResourceProvider.GetText(ResourceType.Label, "EncounterDate"),
				originalValue,
				encounter.EncounterDate.ToShortDateString()
				);
		}

		void InitializeSubject(Subject subject)
		{
			// Subject fields are skipped whenever an encounter is present, so they are captured
			// only when the subject is edited without an encounter.
			if (subject == null || _encounter != null)
			{
				return;
			}

			if (subject.UseChangeReasonForReferenceId)
			{
				AddSubjectSystemVariable(SystemVariableEnum.ReferenceId, "ReferenceId", subject.OriginalReferenceId, subject.ReferenceId);
			}

			// One flag covers all three name parts, and each part is compared separately.
			if (subject.UseChangeReasonForName)
			{
				AddSubjectSystemVariable(SystemVariableEnum.FirstName, "FirstName", subject.OriginalFirstName, subject.FirstName);
				AddSubjectSystemVariable(SystemVariableEnum.MiddleInitial, "MiddleInitial", subject.OriginalMiddleInitial, subject.MiddleInitial);
				AddSubjectSystemVariable(SystemVariableEnum.LastName, "LastName", subject.OriginalLastName, subject.LastName);
			}

			ProjectSubjectLegacy projectSubject = subject.Enrollment.ProjectSubject;

			var projectValue = ProjectValueCache.GetValue(projectSubject.ProjectId);

			// The project-level setting gates project specific id, double data entry, site,
			// screening date and enrollment date. The reference id and name have their own flags
			// on the subject.
			if (projectValue.UseChangeReason)
			{
				AddSubjectSystemVariable(SystemVariableEnum.ProjectSpecificId, "ProjectSpecificId", projectSubject.OriginalProjectSpecificId, projectSubject.ProjectSpecificId);

				AddSubjectSystemVariable(
					SystemVariableEnum.AllowDoubleDataEntry,
					"AllowDoubleDataEntry",
					ResourceListUtils.GetYesNoString(projectSubject.OriginalAllowDoubleDataEntry),
					ResourceListUtils.GetYesNoString(projectSubject.AllowDoubleDataEntry));

				// A missing original site gives an empty string, so NeedToCaptureChangeReason
				// returns false and a first site assignment needs no reason.
				var originalSiteString = !projectSubject.OriginalSiteId.HasValue ? "" : GetSiteName(projectValue.CustomerId, projectSubject.ProjectId, projectSubject.OriginalSiteId.Value);

				var newSiteString = GetSiteName(projectValue.CustomerId, projectSubject.ProjectId, projectSubject.SiteId);

				var originalSiteId = !projectSubject.OriginalSiteId.HasValue ? "" : projectSubject.OriginalSiteId.Value.ToString();

				AddSubjectSystemVariable(SystemVariableEnum.Site, "Site", originalSiteId, projectSubject.SiteId.ToString(), originalSiteString, newSiteString);

				if (projectValue.AreSubjectsScreened)
				{
					AddSubjectSystemVariable(SystemVariableEnum.ScreeningDate, "ScreeningDate", !projectSubject.OriginalScreeningDate.HasValue ? "" : projectSubject.OriginalScreeningDate.Value.ToShortDateString(), !projectSubject.ScreeningDate.HasValue ? "" : projectSubject.ScreeningDate.Value.ToShortDateString());
				}

				string enrollmentDate = !projectSubject.EnrollmentDate.HasValue ? "" : projectSubject.EnrollmentDate.Value.ToShortDateString();
				string originalEnrollmentDate = !projectSubject.OriginalEnrollmentDate.HasValue ? "" : projectSubject.OriginalEnrollmentDate.Value.ToShortDateString();
				AddSubjectSystemVariable(SystemVariableEnum.EnrollmentDate, "EnrollmentDate", originalEnrollmentDate, enrollmentDate);
			}
		}

		/// <summary>
		/// Looks the site name up in the current user's role assignments and returns null when none
		/// of them matches the customer, project and site.
		/// </summary>
		string GetSiteName(int customerId, int projectId, int siteId)
		{
			return CymeVikPrincipal.Current.SecurityContext.RoleAssignments
				.Where(r => r.CustomerId == customerId && r.ProjectId == projectId && r.SiteId == siteId)
				.Select(r => r.SiteName)
				.FirstOrDefault();
		}

		void InitializeVariableProvider(IVariablePanelItemProvider provider)
		{
			if (provider == null)
			{
				return;
			}

			// The provider must have a ProjectId, because .Value is read without a check.
			var projectValue = ProjectValueCache.GetValue(provider.ProjectId.Value);

			var variableGroups = provider.GetVariableGroups();

			foreach (var variableGroup in variableGroups)
			{
				foreach (var variable in variableGroup.Variables)
				{
					if (!variable.VariableType.CanHaveChangeReason())
					{
						continue;
					}

					// A variable is included when the project uses change reasons, or when it
					// belongs to a Subject group that the provider marks as needing a reason.
					bool included = projectValue.UseChangeReason;

					if (variableGroup.Category == VariableGroupCategory.Subject &&
						provider.DoesVariableNeedChangeReason(variable.VariableId))
					{
						included = true;
					}

					if (!included)
					{
						continue;
					}


					var val = provider.GetVariableValue(variable.VariableId, variable.VariableType);

					var originalVal = provider.GetOriginalVariableValue(variable.VariableId, variable.VariableType);

					// The stored strings are compared before any conversion, so categorical values
					// are tested on their codes and not on their labels.
					if (!NeedToCaptureChangeReason(originalVal, val))
					{
						continue;
					}

					// Categorical codes are converted to double and matched against the pick list,
					// so the user sees element display names. For example, code "2" shows the name
					// of the element whose value is 2.
					if (variable.VariableType.IsCategorical())
					{
						var originalValueDouble = TypeConvert.ChangeType<double>(originalVal);

						double? valueDouble = TypeConvert.ChangeType<double?>(val);

						var originalDisplayVal = variable.PickListElements.SingleOrDefault(ple => ple.PickListElementValue == originalValueDouble).DisplayName;
						// A cleared categorical value has no code to look up, so its display value
						// is an empty string.
						var newDisplayVal = !valueDouble.HasValue ? "" : variable.PickListElements.SingleOrDefault(ple => ple.PickListElementValue == valueDouble).DisplayName;

						Add(variable.VariableId, variable.VariableName, variable.DataEntryPrompt, originalDisplayVal, newDisplayVal);
					}
					else
					{
						Add(variable.VariableId, variable.VariableName, variable.DataEntryPrompt, originalVal, val);
					}
				}
			}
		}

		/// <summary>
		/// Examples: ("", "x") gives false because a first entry needs no reason; ("a", "") gives
		/// true because the value was cleared; ("a", "a") gives false; ("a", "b") gives true.
		/// Strings are compared ordinally and are case-sensitive.
		/// </summary>
		static bool NeedToCaptureChangeReason(string originalValue, string newValue)
		{
			if (string.IsNullOrEmpty(originalValue))
			{
				return false;
			}

			if (string.IsNullOrEmpty(newValue))
			{
				return true;
			}

			return originalValue != newValue;
		}
	}
}
