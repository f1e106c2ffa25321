/*
 * Serves export data with one row per subject and interval pair, and also looks up single values
 * and value lists for given subjects. HasAnotherRow and GetNextValue together form a cursor. A
 * running call count picks the column, and each time the count returns to column zero the interval
 * index either advances or wraps to zero while the base class moves to the next subject. Values
 * come from entity attributes or from evaluating calculated variables, and cursor values are then
 * mapped to pick-list names. The lookup methods start from an output variable ID and do not touch
 * the cursor state.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class NonCollapsedDataSetCrossTabData  : DataSetCrossTabData
    {
        /// <summary>
        /// Total number of GetNextValue calls; taken modulo the column count, it gives the column
        /// of the next value.
        /// </summary>
        private int _getNextValueCallCount;
        /// <summary>
        /// Starts at int.MaxValue so that the first call, at column zero, is treated as the end of
        /// the intervals and moves to the first subject with index 0.
        /// </summary>
        private int _intervalMetaDataIndex = int.MaxValue;
        /// <summary>
        /// -1 stands for no interval and is used when the export has no intervals.
        /// </summary>
        private int _currentIntervalId = -1;

        public NonCollapsedDataSetCrossTabData(int dataSetId, ProjectsNS.ProjectValue projectRoles, DataSetExportMetaData metaData)
            : base(dataSetId,  projectRoles, metaData)
            {
                /*Empty*/
            }

    
        public override DateTime? GetEncounterDateForSubject(int subjectId, int intervalId)
        {
            return GetEncounterOccurredDate(subjectId, intervalId);
        }
        
        public override IList<Nullable<DateTime>>  GetEncounterDatesForAllSubjects(IList<int> subjects, int intervalId)
        {
            // Holds one entry per subject in input order, with null dates included; 512 is only
            // the initial capacity.
            IList<Nullable<DateTime>> values = new List<Nullable<DateTime>>(512);
            foreach (int subject in subjects)
            {
                Nullable<DateTime> value = GetEncounterOccurredDate(subject, intervalId);
                values.Add(value);
            }

            return values;
        }
    
        public override bool HasAnotherRow()
        {
            // With no columns, GetNextValue has no column to pick, so no rows are reported.
            if (MetaData.NumberOfColumns == 0)
            {
                return false;
            }

            //If there is more subjects then return true
            if (SubjectIdListIndex < SubjectIdList.Count - 1)
            {
                return true;
            }

            //If there is more Intervals then return true
            if (_intervalMetaDataIndex < MetaData.IntervalsToExecuteFor.Count-1)
            {
                // Still true while the current subject has intervals left, even when it is the
                // last subject.
                return true;
            }

            //there is nothing left.
            return false;
        }
        
        public override string GetNextValue()
        {
            // Example with 4 columns and 3 intervals: calls 0 to 3 make the first subject's
            // interval 0 row, call 4 starts interval 1, call 8 starts interval 2, and call 12
            // wraps the index and starts the next subject.
            int columnId = _getNextValueCallCount % MetaData.NumberOfColumns;
            ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinition(columnId);
            ColumnTypeEnum columnType = columnDefinition.ColumnType;
            
            //This is the first column in the row to output
            //for the next subject. Raise the column, subject and possibly intervalIndex
            if (columnId == 0)
            {
                //Reset the _intervalMetaDataIndex  before incrementing the subject
                if (_intervalMetaDataIndex >= MetaData.IntervalsToExecuteFor.Count - 1)
                {
                    // With no intervals, Count - 1 is -1, so every row moves on to the next
                    // subject.
                    IncrementSubjectDuringProcessing();
                    _intervalMetaDataIndex = 0;
                }
                else
                {
                    _intervalMetaDataIndex++;
                }
                
            }
            // Runs on every call, not only at column zero, so the interval ID always matches the
            // current index.
            SetCurrentIntervalId();

            // Column types other than entity and calculated variables yield an empty string before
            // the pick-list mapping.
            string value = string.Empty;

            //An attribute was requested for this subject
            if (columnType == ColumnTypeEnum.ENTITY_VARIABLE)
            {
                value = GetAttributeValueForSubjectAndInterval(
                    CurrentSubjectId, 
                    columnDefinition.EntityId.Value,
                    columnDefinition.EntityType, 
                    columnDefinition.VariableType,
                    _currentIntervalId,
                    columnDefinition.VariableGroupCategory,
                    columnDefinition.IncludeMissingValues);
            }
                //A calculated field was requested for this subject
            else if (columnType == ColumnTypeEnum.CALCULATED_VARIABLE)
            {
                CalculatedVariable calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
                
                value = calculatedVariable.Evaluate(CurrentSubjectId, _currentIntervalId, CalculatedVariableDataProvider);
            }

            // This mapping happens only on the cursor path; the lookup methods below return
            // unmapped values.
            value = TransformVariableValueToPickListName(columnDefinition, value);

            // Incremented only after the value is computed, so an exception above leaves the
            // column position unchanged.
            _getNextValueCallCount++;

            return value;
        }

        public override IList<string> GetSubjectValuesForVariableAndInterval(IList<int> subjects, int outputVariableId, int intervalId, bool includeNullValues)
        {
            IList<string> values = new List<string>(512);

            //Figure out the column
            int columnId = MetaData.GetColumnNumber(outputVariableId);
            ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinition(columnId);

            // The calculated variable is looked up once and reused for every subject.
            CalculatedVariable calculatedVariable = null;
            if (columnDefinition.ColumnType == ColumnTypeEnum.CALCULATED_VARIABLE)
            {
                calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
            }

            foreach (int subject in subjects)
            {
                string value = GetSubjectValueForVariableAndInterval(subject, intervalId, columnDefinition, calculatedVariable);

                // NOTE: added a flag to control whether or not to filter out null/empty String values, reason being
                // existing behavior intentionally filters out 
                if (includeNullValues || !String.IsNullOrEmpty(value))
                {
                    // When includeNullValues is false, null and empty values are dropped, so the
                    // result can be shorter than subjects and its positions no longer line up with
                    // theirs.
                    values.Add(value);   
                }
            }

            return values;
        }

        public override IList<string> GetSubjectValuesForVariableAcrossIntervals(IList<int> subjects, int outputVariableId, bool includeNullValues)
        {
            IList<string> values = new List<string>(512);

            //Figure out the column
            int columnId = MetaData.GetColumnNumber(outputVariableId);
            ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinition(columnId);

            CalculatedVariable calculatedVariable = null;
            if (columnDefinition.ColumnType == ColumnTypeEnum.CALCULATED_VARIABLE)
            {
                calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
            }

            foreach (int subject in subjects)
            {
                // Periodic variables give one value per interval for each subject, ordered by
                // subject and then by interval; 2 subjects and 3 intervals give up to 6 values.
                if (columnDefinition.VariableGroupCategory == VariableGroupCategory.PERIODIC_VARIABLES)
                {
                    foreach (ExportMetaDataIntervalRecord interval in MetaData.IntervalsToExecuteFor)
                    {
                        string value = GetSubjectValueForVariableAndInterval(subject, interval.IntervalId, columnDefinition, calculatedVariable);

                        // NOTE: added a flag to control whether or not to filter out null/empty String values, reason being
                        // existing behavior intentionally filters out 
                        if (includeNullValues || !String.IsNullOrEmpty(value))
                        {
                            values.Add(value);
                        }
                    }
                }
                else
                {
                    //non-periodic variables only have one interval, so just make one call passing in
                    //a value that (currently) doesn't represent an actual interval
                    string value = GetSubjectValueForVariableAndInterval(subject, -1, columnDefinition, calculatedVariable);

                    // NOTE: added a flag to control whether or not to filter out null/empty String values, reason being
                    // existing behavior intentionally filters out 
                    if (includeNullValues || !String.IsNullOrEmpty(value))
                    {
                        values.Add(value);
                    }
                }
            }

            return values;
        }


        /// <summary>
        /// The arguments here are subject, output variable and interval, while the private overload
        /// takes subject, interval and column definition.
        /// </summary>
        public override string GetSubjectValueForVariableAndInterval(int subjectId, int outputVariableId, int intervalId)
        {
            //Figure out the column
            int columnId = MetaData.GetColumnNumber(outputVariableId);
            ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinition(columnId);

            CalculatedVariable calculatedVariable = null;
            ColumnTypeEnum columnType = columnDefinition.ColumnType;
            if (columnType == ColumnTypeEnum.CALCULATED_VARIABLE)
            {
                calculatedVariable = MetaData.GetCalculatedVariable(columnDefinition.DataSetOutputVariableId);
            }

            return GetSubjectValueForVariableAndInterval(subjectId, intervalId, columnDefinition, calculatedVariable);
        }

        private string GetSubjectValueForVariableAndInterval(int subjectId, int intervalId, ExportColumnDefinition columnDefinition, CalculatedVariable calculatedVariable)
        {
            ColumnTypeEnum columnType = columnDefinition.ColumnType;
            //An attribute was requested for this subject
            if (columnType == ColumnTypeEnum.ENTITY_VARIABLE)
            {
                return GetAttributeValueForSubjectAndInterval(
                    subjectId, 
                    columnDefinition.EntityId.Value, 
                    columnDefinition.EntityType, 
                    columnDefinition.VariableType, 
                    intervalId,
                    columnDefinition.VariableGroupCategory,
                    columnDefinition.IncludeMissingValues);
            }
            //A calculated field was requested for this subject
            if (columnType == ColumnTypeEnum.CALCULATED_VARIABLE)
            {
                return calculatedVariable.Evaluate(subjectId, intervalId, CalculatedVariableDataProvider);
            }
            // Other column types give null here, whereas the cursor path gives an empty string.
            return null;
        }
        
        private void SetCurrentIntervalId()
        {
            if (MetaData.IntervalsToExecuteFor.Count == 0)
            {
                // Using interval ID -1 also avoids indexing into an empty list.
                _currentIntervalId = -1;
                return;
            }
            ExportMetaDataIntervalRecord interval = MetaData.IntervalsToExecuteFor[_intervalMetaDataIndex];
            _currentIntervalId = interval.IntervalId;
        }
    }
}
