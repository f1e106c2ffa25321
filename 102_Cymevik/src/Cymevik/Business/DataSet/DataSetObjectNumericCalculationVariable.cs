/*
 * Wraps one numeric-calculation output variable stored in a typed DataSetDataSet and manages the
 * interval rows linked to it. One constructor wraps an output row that already exists and takes
 * its identity from the first input row. The other builds a new output row before the base
 * constructor runs, then adds a matching input row and, for the Interval category, a first
 * interval. The interval methods find DataSetInterval rows with a filter on
 * DataSetOutputVariableId. When IsForDataEntryIntervals is true the filter also matches
 * IntervalId, and otherwise it matches OutputIntervalId, so adding and finding always use the same
 * column.
 */
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core;
using CymeVik.Common;
using CymeVik.Business.DataSet;

namespace CymeVik.Business.DataSet
{
    /// <summary>
    /// Entity rows, variable type and the interval bookkeeping are fixed here, so callers only pass
    /// ids and names.
    /// </summary>
    public sealed class DataSetObjectNumericCalculationVariable : DataSetObjectVariable
    {
        /// <summary>
        /// inputVariableRows must have at least one element, because index 0 supplies the variable
        /// id, category, display name and export name. The entity type is always Outcome. A null
        /// export name is passed on as null, so the base class loads it lazily the first time
        /// DataExportName is read.
        /// </summary>
        public DataSetObjectNumericCalculationVariable(int userId, DataSetDataSet dataSet, DataSetDataSet.DataSetOutputVariableRow outputVariableRow,
                                                       DataSetDataSet.DataSetInputVariableRow[] inputVariableRows,
                                                       bool isForDataEntryIntervals)
            : base(userId, dataSet,
                   outputVariableRow,
                   inputVariableRows[0].VariableId,
                   EntityType.Outcome,
                   VariableType.NUMERIC_CALCULATION,
                   (VariableGroupCategory)inputVariableRows[0].CategoryId,
                   inputVariableRows[0].DisplayName,
                   inputVariableRows[0].IsDataExportNameNull() ? null : inputVariableRows[0].DataExportName,
                   isForDataEntryIntervals)
        {
        }

        /// <summary>
        /// The output row is created and added to the data set inside the base-constructor call,
        /// because the base class keeps that row and reads DataSetOutputVariableId from it. That id
        /// is then needed for the input row built in the body.
        /// </summary>
        public DataSetObjectNumericCalculationVariable(int userId, int dataSetId, int entityId, EntityType entityType,
                                                       short displayOrder, string displayName,
                                                       VariableGroupCategory category, SqlInt32 intervalId,
                                                       string intervalName,
                                                       DataSetDataSet dataSet, bool isForDataEntryIntervals)
            :
                base(userId, dataSet, AddOutputVariableRow(userId, dataSet, dataSetId, category, displayOrder), entityId,
                     entityType, VariableType.NUMERIC_CALCULATION, category, displayName, null, isForDataEntryIntervals)
        {
            //We need to create an input variable row to assign to the data set.
            new DataSetInputVariable(userId, -1, dataSet, DataSetOutputVariableId, dataSetId, category, entityId,
                                     entityType, VariableType.NUMERIC_CALCULATION, displayName,
                                     SqlInt32.Null, string.Empty, isForDataEntryIntervals, true);

            // The interval is added only for the Interval category. There intervalId must be
            // non-null, because reading Value on SqlInt32.Null throws SqlNullValueException.
            if (category == VariableGroupCategory.Interval)
            {
                AddInterval(intervalId.Value, intervalName);
            }
        }

        /// <summary>
        /// Static, because it runs as an argument to the base constructor, before any instance
        /// state exists.
        /// </summary>
        private static DataSetDataSet.DataSetOutputVariableRow AddOutputVariableRow(int userId, DataSetDataSet dataSet,
                                                                                    int dataSetId,
                                                                                    VariableGroupCategory category,
                                                                                    short displayOrder)
        {
            DataSetDataSet.DataSetOutputVariableRow outputVariableRow = dataSet.DataSetOutputVariable.NewDataSetOutputVariableRow();
            // Copies whatever DataSetOutputVariableId the new row holds at creation, so the
            // current id and the original id start out equal.
            outputVariableRow.OriginalDataSetOutputVariableId = outputVariableRow.DataSetOutputVariableId;
            outputVariableRow.DataSetId = dataSetId;
            outputVariableRow.OutputVariableTypeId = (int)OutputVariableType.NumericCalculation;
            outputVariableRow.DisplayOrder = displayOrder;
            outputVariableRow.ScriptLanguageId = (int)Enums.ScriptLanguage.JavaScript;
            outputVariableRow.IncludeMissingValues = false;
            // The category decides how intervals are applied: Interval gets ByIntervals, and every
            // other category gets DoNotApply.
            outputVariableRow.ApplyIntervalsMethodId = (category == VariableGroupCategory.Interval)
                                                           ? (int)ApplyIntervalsMethod.ByIntervals
                                                           : (int)ApplyIntervalsMethod.DoNotApply;
            outputVariableRow.LastUpdateUserId = userId;
            // The row is added to the table before it is returned, so it is part of the data set
            // when the base class and later Select calls look for it.
            dataSet.DataSetOutputVariable.AddDataSetOutputVariableRow(outputVariableRow);
            return outputVariableRow;
        }

