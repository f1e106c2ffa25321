namespace CymeVik.Business.Services.Utils
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using CymeVik.Business.VariableGroups;
    using CymeVik.Business.PickLists;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Business.Intervals;
    using CymeVik.Business.Graphics;
    using CymeVik.Business.Expressions;

    public static class DataEntryServiceUtils
    {
        /// <summary>
        /// Only subject-level or non-fixed intervals are supported; any other interval throws, and
        /// the encounter status is left unchanged.
        /// </summary>
        public static void AdjustEnrollmentStatus(this DataEntryEncounter encounter, Interval interval)
        {
            if (interval.IntervalUsageType == IntervalUsageType.Subject || !interval.IsIntervalFixed)
            {
                // The Subject could be enrolled with this project / interval, but no encounter has been (or ever will be created for this subject.
                // Therefore set the Enrollment Status to null. The caller will deal with this by setting the enrollment record status to enrolled.

                encounter.EnrollmentStatus = EnrollmentStatus.None;
                return;
            }
            else
            {
                throw new Exception("Saving screening encounters not suppported");
            }
        }

        public static void ComposeVariableDefinitions(
            this List<DataEntryVariableDefinition> variables,
            List<DataEntryVariableMissingValueDefinition> missingValues,
            List<DataEntryVariablePickListDefinition> pickLists)
        {
            // ToDictionary throws if two variables share an identity; missing values or pick lists
            // naming an absent identity throw KeyNotFoundException.
            var variableDictionary = variables.ToDictionary(v => v.VariableIdentity);

            // Add Missing Values to the variables.
            AddMissingValuesToVariables(missingValues, variableDictionary);

            // Add Pick Lists to the variables.
            AddPickListsToVariables(pickLists, variableDictionary);
        }

        /// <summary>
        /// Moves the supplied variable groups, variables, missing values, pick lists, and expression aliases into the appropriate hierarchy.
        /// The expression aliases are added to the Variable Group for execution dependencies and also added to the Variables for numric calculation references.
        /// </summary>
        public static void ComposeVariableGroupDefinitions(
            this List<DataEntryVariableGroupDefinition> variableGroups,
            List<DataEntryVariableDefinition> variables,
            List<DataEntryVariableMissingValueDefinition> missingValues,
            List<DataEntryVariablePickListDefinition> pickLists,
            List<DataEntryScriptAlias> aliases)
        {
            // Filled by AddVariablesToVariableGroups, so it must run before the missing value,
            // pick list and alias steps that look variables up in it.
            var variableDictionary = new Dictionary<int, DataEntryVariableDefinition>();

            // Add Variables to each Variable Group.
            AddVariablesToVariableGroups(variableGroups, variables, variableDictionary);

            // Add Missing Values to the variables.
            AddMissingValuesToVariables(missingValues, variableDictionary);

            // Add Pick Lists to the variables.
            AddPickListsToVariables(pickLists, variableDictionary);

            // Add aliases to Variable Groups & Variables.
            //   Variable Group = Dependent
            //   Variable = NumericCalculation
            AddExpressionAliasesToVariablesGroupAndVariables(variableGroups, aliases, variableDictionary);
        }

        /// <summary>
        /// Spreads values into the status of each variable's group. Hidden variables are always
        /// given a value marked not collected; a visible variable with no value is skipped unless
        /// createNullVariableValues is set.
        /// </summary>
        public static void ComposeVariableGroupStatuses(
            this List<DataEntryVariableGroupStatus> variableGroupStatuses,
            List<DataEntryVariableValue> variableValues,
            HashSet<int> hiddenVariables,
            IEnumerable<DataEntryVariableDefinition> variables,
            bool createNullVariableValues)
        {
            // Throws if two values share a variable id.
            var variableValuesDictionary = variableValues.ToDictionary(v => v.VariableId);

            DataEntryVariableGroupStatus currentStatus = null;
            foreach (var variable in variables)
            {
                var collected = !hiddenVariables.Contains(variable.VariableId);
                DataEntryVariableValue value;
                if (!variableValuesDictionary.TryGetValue(variable.VariableId, out value))
                {
                    if (collected && !createNullVariableValues)
                    {
                        continue;
                    }

                    value = new DataEntryVariableValue(variable.VariableId, variable.VariableType);
                }

                value.Collected = collected;


                // If the variable group is not the same, find the current variable group status.
                if ((currentStatus == null) || (currentStatus.VariableGroupId != variable.VariableGroupId))
                {
                    // Caches the last group found, so variables sorted by group need one search
                    // per group. Single throws if a group has no status or more than one.
                    currentStatus = variableGroupStatuses.Single(vg => vg.VariableGroupId == variable.VariableGroupId);
                }

                currentStatus.VariableValues.Add(value);
            }
        }

        /// <summary>
        /// Merges the values from the posted status data model in the queiredStatus data model and calculates the new variable group statuses.
        /// </summary>
        public static void MergeWithPostedDataAndCalculateStatuses(
            this List<DataEntryVariableGroupStatus> queriedStatuses,
            IList<DataEntryVariableGroupStatus> postedStatuses,
            IEnumerable<DataEntryVariableDefinition> variables)
        {
            // Verify we don't have any new Variable group statuses in the posted data.

            var newVariableGroupIds = postedStatuses.Select(s => s.VariableGroupId).Except(queriedStatuses.Select(s => s.VariableGroupId));
            // A group id of 0 cannot be detected as new, because FirstOrDefault also yields 0 when
            // none exist.
            var newVariableGroupId = newVariableGroupIds.FirstOrDefault();
            if (newVariableGroupId != 0)
            {
                throw new Exception("Cannot post a new Variable Group Status record. Posted new Variable Group Id is " + newVariableGroupId);
            }


            var variableLookupByVariableGroupId = variables.ToLookup(v => v.VariableGroupId);

            foreach (var queriedStatus in queriedStatuses)
            {
                // Throws if two posted statuses share a group id. Groups not posted keep their
                // queried values and status.
                var postedStatus = postedStatuses.SingleOrDefault(vg => vg.VariableGroupId == queriedStatus.VariableGroupId);
                if (postedStatus == null)
                {
                    continue;
                }

                // For each of the non variable attribute values, set the value on the queried data so we know what was collected.
                queriedStatus.CopyUpdateableProperites(postedStatus);

                // A fresh map per group, so completion is judged only on that group's merged
                // values.
                var valuesMap = new Dictionary<int, DataEntryVariableValue>();
                MergeVariableValues(queriedStatus, postedStatus, variables, valuesMap);

                SetCompletionStatusAndModifiedFlag(queriedStatus, valuesMap, variableLookupByVariableGroupId);
            }
        }

        /// <summary>
        /// A group with no variables counts as complete. Modified is only ever raised here, never
        /// cleared.
        /// </summary>
        internal static void SetCompletionStatusAndModifiedFlag(DataEntryVariableGroupStatus queriedStatus, Dictionary<int, DataEntryVariableValue> valuesMap, ILookup<int, DataEntryVariableDefinition> variableLookupByVariableGroupId)
        {
            // Determine the Variable Group status. Start off with assumption that group is complete.
            var variables = variableLookupByVariableGroupId[queriedStatus.VariableGroupId];

            var complete = true;
            var modified = false;
            foreach (var variable in variables)
            {
                DataEntryVariableValue value;
                valuesMap.TryGetValue(variable.VariableId, out value);

                // Check to see if the variable value has been modified
                if ((value != null) && (value.Modified))
                {
                    modified = true;
                }

                // If the group is still complete but the variable is required and the value is not present (or is empty) then set the group to incomplete.
                if (complete && ((value == null) || (value.Collected && string.IsNullOrEmpty(value.Value))) && ((variable.RequiredType == RequiredType.Required) || (variable.RequiredType == RequiredType.RequiredWithSoftWarning)))
                {
                    complete = false;
                }
            }

            queriedStatus.DataCompletionStatus = complete ? DataCompletionStatus.Complete : DataCompletionStatus.Incomplete;

            if (modified)
            {
                queriedStatus.Modified = true;
            }
        }

        private static void AddExpressionAliasesToVariablesGroupAndVariables(
            List<DataEntryVariableGroupDefinition> variableGroups,
            List<DataEntryScriptAlias> aliases,
            Dictionary<int, DataEntryVariableDefinition> variableDictionary)
        {
            // An alias with a group id goes to that group only, even if it also has a variable id;
            // an alias with neither is ignored.
            foreach (var alias in aliases)
            {
                if (alias.VariableGroupId.HasValue)
                {
                    var variableGroup = variableGroups.Single(vg => vg.VariableGroupId == alias.VariableGroupId.Value);
                    variableGroup.Dependency.Aliases.Add(alias);
                }
                else if (alias.VariableId.HasValue)
                {
                    // The dictionary is keyed by identity while the alias holds a variable id, so
                    // the variable is found by its variable id.
                    var variable = variableDictionary.Values.Single(v => v.VariableId == alias.VariableId.Value);
                    variable.NumericCalculation.Aliases.Add(alias);
                }
            }
        }

        private static void AddMissingValuesToVariables(List<DataEntryVariableMissingValueDefinition> missingValues, Dictionary<int, DataEntryVariableDefinition> variableDictionary)
        {
            foreach (var missingValue in missingValues)
            {
                var variable = variableDictionary[missingValue.VariableIdentity];
                variable.MissingValues.Add(missingValue);
            }
        }

        private static void AddPickListsToVariables(List<DataEntryVariablePickListDefinition> pickLists, Dictionary<int, DataEntryVariableDefinition> variableDictionary)
        {
            foreach (var pickList in pickLists)
            {
                var variable = variableDictionary[pickList.VariableIdentity];
                variable.PickLists.Add(pickList);
            }
        }

        private static void AddVariablesToVariableGroups(
            List<DataEntryVariableGroupDefinition> variableGroups,
            List<DataEntryVariableDefinition> variables,
            Dictionary<int, DataEntryVariableDefinition> variableDictionary)
        {
            // IMPORTANT: The queried variable groups and corresponding variables are guaranteed (in the stored procedure) to have 
            // the same sort order. Therefore we can greatly improve performance by not searching the variable group collection
            // every explicit occurence.
            DataEntryVariableGroupDefinition currentVariableGroup = null;

            foreach (var variable in variables)
            {
                // Throws on a duplicate identity.
                variableDictionary.Add(variable.VariableIdentity, variable);

                var currentVariableGroupIdentity = variable.VariableGroupIdentity;
                if ((currentVariableGroup == null) || (currentVariableGroup.VariableGroupIdentity != currentVariableGroupIdentity))
                {
                    // Relies on variables coming sorted by group; out-of-order input still works
                    // but searches the group list more often.
                    currentVariableGroup = variableGroups.Single(vg => vg.VariableGroupIdentity == currentVariableGroupIdentity);
                }

                currentVariableGroup.Variables.Add(variable);
            }
        }

        internal static void CopyProperties(DataEntryVariableDefinition variable, DataEntryVariableValue queriedValue, DataEntryVariableValue postedValue)
        {
            queriedValue.Collected = postedValue.Collected;
            queriedValue.Document = postedValue.Document;
            queriedValue.SetValueAndPersistenceAction(postedValue);

            queriedValue.LastUpdateDate = postedValue.LastUpdateDate;
        }

        /// <summary>
        /// Copies select properties from the posted variable group statue to the queried status.
        /// </summary>
        private static void CopyUpdateableProperites(this DataEntryVariableGroupStatus queriedVariableGroupStatus, DataEntryVariableGroupStatus postedVariableGroupStatus)
        {
            queriedVariableGroupStatus.LastUpdateDate = postedVariableGroupStatus.LastUpdateDate;
            queriedVariableGroupStatus.Revision = postedVariableGroupStatus.Revision;
        }

        private static string GetPickListName(DataEntryVariableDefinition variableDefinition, string value)
        {
            // Throws on non-numeric text. Matching allows a difference under 0.0001 to absorb
            // floating rounding; two close elements make SingleOrDefault throw.
            var valueAsNumber = double.Parse(value);
            var pickList = variableDefinition.PickLists.SingleOrDefault(p => Math.Abs(p.VariablePickListElementValue - valueAsNumber) < 0.0001);
            if (pickList == null)
            {
                throw new Exception(string.Format("Could not find PickList Element with Value ({0}) for Variable ID ({1})", valueAsNumber, variableDefinition.VariableId));
            }

            return pickList.DisplayName;
        }

        /// <summary>
        /// Merges the queried variable values into the posted status, adds all posted values that do not exist in the queried status and returns the unified collection via the mergedValuesMap parameter.
        /// </summary>
        internal static void MergeVariableValues(
            DataEntryVariableGroupStatus queriedStatus,
            DataEntryVariableGroupStatus postedStatus,
            IEnumerable<DataEntryVariableDefinition> variables,
            IDictionary<int, DataEntryVariableValue> mergedValuesMap)
        {
            // Both maps throw on duplicate variable ids.
            var postedValues = postedStatus.VariableValues.ToDictionary(v => v.VariableId);
            var variablesDictionary = variables.ToDictionary(v => v.VariableId);
            foreach (var queriedValue in queriedStatus.VariableValues)
            {
                // Throws if the caller's map already holds the id, so it must start empty.
                mergedValuesMap.Add(queriedValue.VariableId, queriedValue);

                // All queried variables are (by definition) collected, so set the collected flag here to simplify the post logic..
                queriedValue.Collected = true;

                // If we did not post a matching value for the queried variable, just continue. The queried value takes precedence.
                DataEntryVariableValue postedValue;
                if (!postedValues.TryGetValue(queriedValue.VariableId, out postedValue))
                {
                    continue;
                }

                DataEntryVariableDefinition variable;
                if (variablesDictionary.TryGetValue(queriedValue.VariableId, out variable))
                {
                    CopyProperties(variable, queriedValue, postedValue);
                }
                else
                {
                    // A posted value for a queried variable without a definition is treated as an
                    // error rather than ignored.
                    throw new Exception("Could not find definition for Variable ID: " + queriedValue.VariableId);
                }
            }

            // Add the posted values to the queried status if they don't already exist.
            foreach (var postedValue in postedStatus.VariableValues)
            {
                // NOTE: when we compose the variable groups, any variable value containing a null or empty value will be removed (and possibly added to a new 'status' entity), so
                // we can test for empty here and skip if so. This is an easy way to delete a record, by just setting the value to empty (or null).
                if (string.IsNullOrEmpty(postedValue.Value))
                {
                    continue;
                }

                if (mergedValuesMap.ContainsKey(postedValue.VariableId))
                {
                    continue;
                }

                // New posted values are added to both the map and the queried status, so later
                // completion checks see them.
                mergedValuesMap.Add(postedValue.VariableId, postedValue);
                queriedStatus.VariableValues.Add(postedValue);
            }
        }
    }
}
