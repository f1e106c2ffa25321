/*
 * Static helpers for the data-entry save path. Variable and group definitions are composed by
 * attaching missing values and pick lists through a dictionary keyed by VariableIdentity. Incoming
 * values are compared with stored ones to build a ChangedDataEntryData whose changed group ids can
 * drive SynchVariableGroupStatusesAndGetChanges. Values are validated and checked for required
 * fields, with errors collected into a caller-supplied list. Changed site, screening and
 * enrollment values are copied onto a ProjectSubject and then cleared from the changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataEntry;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Services.Utils
{
    public static class DataEntryServiceUtils
    {
        /// <summary>
        /// Appends the subject and project-subject system variables, then the interval ones only
        /// when requested, to the caller's list in place. Nothing is checked for duplicates, so
        /// calling it twice on one list adds each variable twice.
        /// </summary>
        public static void AddSystemVariables(List<DataEntryVariableDefinition> variables, bool includeIntervalDefinitions)
        {
            var subjectDefinition = VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Subject);
            variables.AddRange(subjectDefinition.Variables);

            DataEntryVariableGroupDefinition projectSubjectDefinition =
                VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.ProjectSubject);
            variables.AddRange(projectSubjectDefinition.Variables);

            if (includeIntervalDefinitions)
            {
                DataEntryVariableGroupDefinition intervalDefinition =
                    VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Interval);
                variables.AddRange(intervalDefinition.Variables);
            }
        }

        public static void ComposeVariableDefinitions(this List<DataEntryVariableDefinition> variables, List<DataEntryVariableMissingValueDefinition> missingValues, List<DataEntryVariablePickListDefinition> pickLists)
        {
            // ToDictionary throws if two variables share a VariableIdentity. Because of that, a
            // duplicate fails here, before any missing value or pick list is attached.
            var variableDictionary = variables.ToDictionary(v => v.VariableIdentity);

            AddMissingValuesToVariables(missingValues, variableDictionary);
            AddPickListsToVariables(pickLists, variableDictionary);
        }

        /// <summary>
        /// The dictionary starts empty and is filled by AddVariablesToVariableGroups, so that call
        /// must run before the missing-value and pick-list steps, which look variables up in it.
        /// </summary>
        public static void ComposeVariableGroupDefinitions(this List<DataEntryVariableGroupDefinition> variableGroups, List<DataEntryVariableDefinition> variables, List<DataEntryVariableMissingValueDefinition> missingValues, List<DataEntryVariablePickListDefinition> pickLists)
        {
            var variableDictionary = new Dictionary<Identity, DataEntryVariableDefinition>();

            AddVariablesToVariableGroups(variableGroups, variables, variableDictionary);
            AddMissingValuesToVariables(missingValues, variableDictionary);
            AddPickListsToVariables(pickLists, variableDictionary);
        }

        /// <summary>
        /// Only values that pass the filter in the loop are considered, and anything else in the
        /// values list is skipped without error. Among those, system variables are recorded through
        /// the system-variable methods, and the others go into ChangedValues together with their
        /// group id.
        /// </summary>
        public static ChangedDataEntryData DetermineChanges(IList<DataEntryVariableValue> values,
                                                            IList<DataEntryVariableValue> queriedVariableValues,
                                                            bool createNewCustomEntityRevision,
                                                            bool hasPriorRevision,
                                                            IList<IntervalVariableSetting> variableSettings,
                                                            IDictionary<int, DataEntryVariableDefinition> variableDictionary,
                                                            IList<int> variableGroupIdsBeingEdited,
                                                            HashSet<int> expressionVariableIdsHash)
        {
            ChangedDataEntryData changes = new ChangedDataEntryData();

            // Capacity is preset to 1.4 times the stored count to limit rehashing, so 10 stored
            // values give an initial capacity of 14.
            Dictionary<int, DataEntryVariableValue> queriedVariableDictionary = new Dictionary<int, DataEntryVariableValue>((int)(queriedVariableValues.Count * 1.4));
            foreach (var variableValue in queriedVariableValues)
            {
                // If the stored values repeat a VariableId, the first one wins and later ones are
                // ignored instead of throwing.
                if (!queriedVariableDictionary.ContainsKey(variableValue.VariableId))
                {
                    queriedVariableDictionary.Add(variableValue.VariableId, variableValue);
                }
            }

            // SingleOrDefault over an int projection yields 0, not null, when no setting is
            // flagged, and it throws if more than one is. The result is null only when
            // variableSettings itself is null.
            int? openDateVariableId = variableSettings?.Where(s => s.CustomEntityOpenDate && s.VariableId.HasValue).Select(s => s.VariableId.Value).SingleOrDefault();
            int? closeDateVariableId = variableSettings?.Where(s => s.CustomEntityCloseDate && s.VariableId.HasValue).Select(s => s.VariableId.Value).SingleOrDefault();

            // A null values list is treated as empty, so the result is an empty
            // ChangedDataEntryData.
            foreach (var value in values ?? Enumerable.Empty<DataEntryVariableValue>())
            {
                DataEntryVariableDefinition variable;
                // A value is processed only if its definition exists and is active, and it is a
                // system variable, belongs to a group being edited, or is in the expression set. A
                // null expression set simply grants no exemption.
                if (variableDictionary.TryGetValue(value.VariableId, out variable)
                    && variable.IsActive
                    && (SystemVariableEnum.IsSystemVariable(value.VariableId)
                        || variableGroupIdsBeingEdited.Any(vg => vg == variable.VariableGroupId)
                        || (expressionVariableIdsHash != null && expressionVariableIdsHash.Contains(variable.VariableId))))
                {
                    // This runs before the modified check, so a last-update date is recorded even
                    // for system values that turn out to be unchanged.
                    changes.RecordSystemVariableLastUpdateDate(value);

                    DataEntryVariableValue queriedValue;
                    // queriedValue stays null when nothing is stored for this variable, and that
                    // null is what PrepareForSaving receives.
                    queriedVariableDictionary.TryGetValue(value.VariableId, out queriedValue);

                    value.PrepareForSaving(queriedValue, createNewCustomEntityRevision, hasPriorRevision, variable.TrackHistory);

                    // PrepareForSaving must run first because it sets ValueModified. Disabled or
                    // hidden values pass this check even when they are unmodified.
                    if (!value.DisabledOrHidden && !value.ValueModified)
                    {
                        continue;
                    }

                    // System variables are recorded apart and never reach ChangedValues or
                    // ChangedVariableGroupIds.
                    if (SystemVariableEnum.IsSystemVariable(value.VariableId))
                    {
                        changes.RecordSystemVariableChange(value, queriedValue);
                        continue;
                    }
                    // The open and close date ids may be null or 0 from the lookups above.
                    changes.RecordOpenOrCloseDateChange(openDateVariableId, closeDateVariableId, value, queriedValue);

                    changes.ChangedValues.Add(value);
                    changes.ChangedVariableGroupIds.Add(value.VariableGroupId);
                }
            }

            return changes;
        }

        /// <summary>
        /// Sets Value to null on every non-system value that has a value, unless its group's status
        /// says the subject entered the data or the variable is in expressionVariableIds. The
        /// values are mutated in place.
        /// </summary>
        public static void RedactNonSubjectEnteredValues(IEnumerable<DataEntryVariableGroupStatus> groupStatuses, IEnumerable<DataEntryVariableValue> variableValues, HashSet<int> expressionVariableIds)
        {
            // ToDictionary throws if two statuses share a VariableGroupId.
            var groupStatusDictionary = groupStatuses.ToDictionary(s => s.VariableGroupId);

            foreach (var value in variableValues)
            {
                if (SystemVariableEnum.IsSystemVariable(value.VariableId))
                {
                    continue;
                }

                if (value.Value == null)
                {
                    continue;
                }

                DataEntryVariableGroupStatus subjectEnteredStatus;
                // A value whose group has no status is treated as not subject-entered, so it is
                // cleared.
                groupStatusDictionary.TryGetValue(value.VariableGroupId, out subjectEnteredStatus);

                if (subjectEnteredStatus != null && subjectEnteredStatus.SubjectDataEntered)
                {
                    continue;
                }

                // A null expression set exempts nothing.
                if (expressionVariableIds?.Contains(value.VariableId) == true)
                {
                    continue;
                }
                
                value.Value = null;
            }
        }

        // Returns the list of variable groups that should be saved
        public static IList<DataEntryVariableGroupStatus> SynchVariableGroupStatusesAndGetChanges(bool isNew, IList<DataEntryVariableGroupStatus> variableGroupStatuses, IList<DataEntryVariableGroupStatus> queriedVariableGroupStatuses, HashSet<int> changedVariableGroupIds)
        {
            var changedStatuses = new List<DataEntryVariableGroupStatus>();

            foreach (var status in variableGroupStatuses)
            {
                bool variableGroupChangedByCymeVik = changedVariableGroupIds.Contains(status.VariableGroupId);

                // SingleOrDefault throws if the stored list holds two statuses for one group. The
                // scan is repeated for every incoming status.
                DataEntryVariableGroupStatus queriedStatus = queriedVariableGroupStatuses.SingleOrDefault(vg => vg.VariableGroupId == status.VariableGroupId);

                // Statuses with no stored counterpart are neither returned nor updated, and their
                // Modified flag is left as it was.
                if (queriedStatus == null)
                {
                    continue;
                }

                // Identifying fields always come from the stored status, overwriting whatever the
                // incoming status carried.
                status.Category = queriedStatus.Category;
                status.ProjectId = queriedStatus.ProjectId;
                status.SubjectId = queriedStatus.SubjectId;
                status.EncounterId = queriedStatus.EncounterId;
                // For a new record the stored date is taken. Otherwise the incoming date is kept.
                status.LastUpdateDate = isNew ? queriedStatus.LastUpdateDate : status.LastUpdateDate;
                // Modified is reset on every matched status, so only the ones returned below end
                // up true.
                status.Modified = false;

                // A status is returned when its group had a value change or its completion status
                // differs from the stored one. For example, a group with no changed values but a
                // status that went from incomplete to complete is still saved.
                if (!variableGroupChangedByCymeVik && queriedStatus.DataCompletionStatus == status.DataCompletionStatus)
                {
                    continue;
                }

                status.Modified = true;
                changedStatuses.Add(status);
            }

            return changedStatuses;
        }

        /// <summary>
        /// Unlike DetermineChanges, an unknown VariableId throws here instead of being skipped.
        /// Inactive variables are not validated.
        /// </summary>
        public static void ValidateVariableValues(IDictionary<int, DataEntryVariableDefinition> variableDictionary,
                                                  IList<DataEntryVariableValue> values,
                                                  IList<int> variableGroupIdsBeingEdited,
                                                  IList<CymeVikError> errors)
        {
            foreach (var value in values)
            {
                DataEntryVariableDefinition variable;
                if (!variableDictionary.TryGetValue(value.VariableId, out variable))
                {
                    throw new Exception(string.Format("Could not find variable definition for VariableId {0}", value.VariableId));
                }

                if (!variable.IsActive)
                {
                    continue;
                }

                CymeVikError error = value.Validate(variable);

                if (error == null)
                {
                    continue;
                }

                // This returns only when the value's group is being edited, and otherwise throws.
                // As a result, errors collects failures from edited groups only.
                ThrowUnhandledExceptionIfErrorInVariableGroupNotBeingEdited(error, value.VariableGroupId, variableGroupIdsBeingEdited);

                errors.Add(error);
            }
        }

        public static void ValidateCompleteness(IList<DataEntryVariableDefinition> variables, IList<DataEntryVariableValue> values, IList<int> variableGroupIdsBeingEdited, IList<int> notCollectedVariableGroupIds, bool allowIncomplete, IList<CymeVikError> errors)
        {
            // With allowIncomplete set, no required-field errors are added at all.
            if (allowIncomplete)
            {
                return;
            }

            // ToDictionary throws if values contain the same VariableId twice, whereas
            // DetermineChanges keeps the first.
            var valueDictionary = values.ToDictionary(v => v.VariableId);

            foreach (var variable in variables)
            {
                if (variable.External || !variable.IsActive)
                {
                    continue;
                }

                // Both required types are handled the same way here, so YesValueCanBeNull still
                // raises an error when the value is missing.
                if (variable.RequiredType != RequiredType.YesValueCanBeNull && variable.RequiredType != RequiredType.YesValueCanNotBeNull)
                {
                    continue;
                }

                // A group marked as not collected is exempt even when it is being edited.
                if (notCollectedVariableGroupIds.Any(vg => vg == variable.VariableGroupId))
                {
                    continue;
                }

                if (variableGroupIdsBeingEdited.All(vg => vg != variable.VariableGroupId))
                {
                    continue;
                }

                DataEntryVariableValue value;
                valueDictionary.TryGetValue(variable.VariableId, out value);
                bool valueIsNull = value == null;
                // valueIsEmptyString is true when a value object exists but its Value is null.
                bool valueIsEmptyString = !valueIsNull && (value.Value == null);

                // An error is raised when no value object exists, or when Value is null on a value
                // that is enabled and not hidden. A hidden or disabled null value passes.
                if (!valueIsNull && !(valueIsEmptyString && value.Enabled && !value.Hidden))
                {
                    continue;
                }

                // The error carries the variable's Code, not its id.
                CymeVikError error = ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError(variable.Code);

                errors.Add(error);
            }
        }

        private static void AddMissingValuesToVariables(IList<DataEntryVariableMissingValueDefinition> missingValues, IDictionary<Identity, DataEntryVariableDefinition> variableDictionary)
        {
            foreach (var missingValue in missingValues)
            {
                // The indexer throws KeyNotFoundException when a missing value names a
                // VariableIdentity that is not in the dictionary.
                variableDictionary[missingValue.VariableIdentity].MissingValues.Add(missingValue);
            }
        }

        private static void AddPickListsToVariables(IList<DataEntryVariablePickListDefinition> pickLists, IDictionary<Identity, DataEntryVariableDefinition> variableDictionary)
        {
            foreach (var pickList in pickLists)
            {
                // As with missing values, a pick list for an unknown VariableIdentity throws.
                variableDictionary[pickList.VariableIdentity].PickLists.Add(pickList);
            }
        }

        private static void AddVariablesToVariableGroups(IList<DataEntryVariableGroupDefinition> variableGroups, IList<DataEntryVariableDefinition> variables, IDictionary<Identity, DataEntryVariableDefinition> variableDictionary)
        {
            // The group found for the previous variable is reused, and a new lookup happens only
            // when the group identity changes. Input ordered by group therefore needs one lookup
            // per group.
            DataEntryVariableGroupDefinition variableGroup = null;

            foreach (var variable in variables)
            {
                // Every variable enters the dictionary before its group is looked up, so variables
                // of unknown groups still receive missing values and pick lists. A duplicate
                // identity throws.
                variableDictionary.Add(variable.VariableIdentity, variable);

                var variableGroupIdentity = variable.VariableGroupIdentity;

                if (variableGroup == null || variableGroup.VariableGroupIdentity != variableGroupIdentity)
                {
                    // SingleOrDefault throws if two groups share an identity.
                    variableGroup = variableGroups.SingleOrDefault(vg => vg.VariableGroupIdentity == variableGroupIdentity);

                    // Skipping leaves variableGroup null, so the next variable searches again even
                    // if it names the same unknown group.
                    if (variableGroup == null) { continue; }
                }

                variableGroup.Variables.Add(variable);
            }
        }

        public static void SetSystemVariablesOnProjectSubjectAndRemoveFromChanges(ProjectSubject projectSubject, ChangedDataEntryData changes)
        {
            // A field is copied only when both the change entry and its Value are non-null, so a
            // recorded change to null leaves the project subject untouched.
            if (changes.SiteId != null && changes.SiteId.Value != null)
            {
                projectSubject.SiteId = changes.SiteId.Value;
            }
            if (changes.ScreeningDate != null && changes.ScreeningDate.Value != null)
            {
                projectSubject.ScreeningDate = changes.ScreeningDate.Value;
            }
            if (changes.EnrollmentDate != null && changes.EnrollmentDate.Value != null)
            {
                projectSubject.EnrollmentDate = changes.EnrollmentDate.Value;
            }

            // All four entries are cleared whether or not anything was copied, and
            // ProjectSubjectLastUpdateDate is cleared without being copied.
            changes.SiteId = null;
            changes.EnrollmentDate = null;
            changes.ScreeningDate = null;
            changes.ProjectSubjectLastUpdateDate = null;
        }

        /// <summary>
        /// Returns when there is no error or the group is in the list, and throws in every other
        /// case, including for error definitions not listed below.
        /// </summary>
        internal static void ThrowUnhandledExceptionIfErrorInVariableGroupNotBeingEdited(CymeVikError error, int variableGroupId, IList<int> variableGroupIdsToValidate)
        {
            if (error == null || variableGroupIdsToValidate.Any(id => id == variableGroupId))
            {
                return;
            }

            // Definitions are matched by reference against the shared ErrorDefinition.Entity
            // instances, so an equal but separate definition object falls through to the generic
            // case.
            if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.InvalidDataType))
            {
                // "Exception in Variable Group not being edited. The value for Variable ({0}) is not valid for Variable Type ({1})".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                // Parameters are read as objects and formatted as given, so a missing parameter
                // shows up as whatever GetParameterValue returns.
                object type = error.GetParameterValue(ErrorParameterKey.Type);
                throw new Exception(string.Format("Exception in Variable Group not being edited. The value for Variable ({0}) is not valid for Variable Type ({1})", field, type));
            }
            else if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.RequiredDataMissing))
            {
                // "Exception in Variable Group not being edited. For Variable ({0}), {1}".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                object message = error.GetParameterValue(ErrorParameterKey.ErrorMessage);
                throw new Exception(string.Format("Exception in Variable Group not being edited. For Variable ({0}), {1}", field, message));
            }
            else if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.NoMatchingPicklistValue))
            {
                // "Exception in Variable Group not being edited. The value for Variable ({0}) is not a valid picklist option".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                throw new Exception(string.Format("Exception in Variable Group not being edited. The value for Variable ({0}) is not a valid picklist option", field));
            }
            else if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.ValueLessThanMin))
            {
                // "Exception in Variable Group not being edited. The value for Variable ({0}) is less than Min Value ({1})".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                object minvalue = error.GetParameterValue(ErrorParameterKey.MinValue);
                throw new Exception(string.Format("Exception in Variable Group not being edited. The value for Variable ({0}) is less than Min Value ({1})", field, minvalue));
            }
            else if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.ValueGreaterThanMax))
            {
                // "Exception in Variable Group not being edited. The value for Variable ({0}) is greater than Max Value allowed ({1})".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                object maxValue = error.GetParameterValue(ErrorParameterKey.MaxValue);
                throw new Exception(string.Format("Exception in Variable Group not being edited. The value for Variable ({0}) is greater than Max Value allowed ({1})", field, maxValue));
            }
            else if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Entity.MaxLengthExceeded))
            {
                // "Exception in Variable Group not being edited. Length of the value entered for Variable ({0}) is greater than Max Length allowed ({1})".
                object field = error.GetParameterValue(ErrorParameterKey.FieldName);
                object maxLength = error.GetParameterValue(ErrorParameterKey.MaxLength);
                throw new Exception(string.Format("Exception in Variable Group not being edited. Length of the value entered for Variable ({0}) is greater than Max Length allowed ({1})", field, maxLength));
            }

            // An unrecognised definition is logged at high priority before the generic exception
            // carrying its code and name is thrown.
            Loggers.HighPriority.Error("DataEntryVariableValue.ThrowUnhandledExceptionIfErrorInVariableGroupNotBeingEdited has unexpected error definition {0}", error.ErrorDefinition.Name);
            throw new Exception(string.Format("Exception in Variable Group not being edited. Error code: {0},  {1}", error.ErrorDefinition.ErrorCode, error.ErrorDefinition.Name));
        }
    }
}
