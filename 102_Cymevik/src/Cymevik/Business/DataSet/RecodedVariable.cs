/*
 * Edits one recoded output variable held in a shared typed DataSet: its output row, its single
 * input row, its recoded values and its interval rows. One constructor wraps an existing output
 * row and loads that row's non-deleted recoded values into a dictionary keyed by id. The other
 * builds a new output row and its input row for a variable, with the output's expression tied to
 * the input's alias. Which intervals are included is kept in two places, the DataSetInterval rows
 * and IsIncluded flags on a project interval set that is loaded lazily, and AddInterval and
 * DeleteInterval update both. The variable and the interval set are each fetched once and cached.
 */
using System;
using System.Collections;
using System.Data;
using CymeVik.Business.Intervals;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using DataSetOutputVariableRow = CymeVik.Data.Xsd.DataSetDataSet.DataSetOutputVariableRow;
using DataSetInputVariableRow = CymeVik.Data.Xsd.DataSetDataSet.DataSetInputVariableRow;
using DataSetIntervalRow = CymeVik.Data.Xsd.DataSetDataSet.DataSetIntervalRow;
using RecodedVariableValueRow = CymeVik.Data.Xsd.DataSetDataSet.RecodedVariableValueRow;
using RecodedVariableValueElementRow = CymeVik.Data.Xsd.DataSetDataSet.RecodedVariableValueElementRow;

namespace CymeVik.Business.DataSet
{
    public sealed class RecodedVariable
    {
        /// <summary>
        /// Passed to each recoded value this object creates and written as LastUpdateUserId on new
        /// rows and on changed columns.
        /// </summary>
        private int _userId;

        /// <summary>
        /// The output row being edited; DataSetOutputVariableId, which every filter below is built
        /// from, is read from it, so it has to be set before any lookup runs.
        /// </summary>
        private DataSetOutputVariableRow _thisOutputRow = null;
        private DataSetObject _dataSetObject;

        /// <summary>
        /// Recoded value objects keyed by their int RecodedVariableValueId; reordering and lookups
        /// by id work on this dictionary rather than on the table rows.
        /// </summary>
        private System.Collections.IDictionary _recodedVariableValues = new System.Collections.Hashtable();

        /// <summary>
        /// Project interval list loaded on first use of AllIntervalsInProject and reused
        /// afterwards, so its IsIncluded flags persist between calls.
        /// </summary>
        private IntervalDataSet _intervals = null;
        /// <summary>
        /// Cached variable, filled either eagerly by the new-variable constructor or lazily by the
        /// Variable property.
        /// </summary>
        private Variable _variableObject = null;

        /// <summary>
        /// Wraps an existing output row and builds child objects for its recoded values that are
        /// not deleted.
        /// </summary>
        internal RecodedVariable(int userId, DataSetOutputVariableRow outputVariableRow, DataSetObject dataSetObject)
        {
            _userId = userId;
            _dataSetObject = dataSetObject;
            _thisOutputRow = outputVariableRow;
            // Runs after _thisOutputRow is set, because its filter uses that row's
            // DataSetOutputVariableId.
            PopulateChildObjectDictionary(userId, dataSetObject);
        }

