/*
 * Streams a raw export cross-tab one cell at a time: each GetNextValue call returns the next cell,
 * row by row, with the column taken from a call counter. It walks the subject list inherited from
 * the base class alongside SubjectEncounterList. A subject with matching encounters yields one row
 * per encounter, and a subject with none yields a single row with encounter-level cells empty. The
 * walk expects SubjectEncounterList to be grouped by subject, in the same order as the subject
 * list. Plain variable cells and calculated variables both resolve through
 * GetBasicAttributeValueForSubjectAndEncounter, which looks the value up in RawSubjectData or
 * reads a system variable.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class RawEncounterDataSetCrossTabData : DataSetCrossTabData
    {
        /// <summary>
        /// The value -1 stands for both "no encounter" and "no interval", and is passed to callers
        /// and compared in both roles.
        /// </summary>
        private const int NullEncounterId = -1;

        /// <summary>
        /// Counts every cell returned so far; its remainder by NumberOfColumns gives the column of
        /// the next cell.
        /// </summary>
        private int _getNextValueCallCount;
        private RawSubjectEncounterDataValue _currentSubjectEncounterDataValue;
        /// <summary>
        /// Starts at -1, so the first increment points at element 0.
        /// </summary>
        private int _subjectEncounterListIndex = -1;

        internal RawEncounterDataSetCrossTabData(int dataSetId, ProjectValue projectRoles, DataSetExportMetaData metaData)
            : base(dataSetId, projectRoles, metaData)
        {
            // Calculated variables call back into this class for their inputs, so their operands
            // follow the same encounter matching as plain columns.
            CalculatedVariableDataProvider = GetRawAttributeValueForCalculatedVariable;
        }

        public IList<RawSubjectEncounterDataValue> SubjectEncounterList { get; internal set; }
        public IDictionary<RawSubjectDataValue, RawSubjectDataValue> RawSubjectData { get; internal set; }

        /// <summary>
        /// Example: with 2 subjects and 3 subject/encounter entries, once the subject index reaches
        /// 1, rows continue until the encounter index reaches 2.
        /// </summary>
        public override bool HasAnotherRow()
        {
            // Returning false when there are no columns also keeps GetNextValue from taking a
            // remainder by zero.
            if(MetaData.NumberOfColumns == 0)
            {
                return false;
            }

            if(SubjectIdListIndex < (SubjectIdList.Count - 1))
            {
                return true;
            }

            return _subjectEncounterListIndex < (SubjectEncounterList.Count - 1);
        }

        public override string GetNextValue()
        {
            // Example: with 4 columns, the ninth call sees a count of 8, giving column 0, so the
            // counters move to the next row first.
            var currentColumnIndex = _getNextValueCallCount % MetaData.NumberOfColumns;
            if (currentColumnIndex == 0)
            {
                SetCountersWhenNewRowEncountered();
            }

            // Column types other than Variable and CalculatedVariable stay empty, though they
            // still pass through the pick-list transform.
            var value = String.Empty;
            var columnDefinition = MetaData.GetColumnDefinition(currentColumnIndex);
            var columnType = columnDefinition.ColumnType;
            if (columnType == ColumnTypeEnum.Variable)
            {
                value = GetVariableValue(columnDefinition);
            }
            else if (columnType == ColumnTypeEnum.CalculatedVariable)
            {
                var calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
                // The calculated variable is given -1 as its encounter; any encounter it needs is
                // resolved in GetRawAttributeValueForCalculatedVariable.
                value = calculatedVariable.Evaluate(CurrentSubjectId, NullEncounterId, CalculatedVariableDataProvider);
            }
            value = TransformVariableValueToPickListName(columnDefinition, value);

            _getNextValueCallCount++;

            return value;
        }

        /// <summary>
        /// A given interval is mapped to the current subject's encounter at that interval. Failing
        /// that, encounter-category variables use the row's current encounter, and everything else
        /// is read at the subject level with -1.
        /// </summary>
        private string GetRawAttributeValueForCalculatedVariable(int subjectId, int entityId, DataSetExportableEntityType entityType,
            VariableType variableType, int intervalId, VariableGroupCategory category, bool includeMissingValues)
        {
            var encounterId = NullEncounterId;
            if(intervalId != NullEncounterId)
            {
                encounterId = GetEncounterIdFromIntervalIdForCurrentSubject(intervalId);
            }
            else if (AreBothListsOnSameSubject() && category == VariableGroupCategory.SubjectEncounterVariablesAndCategories)
            {
                encounterId = _currentSubjectEncounterDataValue.EncounterId;
            }

            return GetBasicAttributeValueForSubjectAndEncounter(subjectId, entityId, entityType, variableType,
                                                                encounterId,
                                                                includeMissingValues);
        }

        private string GetVariableValue(ExportColumnDefinition columnDefinition)
        {
            var encounterId = NullEncounterId;
            // Only encounter-category columns take the current encounter, and only while the
            // encounter cursor is on this row's subject. Every other case reads the subject-level
            // value.
            if (AreBothListsOnSameSubject() && columnDefinition.VariableGroupCategory == VariableGroupCategory.SubjectEncounterVariablesAndCategories)
            {
                encounterId = _currentSubjectEncounterDataValue.EncounterId;
            }

            var value = GetBasicAttributeValueForSubjectAndEncounter(CurrentSubjectId, columnDefinition.EntityId.Value, 
                columnDefinition.EntityType, columnDefinition.VariableType, encounterId, columnDefinition.IncludeMissingValues);
            return value;
        }

        /// <summary>
        /// System variables skip the dictionary. All other values are found by a key built from
        /// subject, entity, entity type and encounter.
        /// </summary>
        private string GetBasicAttributeValueForSubjectAndEncounter(int subjectId, int entityId, DataSetExportableEntityType entityType,
            VariableType variableType, int encounterId, bool includeMissingValues)
        {
            if (entityType == DataSetExportableEntityType.System)
            {
                return GetSystemVariableValueForRawExport(subjectId, entityId);
            }

            RawSubjectDataValue data;
            // When the key is absent, data keeps its default and is still passed to
            // GetValueFromSubjectData.
            RawSubjectData.TryGetValue(new RawSubjectDataValue(subjectId, entityId, entityType, encounterId), out data);
            var value = GetValueFromSubjectData(data, variableType, entityType);
            if (!includeMissingValues)
            {
                // Values counted as missing are blanked unless the column asks to include missing
                // values.
                value = NullOutValueIfMissingValue(entityId, entityType, variableType, value);
            }

            return value;
        }

        private string GetSystemVariableValueForRawExport(int subjectId, int variableId)
        {
            var variable = Common.Core.Enums.SystemVariableEnum.GetByInt(variableId);
            // These are subject-level system variables, read with no encounter.
            if (variable == Common.Core.Enums.SystemVariableEnum.ReferenceId ||
                    variable == Common.Core.Enums.SystemVariableEnum.Site ||
                    variable == Common.Core.Enums.SystemVariableEnum.SiteName ||
                    variable == Common.Core.Enums.SystemVariableEnum.LastName ||
                    variable == Common.Core.Enums.SystemVariableEnum.FirstName ||
                    variable == Common.Core.Enums.SystemVariableEnum.MiddleInitial ||
                    variable == Common.Core.Enums.SystemVariableEnum.ProjectSpecificId ||
                    variable == Common.Core.Enums.SystemVariableEnum.EnrollmentDate ||
                    variable == Common.Core.Enums.SystemVariableEnum.ScreeningDate ||
                    variable == Common.Core.Enums.SystemVariableEnum.RandomizationId ||
                    variable == Common.Core.Enums.SystemVariableEnum.TreatmentCode ||
                    variable == Common.Core.Enums.SystemVariableEnum.TreatmentDisplayName ||
                    variable == Common.Core.Enums.SystemVariableEnum.TreatmentName)
            {
                return GetSystemVariableValue(subjectId, variableId, NullEncounterId);
            }

            if(variable == Common.Core.Enums.SystemVariableEnum.Interval ||
               variable == Common.Core.Enums.SystemVariableEnum.IntervalSequence ||
               variable == Common.Core.Enums.SystemVariableEnum.IntervalName)
            {
                // CurrentIntervalId is -1 when the encounter cursor is on another subject.
                return GetSystemVariableValue(subjectId, variableId, CurrentIntervalId);
            }

            if(variable == Common.Core.Enums.SystemVariableEnum.EncounterDate)
            {
                // Encounter Date needs a current encounter for this subject; otherwise it falls
                // through to an empty string.
                if (AreBothListsOnSameSubject())
                {
                    var encounterDate = _currentSubjectEncounterDataValue.EncounterDate;
                    return FormatDateTimeValue(encounterDate);
                }
            }

            return String.Empty;
        }

        private int CurrentIntervalId
        {
            get
            {
                // A subject with no current encounter gets -1 instead of an interval from a
                // neighbouring subject.
                if (!AreBothListsOnSameSubject())
                {
                    return NullEncounterId;
                }

                return _currentSubjectEncounterDataValue.IntervalId;
            }
        }

        private bool AreBothListsOnSameSubject()
        {
            // A SubjectId of 0 counts as "no current encounter", so 0 can never match.
            if(_currentSubjectEncounterDataValue.SubjectId != default(Int32) && CurrentSubjectId == _currentSubjectEncounterDataValue.SubjectId)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Example: subjects [7, 8] and encounters [7a, 7b]. Row 1 advances both cursors to 7 and
        /// 7a. Row 2 moves to 7b, which still matches subject 7. Row 3 finds no further encounter,
        /// so the cursor no longer matches and the subject moves to 8, giving a row with empty
        /// encounter cells.
        /// </summary>
        private void SetCountersWhenNewRowEncountered()
        {
            if(SubjectIdListIndex == -1)
            {
                IncrementSubjectDuringProcessing();
                IncrementSubjectEncounterDuringProcessing();
                return;
            }

            if(AreBothListsOnSameSubject())
            {
                IncrementSubjectEncounterDuringProcessing();
                // Advancing the encounter can move it onto the next subject or past the end, and
                // in that case the subject cursor follows.
                if(!AreBothListsOnSameSubject())
                {
                    IncrementSubjectDuringProcessing();
                }
            }
            else
            {
                IncrementSubjectDuringProcessing();
            }
        }

        /// <summary>
        /// Searches only the current subject's contiguous block of entries. It scans forward from
        /// the cursor, then backward, and returns -1 if the interval is not found.
        /// </summary>
        private int GetEncounterIdFromIntervalIdForCurrentSubject(int intervalId)
        {
            if (_currentSubjectEncounterDataValue.SubjectId == default(int) || 
                intervalId == NullEncounterId)
            {
                return NullEncounterId;
            }

            var subjectId = _currentSubjectEncounterDataValue.SubjectId;

            for (var i = _subjectEncounterListIndex; i < SubjectEncounterList.Count; i++)
            {
                var subjectEncounter = SubjectEncounterList[i];
                if (subjectId != subjectEncounter.SubjectId)
                {
                    break;
                }

                if (intervalId == subjectEncounter.IntervalId)
                {
                    return subjectEncounter.EncounterId;
                }
            }

            // Example: subject 7 occupies indices 3 to 5 and the cursor is at 4. The forward scan
            // checks 4 and 5, then the backward scan checks 4 again and then 3.
            for (var i = _subjectEncounterListIndex; i >= 0; i--)
            {
                var subjectEncounter = SubjectEncounterList[i];
                if (subjectId != subjectEncounter.SubjectId)
                {
                    break;
                }

                if (intervalId == subjectEncounter.IntervalId)
                {
                    return subjectEncounter.EncounterId;
                }
            }

            return NullEncounterId;
        }

        /// <summary>
        /// The index never moves past the last entry. Only the current value is replaced, so
        /// HasAnotherRow keeps comparing the last index.
        /// </summary>
        private void IncrementSubjectEncounterDuringProcessing()
        {
            if(SubjectEncounterList.Count > _subjectEncounterListIndex + 1)
            {
                _subjectEncounterListIndex++;
                _currentSubjectEncounterDataValue = SubjectEncounterList[_subjectEncounterListIndex];
            }
            else
            {
                // Null out when the last encounter was utilized and the next subject/encounter doesn't exist
                // Utilized to ensure correct values for the end of row, as subject/encounter exists for
                // beginning of the next one
                _currentSubjectEncounterDataValue = new RawSubjectEncounterDataValue();
            }
        }
    }
}
