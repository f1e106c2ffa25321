/*
 * Streams a cross-tab export one cell at a time, where each row pairs a subject with one interval
 * from the metadata's interval list. GetNextValue works out the column from a running call count.
 * At column zero it moves a cursor that steps through the intervals of one subject before moving
 * on to the next subject. HasAnotherRow tells the reader whether that cursor can still move. When
 * the dataset only includes encounters that occurred, both the cursor and HasAnotherRow skip
 * subject-interval pairs that have no recorded data, while the batch lookup methods read by
 * subject and interval without touching the cursor.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// Dataset for non-collapsed export.
    /// </summary>
    public sealed class NonCollapsedDataSetCrossTabData : DataSetCrossTabData
    {
        /// <summary>
        /// Position of the current row in MetaData.IntervalsToExecuteFor, where int.MaxValue means
        /// there is no current interval. Setting it also updates _currentIntervalId, to -1 when
        /// there is no interval or the list is empty, so the index and the id always change
        /// together.
        /// </summary>
        private int IntervalMetaDataIndex 
        {
            get
            {
                return _intervalMetaDataIndex;
            }
            set
            {
                if (value == int.MaxValue || MetaData.IntervalsToExecuteFor.Count == 0)
                {
                    _currentIntervalId = -1;
                }
                else
                {
                    var metaDataInterval = MetaData.IntervalsToExecuteFor[value];
                    _currentIntervalId = metaDataInterval.IntervalId;
                }
                _intervalMetaDataIndex = value;
            }
        }

        /// <summary>
        /// Starting at int.MaxValue makes the first row advance take the wrap branch in
        /// ResetCurrentSubjectAndInterval, which moves to the first subject at interval index 0.
        /// </summary>
        private int _intervalMetaDataIndex = int.MaxValue;
        private int _currentIntervalId = -1;

        /// <summary>
        /// Counts every value returned across all rows and is never reset, so the modulo in
        /// GetNextValue yields the column.
        /// </summary>
        private int _getNextValueCallCount;

        public NonCollapsedDataSetCrossTabData(int dataSetId, int projectId, IEnumerable<UserRoleAssignment> projectRoles, DataSetExportMetaData metaData)
            : base(dataSetId, projectId, projectRoles, metaData)
        {

        }

        public override DateTime? GetEncounterDateForSubject(int subjectId, int intervalId)
        {
            return GetEncounterOccurredDate(subjectId, intervalId);
        }

        public override IList<DateTime?> GetEncounterDatesForAllSubjects(IList<int> subjects, int intervalId)
        {
            // Holds one entry per input subject in the same order, nulls included, so results line
            // up index for index with subjects.
            IList<DateTime?> retVal = new List<DateTime?>(512);
            foreach (int subjectId in subjects)
            {
                DateTime? encounterDate = GetEncounterOccurredDate(subjectId, intervalId);
                retVal.Add(encounterDate);
            }

            return retVal;
        }

        public override bool HasAnotherRow()
        {
            if (MetaData.NumberOfColumns == 0)
            {
                return false;
            }

            // Any subject after the current one guarantees another row. On the last subject, the
            // answer depends on the intervals still ahead, and only those with data count when
            // OnlyIncludeEncountersThatOccurred is set.
            if (SubjectIdListIndex < SubjectIdList.Count - 1)
            {
                return true;
            }

            if (SubjectIdListIndex == SubjectIdList.Count - 1)
            {
                if (MetaData.DataSet.OnlyIncludeEncountersThatOccurred)
                {
                    if (DoesAnySubsequentIntervalHaveAnEncounter())
                    {
                        return true;
                    }
                }
                else if (IntervalMetaDataIndex < MetaData.IntervalsToExecuteFor.Count - 1)
                {
                    return true;
                }
            }

            return false;
        }

        public override string GetNextValue()
        {
            // With 3 columns, calls 0 through 5 map to columns 0, 1, 2, 0, 1, 2, so calls 0 and 3
            // start new rows.
            int columnNumber = _getNextValueCallCount % MetaData.NumberOfColumns;
            
            ExportColumnDefinition variable = MetaData.GetColumnDefinition(columnNumber);
            ColumnTypeEnum columnType = variable.ColumnType;

            // The cursor moves before the first column's value is read, so every column of a row
            // uses the same subject and interval.
            if (columnNumber == 0)
            {
                ResetCurrentSubjectAndInterval();
            }

            string lastValue = string.Empty;

            if (columnType == ColumnTypeEnum.NormalVariable)
            {
                // Missing values are kept when either the export-wide option or this column's own
                // flag asks for them.
                var useIncludeNullValues = (MetaData.ExportOptions.AlwaysIncludeMissingValues || variable.IncludeMissingValues);
                lastValue = GetAttributeValueForSubjectAndInterval(CurrentSubjectId, variable.EntityId.Value, variable.EntityType, variable.VariableType, _currentIntervalId, variable.VariableGroupCategory, useIncludeNullValues);
            }
            else if (columnType == ColumnTypeEnum.CalculatedVariable)
            {
                lastValue = MetaData.GetCalculatedVariable(variable.DataSetOutputVariableId).Evaluate(CurrentSubjectId, _currentIntervalId, CalculatedVariableDataProvider);
            }

            lastValue = this.TransformVariableValueToPickListName(variable, lastValue);

            _getNextValueCallCount++;
            return lastValue;
        }

        public override IList<string> GetSubjectValuesForVariableAndInterval(IList<int> subjects, ExportColumnDefinition columnDefinition, Int32 intervalId, bool includeNullValues)
        {
            IList<string> retVal = new List<string>(512);

            // The calculated variable is resolved once, outside the subject loop, instead of once
            // per subject.
            CalculatedVariable calculatedVariable = null;

            if (columnDefinition.ColumnType == ColumnTypeEnum.CalculatedVariable)
            {
                calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
            }

            foreach (int subjectId in subjects)
            {
                string subjectValue = GetSubjectValueForVariableAndInterval(subjectId, intervalId, columnDefinition, calculatedVariable);
                // Empty values are dropped unless includeNullValues is set, so the returned list
                // can be shorter than subjects and no longer line up with it by position.
                if (includeNullValues || !String.IsNullOrEmpty(subjectValue))
                {
                    retVal.Add(subjectValue);
                }
            }

            return retVal;
        }

        public override string GetSubjectValueForVariableAndInterval(Int32 subjectId, ExportColumnDefinition columnDefinition, Int32 intervalId)
        {
            CalculatedVariable calculatedVariable = null;

            if (columnDefinition.ColumnType == ColumnTypeEnum.CalculatedVariable)
            {
                calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
            }

            return GetSubjectValueForVariableAndInterval(subjectId, intervalId, columnDefinition, calculatedVariable);
        }

        /// <summary>
        /// Returns null for column types other than normal and calculated. For calculated columns,
        /// calculatedVariable must be non-null, which both public overloads ensure by resolving it
        /// first.
        /// </summary>
        private string GetSubjectValueForVariableAndInterval(Int32 subjectId, Int32 intervalId, ExportColumnDefinition columnDefinition, CalculatedVariable calculatedVariable)
        {
            ColumnTypeEnum columnType = columnDefinition.ColumnType;

            if (columnType == ColumnTypeEnum.NormalVariable)
            {
                bool useIncludeNullValues = (MetaData.ExportOptions.AlwaysIncludeMissingValues || columnDefinition.IncludeMissingValues);
                return GetAttributeValueForSubjectAndInterval(subjectId, columnDefinition.EntityId.Value, columnDefinition.EntityType, columnDefinition.VariableType, intervalId, columnDefinition.VariableGroupCategory, useIncludeNullValues);
            }

            if (columnType == ColumnTypeEnum.CalculatedVariable)
            {
                string calculationResult = calculatedVariable.Evaluate(subjectId, intervalId, CalculatedVariableDataProvider);
                return calculationResult;
            }

            //should be impossible to get here...
            return null;
        }

        private bool DoesAnySubsequentIntervalHaveAnEncounter()
        {
            var intervalsToExecute = MetaData.IntervalsToExecuteFor;

            // With no current interval or no intervals at all, there is nothing after the cursor
            // to scan.
            if (IntervalMetaDataIndex == int.MaxValue || intervalsToExecute.Count == 0)
            {
                return false;
            }

            // Scans only intervals after the current index, for the current subject, and stops at
            // the first one that has a data record.
            for (int i = IntervalMetaDataIndex + 1; i < intervalsToExecute.Count; i++)
            {
                ExportMetaDataIntervalRecord intervalRecord = intervalsToExecute[i];
                SubjectIntervalDataValue currentRecord = GetSubjectIntervalDataValue(CurrentSubjectId, intervalRecord.IntervalId);
                if (!currentRecord.IsNullObject)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Advances to the next row. Intervals run inside subjects, so with intervals A and B and
        /// subjects 1 and 2, rows come out as (1,A), (1,B), (2,A), (2,B).
        /// </summary>
        private void ResetCurrentSubjectAndInterval()
        {
            if (MetaData.DataSet.OnlyIncludeEncountersThatOccurred)
            {
                bool resettedOnce = false;
                // Keeps advancing until the current subject and interval have a data record. After
                // it has moved to a new subject once, reaching that subject's last interval with
                // no data sets the index to int.MaxValue and stops. A single call therefore moves
                // past at most one subject boundary.
                while (true)
                {
                    if (IntervalMetaDataIndex >= MetaData.IntervalsToExecuteFor.Count - 1)
                    {
                        resettedOnce = true;
                        IncrementSubjectDuringProcessing();
                        IntervalMetaDataIndex = 0;
                    }
                    else
                    {
                        IntervalMetaDataIndex++;
                    }

                    SubjectIntervalDataValue currentRecord = GetSubjectIntervalDataValue(CurrentSubjectId, _currentIntervalId);
                    if (!currentRecord.IsNullObject)
                    {
                        return;
                    }

                    // Before any subject change the loop always continues. After it, the loop
                    // continues only while later intervals of the new subject remain.
                    if (!resettedOnce || IntervalMetaDataIndex < MetaData.IntervalsToExecuteFor.Count - 1)
                    {
                        continue;
                    }

                    // Leaves no current interval, so _currentIntervalId becomes -1 for this row's
                    // values and DoesAnySubsequentIntervalHaveAnEncounter returns false.
                    IntervalMetaDataIndex = int.MaxValue;
                    break;
                }
            }
            else
            {
                // Without the occurred-only filter, every subject-interval pair becomes a row
                // whether or not it has data.
                if (IntervalMetaDataIndex >= MetaData.IntervalsToExecuteFor.Count - 1)
                {
                    IncrementSubjectDuringProcessing();
                    IntervalMetaDataIndex = 0;
                }
                else
                {
                    IntervalMetaDataIndex++;
                }
            }
        }
    }
}