        /// <summary>
        /// Adds a new output row and a matching input row to the DataSet for the given variable,
        /// then edits them.
        /// </summary>
        internal RecodedVariable(int userId, DataSetObject dataSetObject, int variableId, VariableGroupCategory variableGroupCategory)
        {
            _userId = userId;
            _dataSetObject = dataSetObject;
            // The variable must be loaded first: at this point there is no output row, so the
            // Variable getter would otherwise call .Value on a null DataSetOutputVariableId.
            PopulateVariableObject(variableId);

            DataSetOutputVariableRow newOutputRow = _dataSetObject.DataSetDataSet.DataSetOutputVariable.NewDataSetOutputVariableRow();
            // The key is read before the row is added, so whatever value
            // NewDataSetOutputVariableRow assigned also becomes its original id.
            newOutputRow.OriginalDataSetOutputVariableId = newOutputRow.DataSetOutputVariableId;
            newOutputRow.DataSetId = _dataSetObject.DataSetId.Value;
            newOutputRow.OutputVariableTypeId = 2;
            // Places the new variable after every existing one; for example, a maximum of 4 gives
            // 5.
            newOutputRow.DisplayOrder = (short)(_dataSetObject.MaxDisplayOrder() + 1);
            newOutputRow.IncludeMissingValues = false;
            // Only interval-group inputs keep IncludeInAllCellValues; every other category is
            // switched to Default on the next line.
            newOutputRow.ApplyIntervalsMethodId = (int)ApplyIntervalsMethod.IncludeInAllCellValues;
            if (variableGroupCategory != VariableGroupCategory.IntervalGroup)
                newOutputRow.ApplyIntervalsMethodId = (int)ApplyIntervalsMethod.Default;
            newOutputRow.ScriptLanguageId = (int)Variables.ScriptLanguage.VBScript;
            // Variable returns the object cached by PopulateVariableObject above, so no input rows
            // are needed yet.
            newOutputRow.DisplayName = Variable.VariableName;
            newOutputRow.Description = Variable.Description;
            newOutputRow.DataExportName = string.Empty;
            // Matches the alias given to the input row below.
            newOutputRow.Expression = "V1";
            newOutputRow.LastUpdateUserId = _userId;
            dataSetObject.DataSetDataSet.DataSetOutputVariable.AddDataSetOutputVariableRow(newOutputRow);

            // From here on, the properties of this object address the new row.
            _thisOutputRow = newOutputRow;

            var newInputRow = _dataSetObject.DataSetDataSet.DataSetInputVariable.NewDataSetInputVariableRow();
            // Links the input to the output row just added, using the same key value that was
            // copied into OriginalDataSetOutputVariableId.
            newInputRow.DataSetOutputVariableId = newOutputRow.DataSetOutputVariableId;
            newInputRow.VariableTypeId = Variable.VariableTypeId.Value;
            newInputRow.CategoryId = (int)variableGroupCategory;
            newInputRow.DataSetId = _dataSetObject.DataSetId.Value;
            // A negative id is stored as a system variable, and every other id as a regular
            // variable; only one of the two columns is set.
            if (variableId < 0)
                newInputRow.SystemVariableId = variableId;
            else
                newInputRow.VariableId = variableId;

            newInputRow.DataSetVariableAlias = "V1";
            newInputRow.IsInCalculation = true;
            newInputRow.LastUpdateUserId = _userId;
            dataSetObject.DataSetDataSet.DataSetInputVariable.AddDataSetInputVariableRow(newInputRow);
        }

        /// <summary>
        /// Creates a value row for this output variable and registers it under its new id.
        /// </summary>
        public RecodedVariableValue CreateNewRecodedVariableValue()
        {
            var newChild = new RecodedVariableValue(_userId, DataSetOutputVariableId.Value, _dataSetObject);
            // Hashtable.Add throws if the id is already present, so each new value needs a
            // distinct id.
            _recodedVariableValues.Add(newChild.RecodedVariableValueId.Value, newChild);
            return newChild;
        }

        /// <summary>
        /// Returns null when no entry has the id, because the Hashtable indexer yields null for a
        /// missing key.
        /// </summary>
        public RecodedVariableValue GetRecodedVariableValue(System.Data.SqlTypes.SqlInt32 codedVariableValueId)
        {
            return (RecodedVariableValue)_recodedVariableValues[codedVariableValueId.Value];
        }

        /// <summary>
        /// Linear scan over the values in Hashtable order; the SqlDecimal comparison is false when
        /// either side is Null, so a Null code never matches.
        /// </summary>
        public RecodedVariableValue GetRecodedVariableValueByValue(System.Data.SqlTypes.SqlDecimal codedVariableValue)
        {
            foreach (RecodedVariableValue recodedValue in _recodedVariableValues.Values)
            {
                if (recodedValue.CodedVariableValue == codedVariableValue)
                    return recodedValue;
            }
            return null;
        }

