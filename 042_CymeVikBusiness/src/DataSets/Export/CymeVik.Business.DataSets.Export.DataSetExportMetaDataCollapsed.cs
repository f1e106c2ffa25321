/*
 * Builds export column definitions for a collapsed data-set export, where an interval variable
 * becomes one column per applicable interval. For each column record, the configured intervals are
 * narrowed, for interval-configuration entities, to those that use the column's variable group.
 * Collapsed definitions are then appended to Columns and a calculated variable is created if
 * needed. No output-variable-to-column mapping is kept, so per-variable lookups are unsupported.
 */
using CymeVik.Common.Core.Enums;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.DataSets.Export
{
    public class DataSetExportMetaDataCollapsed : DataSetExportMetaData
    {
        #region Constructors

        internal DataSetExportMetaDataCollapsed(int dataSetId, DataSetExportOptions options)
            : base(dataSetId, options)
        {
        }

        #endregion

        #region DataSetExportMetaData Members

        /// <summary>
        /// Intervals are gathered before the category is checked, so an unrecognised
        /// ApplyIntervalsMethod throws here even for a column that would end up as a single column.
        /// </summary>
        protected override void CreateColumnAndCalculatedVariable(
            ExportMetaDataInitializationData initializationData, 
            ExportMetaDataColumnDataRecord columnData)
        {
            // Gather list of intervals for which we'll export this output variable.
            List<ExportMetaDataIntervalRecord> intervals = 
                GetIntervalsForOutputVariable(columnData, initializationData);
            
            // Add a single column if there is no interval designation.
            if (columnData.Category != VariableGroupCategory.IntervalVariable || 
                intervals == null || 
                intervals.Count == 0)
            {
                ExportColumnDefinition newColDef =
                    ExportColumnDefinition.CreateCollapsedExportColumnDefinition(columnData, null, 0, ExportOptions.UseExportName);

                Columns.Add(newColDef);
            }
            else
            {
                // Add a column for each interval in which this output variable is to be exported.
                int colNumForInterval = 0;

                foreach (ExportMetaDataIntervalRecord interval in intervals)
                {
                    // The index counts up from 0 in list order, so three intervals give
                    // definitions numbered 0, 1 and 2, while the single-column branch passes 0.
                    ExportColumnDefinition newColDef = 
                        ExportColumnDefinition.CreateCollapsedExportColumnDefinition(columnData, interval, colNumForInterval, ExportOptions.UseExportName);

                    Columns.Add(newColDef);

                    colNumForInterval++;
                }
            }

            // Runs after the columns in both branches, once per column record, however many
            // interval columns were added.
            CreateCalculatedVariableIfNecessary(columnData, initializationData);
        }

        /// <summary>
        /// Leaving this empty means no column position is recorded per output variable, which is
        /// why the two lookups below throw.
        /// </summary>
        protected override void AddToOutputVariableToColumnMapping(int outputVariableId, int columnNumber)
        {
            // Do nothing for collapsed export.
        }

        public override ExportColumnDefinition GetColumnDefinitionByOutputVariableId(int outputVariableId)
        {
            throw new NotSupportedException();
        }

        public override int GetColumnNumber(int outputVariableId)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null for NoApplicableIntervals, which the caller turns into a single column; any
        /// value other than the two handled throws.
        /// </summary>
        private List<ExportMetaDataIntervalRecord> GetIntervalsForOutputVariable(
            ExportMetaDataColumnDataRecord columnData, ExportMetaDataInitializationData initializationData)
        {
            if (columnData.ApplyIntervalsMethod == ApplyIntervalsMethod.NoApplicableIntervals)
            {
                return null;
            }
            else if(columnData.ApplyIntervalsMethod == ApplyIntervalsMethod.ApplyAsConfiguredForEntity)
            {
                return FilterIntervalsBasedOnVariableUsage(columnData, initializationData, initializationData.IntervalsToExecuteFor);
            }

            throw new Exception("Unexpected ApplyIntervalsMethod: " + columnData.ApplyIntervalsMethod);
        }

        /// <summary>
        /// Returns the incoming list itself, unfiltered, unless the output type is
        /// IntervalPerSubjectVariableCollection or PairData, the entity is an interval
        /// configuration, the data set has no OutputIntervalGroupId and the column has a variable
        /// group. Example: intervals 4, 7 and 9 with group 12, where IntervalVariableGroups holds
        /// (4, 12) and (9, 12), yield 4 and 9 in their original order.
        /// </summary>
        private List<ExportMetaDataIntervalRecord> FilterIntervalsBasedOnVariableUsage(
            ExportMetaDataColumnDataRecord columnData,
            ExportMetaDataInitializationData initializationData,
            List<ExportMetaDataIntervalRecord> intervals)
        {
            // We're executing this output variable for its configured intervals. For interval variable output variables,
            // we also have to filter the list further based on whether each interval uses this variable group.

            if (columnData.OutputVariableType != OutputVariableType.IntervalPerSubjectVariableCollection &&
                columnData.OutputVariableType != OutputVariableType.PairData)
            {
                return intervals;
            }

            if(columnData.EntityType != DataSetExportableEntityType.IntervalConfiguration)
            {
                return intervals;
            }

            if (this.DataSet.OutputIntervalGroupId != null)
            {
                // The dataset simply runs for a single interval, so we don't need to do this filtering.
                return intervals;
            }
            
            if (columnData.VariableGroupId == null)
            {   
                return intervals;
            }

            var variableGroupId = columnData.VariableGroupId.Value;
            var filteredIntervals = new List<ExportMetaDataIntervalRecord>(); 
            
            foreach (var interval in intervals)
            {
                // A fresh IntervalVariableGroupMetaData is built for each check, so a match
                // depends on how IntervalVariableGroups compares elements; a reference comparison
                // would never match.
                if (initializationData.IntervalVariableGroups.Contains(
                        new IntervalVariableGroupMetaData(interval.IntervalId, variableGroupId)))
                {
                    filteredIntervals.Add(interval);
                }
            }

            return filteredIntervals;
        }

        #endregion
    }
}