        #region overrides
        /// <summary>
        /// Does nothing new when a row for this interval already exists, so a repeated call never
        /// creates a duplicate row. intervalName is not used here.
        /// </summary>
        public override void AddInterval(int intervalId, string intervalName)
        {
            DataSetDataSet.DataSetIntervalRow dataSetIntervalRow = FindIntervalRow(intervalId);
            if (dataSetIntervalRow != null)
            {
                // A row that is marked Deleted is returned by RejectChanges to its state before
                // the delete, so it is reused instead of being added again.
                if (dataSetIntervalRow.RowState == DataRowState.Deleted)
                {
                    dataSetIntervalRow.RejectChanges();
                }
                return;
            }
            dataSetIntervalRow = DataSet.DataSetInterval.NewDataSetIntervalRow();
            dataSetIntervalRow.DataSetOutputVariableId = DataSetOutputVariableId;
            dataSetIntervalRow.LastUpdateUserId = UserId;
            // The id goes into IntervalId or OutputIntervalId depending on the flag.
            // FindIntervalRow filters on the same column, so the two branches must stay in step.
            if (IsForDataEntryIntervals)
            {
                dataSetIntervalRow.IntervalId = intervalId;
            }
            else
            {
                dataSetIntervalRow.OutputIntervalId = intervalId;
            }
            DataSet.DataSetInterval.AddDataSetIntervalRow(dataSetIntervalRow);
        }

        /// <summary>
        /// A null id, a missing row or a row that is already deleted all make this a no-op.
        /// DataRow.Delete marks a stored row as Deleted, and it removes a row that was only added.
        /// </summary>
        public override void RemoveInterval(SqlInt32 intervalId)
        {
            if (intervalId.IsNull) return;
            DataSetDataSet.DataSetIntervalRow dataSetIntervalRow = FindIntervalRow(intervalId.Value);
            if (dataSetIntervalRow == null || dataSetIntervalRow.RowState == DataRowState.Deleted)
                return;
            dataSetIntervalRow.Delete();
        }

        /// <summary>
        /// True when FindIntervalRow returns any row for this id in the column that the flag
        /// selects.
        /// </summary>
        public override bool DoesIntervalExist(int intervalId)
        {
            DataSetDataSet.DataSetIntervalRow dataSetIntervalRow = FindIntervalRow(intervalId);
            if (dataSetIntervalRow == null) return false;
            return true;
        }

        /// <summary>
        /// Counts every interval row of this output variable, whichever id column the rows fill.
        /// </summary>
        public override int IntervalCount()
        {
            DataSetDataSet.DataSetIntervalRow[] dataSetIntervalRow = FindIntervalRows();
            return dataSetIntervalRow.Length;
        }
        #endregion

        #region private methods

        private DataSetDataSet.DataSetIntervalRow[] FindIntervalRows()
        {
            // Filters only on the owning output variable, for example "DataSetOutputVariableId=7".
            string filterExpression = "DataSetOutputVariableId=" + DataSetOutputVariableId;
            DataSetDataSet.DataSetIntervalRow[] dataSetIntervalRows =
                (DataSetDataSet.DataSetIntervalRow[])DataSet.DataSetInterval.Select(filterExpression);
            return dataSetIntervalRows;
        }

        private DataSetDataSet.DataSetIntervalRow FindIntervalRow(int intervalId)
        {
            // With output variable 7, interval 3 and data-entry intervals, the filter is
            // "DataSetOutputVariableId=7 AND IntervalId=3". Without data-entry intervals it ends
            // in "OutputIntervalId=3" instead.
            string filterExpression = "DataSetOutputVariableId=" + DataSetOutputVariableId + " AND ";
            if (IsForDataEntryIntervals)
            {
                filterExpression += "IntervalId=" + intervalId;
            }
            else
            {
                filterExpression += "OutputIntervalId=" + intervalId;
            }
            DataSetDataSet.DataSetIntervalRow[] dataSetIntervalRows =
                (DataSetDataSet.DataSetIntervalRow[])DataSet.DataSetInterval.Select(filterExpression);
            if (dataSetIntervalRows.Length == 0) return null;
            // When several rows match, only the first one is returned.
            return dataSetIntervalRows[0];
        }
        #endregion
    }
}