        /// <summary>
        /// Deletes the value through its own Delete, then drops it from the dictionary; an unknown
        /// id does nothing.
        /// </summary>
        public void DeleteRecodedVariableValue(System.Data.SqlTypes.SqlInt32 codedVariableValueId)
        {
            RecodedVariableValue recodedValue = (RecodedVariableValue)_recodedVariableValues[codedVariableValueId.Value];
            if (recodedValue != null)
            {
                recodedValue.Delete(false);
                _recodedVariableValues.Remove(codedVariableValueId.Value);
            }
        }

        /// <summary>
        /// Reports whether any existing element range overlaps [beginValue, endValue] using
        /// Begin&lt;=end AND End&gt;=begin. For example, with an existing 10–20, a query of 15–25
        /// matches (10&lt;=25, 20&gt;=15), but 21–30 does not (20&gt;=21 fails).
        /// </summary>
        public bool DoesRecodedValueExist(decimal beginValue, decimal endValue)
        {
            // Invariant culture keeps '.' as the decimal separator that the DataTable filter
            // parser expects.
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId
                + " AND BeginValue<=" + endValue.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + " AND EndValue>=" + beginValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

            RecodedVariableValueElementRow[] recodedValues = (RecodedVariableValueElementRow[])_dataSetObject.DataSetDataSet.RecodedVariableValueElement.Select(filter);
            if (recodedValues.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Swaps display order with the nearest lower one, so gaps are kept: with orders 1, 3 and
        /// 7, moving the 7 up gives it 3 and gives the other value 7. An unknown id, or the first
        /// value, does nothing.
        /// </summary>
        public void MoveRecodedVariableValueUp(System.Data.SqlTypes.SqlInt32 codedVariableValueId)
        {
            RecodedVariableValue recodedValue = GetRecodedVariableValue(codedVariableValueId);

            if (recodedValue == null)
                return;

            short displayOrder = recodedValue.DisplayOrder.Value;
            RecodedVariableValue prior = FindPriorRecodedVariableValue(displayOrder);
            if (prior == null) // first in list
                return;

            short priorDisplayOrder = prior.DisplayOrder.Value;
            // Both values are written, so the two orders are exchanged rather than duplicated.
            prior.DisplayOrder = (System.Data.SqlTypes.SqlInt16)displayOrder;
            recodedValue.DisplayOrder = (System.Data.SqlTypes.SqlInt16)priorDisplayOrder;
        }

        /// <summary>
        /// Mirror of the move up: swaps with the nearest higher display order and does nothing for
        /// the last value.
        /// </summary>
        public void MoveRecodedVariableValueDown(System.Data.SqlTypes.SqlInt32 codedVariableValueId)
        {
            RecodedVariableValue recodedValue = GetRecodedVariableValue(codedVariableValueId);

            if (recodedValue == null)
                return;

            short displayOrder = recodedValue.DisplayOrder.Value;
            RecodedVariableValue next = FindNextRecodedVariableValue(displayOrder);
            if (next == null) // last in list
                return;

            short nextDisplayOrder = next.DisplayOrder.Value;
            next.DisplayOrder = (System.Data.SqlTypes.SqlInt16)displayOrder;
            recodedValue.DisplayOrder = (System.Data.SqlTypes.SqlInt16)nextDisplayOrder;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers' changes affect this object.
        /// </summary>
        public System.Collections.IDictionary RecodedVariableValues
        {
            get { return _recodedVariableValues; }
        }

        /// <summary>
        /// Lists the variable's pick-list rows that no recoded element of this output variable uses
        /// yet.
        /// </summary>
        public System.Collections.IList AvailablePickListElements
        {
            get
            {
                DataSetDataSet.RecodedVariableValueElementRow[] recodedElementRows = GetRecodedElementRows();

                System.Collections.IDictionary currentPickListElements = new System.Collections.Hashtable();
                foreach (RecodedVariableValueElementRow row in recodedElementRows)
                {
                    // Hashtable.Add throws on a repeated key, so a pick-list element may appear in
                    // only one element row of this variable.
                    currentPickListElements.Add(row.VariablePickListElementId, null);
                }

                System.Collections.IList retVal = new System.Collections.ArrayList();
                CymeVik.Data.Xsd.VariablePickListElementDataSet.VariablePickListElementDataTable variablePickListElementTable =
                    Variable.VariablePickListElementDataSet.VariablePickListElement;
                foreach (CymeVik.Data.Xsd.VariablePickListElementDataSet.VariablePickListElementRow variableElementRow in
                    variablePickListElementTable)
                {
                    // Keys are the raw ids, so the membership test compares the same int ids from
                    // both tables.
                    if (!currentPickListElements.Contains(variableElementRow.VariablePickListElementId))
                        retVal.Add(variableElementRow);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads the table rows directly, sorted ascending by DisplayOrder, independent of the
        /// dictionary.
        /// </summary>
        public RecodedVariableValueRow[] SortedRecodedVariableValues
        {
            get
            {
                string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId;
                string sort = "DisplayOrder";
                RecodedVariableValueRow[] retVal = (RecodedVariableValueRow[])_dataSetObject.DataSetDataSet.RecodedVariableValue.Select(filter, sort);
                return retVal;
            }
        }

        /// <summary>
        /// If a row for the interval already exists and is not deleted, nothing changes; if it is
        /// deleted, it is restored; otherwise a new row is added. In each of the last two cases the
        /// interval is also flagged as included in the project list.
        /// </summary>
        public void AddInterval(int intervalId)
        {
            DataSetIntervalRow intervalRow = FindIntervalRow(intervalId);
            if (intervalRow != null)
            {
                if (intervalRow.RowState == DataRowState.Deleted)
                {
                    // RejectChanges undoes the pending delete and returns the row to its original
                    // values.
                    intervalRow.RejectChanges();
                    MarkIncludedOnIntervalList(intervalId, true);
                }
                return;
            }

            intervalRow = _dataSetObject.DataSetDataSet.DataSetInterval.NewDataSetIntervalRow();
            intervalRow.DataSetOutputVariableId = DataSetOutputVariableId.Value;
            intervalRow.LastUpdateUserId = _userId;
            // Data-entry data sets key intervals by IntervalId and all others by OutputIntervalId;
            // FindIntervalRow and the IsIncluded marking use the same choice.
            if (_dataSetObject.IsForDataEntryIntervals())
                intervalRow.IntervalId = intervalId;
            else
                intervalRow.OutputIntervalId = intervalId;
            _dataSetObject.DataSetDataSet.DataSetInterval.AddDataSetIntervalRow(intervalRow);
            MarkIncludedOnIntervalList(intervalId, true);
        }


        /// <summary>
        /// Marks the row deleted, which keeps it available for AddInterval to restore; a missing or
        /// already deleted row is ignored.
        /// </summary>
        public void DeleteInterval(int intervalId)
        {
            DataSetIntervalRow intervalRow = FindIntervalRow(intervalId);
            if (intervalRow == null || intervalRow.RowState == DataRowState.Deleted)
                return;

            intervalRow.Delete();
            MarkIncludedOnIntervalList(intervalId, false);
        }

        /// <summary>
        /// Returns null for any category other than IntervalGroup, so AddInterval, DeleteInterval
        /// and the marking helpers require an interval-group input.
        /// </summary>
        public IntervalDataSet AllIntervalsInProject
        {
            get
            {
                if (_intervals != null)
                    return _intervals;

                if (Category != VariableGroupCategory.IntervalGroup)
                    return null;

                int projectId = _dataSetObject.ProjectId.Value;
                // For an interval-group input, VariableId holds the interval group id.
                int intervalGroupId = GetInputRow().VariableId;
                System.Data.SqlTypes.SqlInt32 outputIntervalGroupId = _dataSetObject.OutputIntervalGroupId;

                // The cache is assigned before marking, because MarkIncludedOnEntireIntervalList
                // reads this property again; without the assignment, that call would reload the
                // list and recurse.
                _intervals = IntervalManager.SelectVariableIntervalOrOutputInterval(projectId, intervalGroupId, outputIntervalGroupId);
                MarkIncludedOnEntireIntervalList();
                return _intervals;
            }
        }

        /// <summary>
        /// Includes rows of every state that Select returns, so callers check RowState themselves.
        /// </summary>
        public DataSetIntervalRow[] GetIntervalRows()
        {
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId;
            DataSetIntervalRow[] retVal = (DataSetIntervalRow[])_dataSetObject.DataSetDataSet.DataSetInterval.Select(filter);
            return retVal;
        }

        /// <summary>
        /// Deletes all of this variable's interval rows unless the method is
        /// IncludeInAllCellValues, for which they are kept.
        /// </summary>
        internal void RemoveIntervalsIfNotNeeded()
        {            
            if (ApplyIntervalsMethod == ApplyIntervalsMethod.IncludeInAllCellValues)
                return;

            DataSetIntervalRow[] rows = GetIntervalRows();
            foreach(DataSetIntervalRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    row.Delete();
            }
        }

        /// <summary>
        /// Clears every IsIncluded flag, then sets it for each interval that still has a
        /// non-deleted row, so the flags mirror the DataSetInterval table.
        /// </summary>
        private void MarkIncludedOnEntireIntervalList()
        {
            foreach(IntervalDataSet.IntervalRow intervalRow in AllIntervalsInProject.Interval)
            {
                intervalRow.IsIncluded = false;
            }

            bool isForDataEntryVariable = _dataSetObject.IsForDataEntryIntervals();
            DataSetIntervalRow[] includedIntervalRows = GetIntervalRows();
            foreach(DataSetIntervalRow dataSetIntervalRow in includedIntervalRows)
            {
                if (dataSetIntervalRow.RowState != DataRowState.Deleted)
                {
                    int intervalId = isForDataEntryVariable ? dataSetIntervalRow.IntervalId : dataSetIntervalRow.OutputIntervalId;
                    MarkIncludedOnIntervalList(intervalId, true);
                }
            }
        }

        /// <summary>
        /// Assumes the id is in the project list, since the first matching row is taken without a
        /// length check.
        /// </summary>
        private void MarkIncludedOnIntervalList(int intervalId, bool isIncluded)
        {
            bool isForDataEntryVariable = _dataSetObject.IsForDataEntryIntervals();
            string filter = isForDataEntryVariable ? "IntervalId=" + intervalId : "OutputIntervalId=" + intervalId;
            
            DataRow[] intervalRows = AllIntervalsInProject.Interval.Select(filter);
            IntervalDataSet.IntervalRow intervalRow = (IntervalDataSet.IntervalRow)intervalRows[0];
            intervalRow.IsIncluded = isIncluded;
        }

        /// <summary>
        /// Returns the first row for this variable and interval, keyed the same way as AddInterval,
        /// or null when there is none.
        /// </summary>
        private DataSetIntervalRow FindIntervalRow(int intervalId)
        {
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId + " AND ";
            if (_dataSetObject.IsForDataEntryIntervals())
                filter += "IntervalId=" + intervalId;
            else
                filter += "OutputIntervalId=" + intervalId;

            DataSetIntervalRow[] rows = (DataSetIntervalRow[])_dataSetObject.DataSetDataSet.DataSetInterval.Select(filter);
            if (rows.Length == 0)
                return null;
            return rows[0];
        }

        /// <summary>
        /// Finds the value with the greatest display order below the given one. Because the search
        /// starts at -1 and the comparison is strict, negative orders are never returned; for
        /// orders 1, 3 and 7 with input 7, the result is the 3.
        /// </summary>
        private RecodedVariableValue FindPriorRecodedVariableValue(short displayOrder)
        {
            RecodedVariableValue retVal = null;
            short priorDisplayOrder = -1;

            foreach (RecodedVariableValue recodedVale in _recodedVariableValues.Values)
            {
                short visitDisplayOrder = recodedVale.DisplayOrder.Value;

                if (visitDisplayOrder >= displayOrder) 
                    continue;  // on or after

                if (visitDisplayOrder > priorDisplayOrder)  
                {
                    priorDisplayOrder = visitDisplayOrder;
                    retVal = recodedVale;
                }
            }
            return retVal;
        }

        private RecodedVariableValue FindNextRecodedVariableValue(short displayOrder)
        {
            RecodedVariableValue retVal = null;
            // Starts at short.MaxValue with a strict comparison, so a value at 32767 is never
            // returned as the next one.
            short nextDisplayOrder = 32767;

            foreach (RecodedVariableValue recodedVale in _recodedVariableValues.Values)
            {
                short visitDisplayOrder = recodedVale.DisplayOrder.Value;

                if (visitDisplayOrder <= displayOrder) 
                    continue;  // on or before

                if (visitDisplayOrder < nextDisplayOrder)  
                {
                    nextDisplayOrder = visitDisplayOrder;
                    retVal = recodedVale;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Only the first constructor calls this; a value row already marked deleted gets no object
        /// and stays out of the dictionary.
        /// </summary>
        private void PopulateChildObjectDictionary(int userId, DataSetObject dataSetObject)
        {
            string filter = "DataSetOutputVariableId=" + _thisOutputRow.DataSetOutputVariableId;
            RecodedVariableValueRow[] children = (RecodedVariableValueRow[])dataSetObject.DataSetDataSet.RecodedVariableValue.Select(filter);

            foreach (RecodedVariableValueRow row in children)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    int pk = row.RecodedVariableValueId;
                    RecodedVariableValue childValueObject = new RecodedVariableValue(userId, row, dataSetObject);
                    _recodedVariableValues.Add(pk, childValueObject);
                }
            }
        }

        /// <summary>
        /// Loads the variable once; a null result from the manager is raised as a concurrency
        /// error, because the variable has been removed.
        /// </summary>
        private void PopulateVariableObject(int variableId)
        {
            if (_variableObject == null)
            {
                _variableObject = CymeVik.Business.Variables.VariableManager.SelectCurrentWithChildData(_userId, variableId);
                if (_variableObject == null)
                    throw new CymeVikException(ExceptionErrorType.Concurrency, "This variable no longer exists");
            }
        }

        private DataSetDataSet.RecodedVariableValueElementRow[] GetRecodedElementRows()
        {
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId;
            DataSetDataSet.RecodedVariableValueElementRow[] elementRows =
                (DataSetDataSet.RecodedVariableValueElementRow[])_dataSetObject.DataSetDataSet.RecodedVariableValueElement.Select(filter);
            return elementRows;
        }

        /// <summary>
        /// Takes the first current input row; the constructor creates exactly one for each output
        /// variable.
        /// </summary>
        private DataSetInputVariableRow GetInputRow()
        {
            DataSetDataSet.DataSetInputVariableRow[] rows = _dataSetObject.GetCurrentInputVariableRows(DataSetOutputVariableId.Value);
            return rows[0];
        }

        /// <summary>
        /// Null when there is no output row; otherwise the type is read from the input row, not
        /// from the output row.
        /// </summary>
        public System.Data.SqlTypes.SqlInt32 VariableTypeId
        {
            get
            {
                if (_thisOutputRow != null)
                {
                    DataSetDataSet.DataSetInputVariableRow inputRow = GetInputRow();
                    return inputRow.VariableTypeId;
                }
                return System.Data.SqlTypes.SqlInt32.Null;
            }
        }

        /// <summary>
        /// Has no null guard, so it needs an output row and an input row to exist.
        /// </summary>
        public VariableGroupCategory Category
        {
            get
            {
                DataSetDataSet.DataSetInputVariableRow inputRow = GetInputRow();
                int category = inputRow.CategoryId;
                return (VariableGroupCategory)category;
            }
        }

        public System.Data.SqlTypes.SqlInt32 DataSetOutputVariableId
        {
            get
            {
                if (_thisOutputRow != null)
                    return _thisOutputRow.DataSetOutputVariableId;
                return System.Data.SqlTypes.SqlInt32.Null;
            }
        }

        public Variable Variable
        {
            get
            {
                if (_variableObject == null)
                {
                    DataSetDataSet.DataSetInputVariableRow[] inputVariableRows = _dataSetObject.GetCurrentInputVariableRows(DataSetOutputVariableId.Value);
                    // A system-variable input has SystemVariableId set instead of VariableId, as
                    // the constructor fills in exactly one of them.
                    int variableId = inputVariableRows[0].IsVariableIdNull() ? inputVariableRows[0].SystemVariableId : inputVariableRows[0].VariableId;
                    PopulateVariableObject(variableId);
                }
                return _variableObject;
            }
        }

        public System.Data.SqlTypes.SqlInt32 OutputVariableTypeId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.OutputVariableTypeIdColumn);
            }
            set
            {
                DataSetUtils.SetIntValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.OutputVariableTypeIdColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        public bool IncludeMissingValues
        {
            get
            {
                return DataSetUtils.GetBooleanValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.IncludeMissingValuesColumn);
            }
            set
            {
                DataSetUtils.SetBooleanValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.IncludeMissingValuesColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// A missing row or a null column reads as Default.
        /// </summary>
        public ApplyIntervalsMethod ApplyIntervalsMethod
        {
            get
            {
                if (_thisOutputRow != null
                    && !_thisOutputRow.IsApplyIntervalsMethodIdNull())
                    return (ApplyIntervalsMethod)_thisOutputRow.ApplyIntervalsMethodId;
                else
                    return ApplyIntervalsMethod.Default;
            }
            set
            {
                int newValue = (int)value;
                // The user stamp is written only when SetIntValue reports that the value changed.
                bool changed = DataSetUtils.SetIntValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.ApplyIntervalsMethodIdColumn, newValue);
                if (changed)
                    _thisOutputRow.LastUpdateUserId = _userId;                
            }
        }

        /// <summary>
        /// This output variable's position among the data set's outputs, not the order of its
        /// recoded values.
        /// </summary>
        public System.Data.SqlTypes.SqlInt16 DisplayOrder
        {
            get
            {
                return DataSetUtils.GetShortValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayOrderColumn);
            }
            set
            {
                DataSetUtils.SetShortValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayOrderColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }
        /// <summary>
        /// A null column falls back to the variable's name; a missing output row gives null.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_thisOutputRow != null)
                {
                    if (_thisOutputRow.IsDisplayNameNull())
                        return Variable.VariableName;
                    return _thisOutputRow.DisplayName;
                }
                return null;
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayNameColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }
        /// <summary>
        /// A null column falls back to the variable's export name; a missing output row gives null.
        /// </summary>
        public string DataExportName
        {
            get
            {
                if (_thisOutputRow != null)
                {
                    if (_thisOutputRow.IsDataExportNameNull())
                        return Variable.DataExportName;
                    return _thisOutputRow.DataExportName;
                }
                return null;
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.DataExportNameColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// A null column falls back to the variable's description; a missing output row gives null.
        /// </summary>
        public string Description
        {
            get
            {
                if (_thisOutputRow != null)
                {
                    if (_thisOutputRow.IsDescriptionNull())
                        return Variable.Description;
                    return _thisOutputRow.Description;
                }
                return null;
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.DescriptionColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Expression over the input aliases; the new-variable constructor starts it as "V1".
        /// </summary>
        public string Expression
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.ExpressionColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.ExpressionColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        public string UserDefinedFunctions
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.UserDefinedFunctionsColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, _dataSetObject.DataSetDataSet.DataSetOutputVariable.UserDefinedFunctionsColumn, value,
                    _dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }
    }
}
