/*
 * Lays out export columns so that one output-variable record can become several columns, one per
 * interval it applies to. Interval-group records whose interval method is DataSetIntervals get a
 * column per interval, narrowed to intervals linked to the variable's group when the record is a
 * plain variable and the data set has no output interval group; anything else gets a single
 * column. Because an output variable may own several columns, no output-variable-to-column map is
 * kept and lookups by output variable id throw.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.DataSets.Export
{
    public class DataSetExportMetaDataCollapsed : DataSetExportMetaData
    {
        protected internal DataSetExportMetaDataCollapsed(int dataSetId, DataSetExportOptions options, ExportMetaDataInitializationData initializationData) : base(dataSetId, options, initializationData)
        {
        }

        /// <summary>
        /// An empty filtered list falls back to one column with no interval, the same as a
        /// non-interval record. For intervals A, B and C the record yields three columns with
        /// indexes 0, 1 and 2 before the base class sorts them.
        /// </summary>
        protected override void CreateColumnAndCalculatedVariable(ExportMetaDataInitializationData initializationData, ExportMetaDataColumnDataRecord columnData)
        {
            var intervalsForOutputVariable = GetIntervalsForOutputVariable(columnData, initializationData);
            if (columnData.Category != VariableGroupCategory.Interval || intervalsForOutputVariable == null || intervalsForOutputVariable.Count == 0)
            {
                var columnDefinition = ExportColumnDefinition.CreateCollapsedExportColumnDefinition(columnData, null, 0, ExportOptions.UseCodeForColumnName);
                Columns.Add(columnDefinition);
            }
            else
            {
                var count = 0;
                foreach (ExportMetaDataIntervalRecord interval in intervalsForOutputVariable)
                {
                    ExportColumnDefinition columnDefinition =
                        ExportColumnDefinition.CreateCollapsedExportColumnDefinition(columnData, interval, count, ExportOptions.UseCodeForColumnName);
                    Columns.Add(columnDefinition);
                    count++;
                }
            }
            // Called once per record, not per column, so a calculated output keeps a single
            // CalculatedVariable however many interval columns it spans.
            CreateCalculatedVariableIfNecessary(columnData, initializationData);
        }

        /// <summary>
        /// Does nothing, since here one output variable id may own several column numbers.
        /// </summary>
        protected override void AddToOutputVariableToColumnMapping(int outputVariableId, int columnNumber)
        {
        }

        // Only called from "main" assessment paths, which currently don't support collapsing.
        public override ExportColumnDefinition GetColumnDefinitionByOutputVariableId(int outputVariableId)
        {
            throw new NotSupportedException();
        }

        // Only called from "main" assessment paths, which currently don't support collapsing.
        public override int GetColumnNumber(int outputVariableId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null for DoNotApply; any method other than DoNotApply or DataSetIntervals throws.
        /// </summary>
        private List<ExportMetaDataIntervalRecord> GetIntervalsForOutputVariable(ExportMetaDataColumnDataRecord columnData, ExportMetaDataInitializationData initializationData)
        {
            if (columnData.ApplyIntervalsMethod == ApplyIntervalsMethod.DoNotApply)
            {
                return null;
            }

            if (columnData.ApplyIntervalsMethod == ApplyIntervalsMethod.DataSetIntervals)
            {
                return FilterIntervalsBasedOnVariableUsage(columnData, initializationData,
                    initializationData.IntervalsToExecuteFor);
            }

            throw new Exception("Unexpected ApplyIntervalsMethod: " + columnData.ApplyIntervalsMethod);
        }

        // There will not be any mapping created for intervals that do not have any data AND for interval variables, so we filter
        // those out here. Otherwise, an exception gets thrown.
        private List<ExportMetaDataIntervalRecord> FilterIntervalsBasedOnVariableUsage(ExportMetaDataColumnDataRecord columnData, ExportMetaDataInitializationData initializationData, List<ExportMetaDataIntervalRecord> intervals)
        {
            // Filtering applies only to Normal or NumericCalculationBased outputs of plain
            // variables, in a data set without an output interval group and with a known variable
            // group; every other case keeps all intervals.
            if (columnData.OutputVariableType != OutputVariableType.Normal
                && columnData.OutputVariableType != OutputVariableType.NumericCalculationBased)
            {
                return intervals;
            }

            if (columnData.EntityType != DataSetExportableEntityType.Variable)
            {
                return intervals;
            }

            if (DataSet.OutputIntervalGroupId != null)
            {
                return intervals;
            }

            if (!columnData.VariableGroupId.HasValue)
            {
                return intervals;
            }

            var variableGroupId = columnData.VariableGroupId.Value;
            var result = new List<ExportMetaDataIntervalRecord>();

            // With intervals 1, 2 and 3 and variable group 7, if the collection holds entries for
            // (1, 7) and (3, 7), only intervals 1 and 3 remain.
            foreach (ExportMetaDataIntervalRecord interval in intervals)
            {
                if (initializationData.IntervalVariableGroups.Contains(new IntervalVariableGroupMetaData(interval.IntervalId, variableGroupId)))
                {
                    result.Add(interval);
                }
            }
            return result;
        }
    }
}
