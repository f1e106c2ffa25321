/*
 * Wraps one row of the DataSetOutputVariable table in the shared typed DataSet held by a
 * DataSetObject, and edits that row along with the child rows tied to it by
 * DataSetOutputVariableId: input variable alias rows, interval rows and recoded value rows. Alias
 * rows get the next free V-number alias and are matched by entity id, entity type, category and,
 * for the selected-interval category, by interval. Every interval read or write uses either
 * IntervalId or OutputIntervalId, chosen by IsForDataEntryIntervals. Recoded values exist both as
 * rows and as wrapper objects in a dictionary keyed by row id, and creating or deleting them
 * switches the variable type between NUMERIC and RECODED. Project intervals are loaded once on
 * first use, and AddInterval and DeleteInterval keep their IsIncluded flags in step with the
 * interval rows. ValidateExpression upper-cases aliases, rejects semicolons and unknown aliases,
 * and then passes the script to the expression evaluator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSet
{
    /// <summary>
    /// An output variable that is calculated.
    /// </summary>
    public sealed class CalculatedVariable : CymeVik.Business.ExportEntity.IExportEntitySet
    {
        #region Constants

        /// <summary>
        /// Label that VariableAliasDataView shows for a selected-interval alias with no interval
        /// id, meaning the alias covers all selected intervals rather than one.
        /// </summary>
        public const string ALL_SELECTED_INTERVAL = "All/Selected";
        /// <summary>
        /// Sentinel interval id that stands for a null interval. VariableAliasDataView writes it in
        /// place of a null interval column, and CreateNewVariable and FindVariableAliasRow turn it
        /// back into SqlInt32.Null before storing or matching, so a UI round trip lands on the same
        /// row.
        /// </summary>
        public const int ALL_SELECTED_INTERVAL_ID = int.MinValue;

        #endregion

        #region Instance Variables

        /// <summary>
        /// User id written to LastUpdateUserId on the rows this object creates, and passed to the
        /// DataSetUtils setters when properties change.
        /// </summary>
        private int _userId;
        /// <summary>
        /// The output variable row this object wraps. Every property reads and writes it directly,
        /// and its DataSetOutputVariableId is the value embedded in every child-row filter in this
        /// class.
        /// </summary>
        private DataSetDataSet.DataSetOutputVariableRow _thisOutputRow;
        /// <summary>
        /// Owner of the shared typed DataSet. All lookups and inserts go through its tables, so
        /// rows added or deleted here are visible to any other object working on the same data set.
        /// </summary>
        private DataSetObject _dataSetObject;
        /// <summary>
        /// Project intervals with IsIncluded flags. The field stays null until
        /// AllIntervalsInProject is first read, and the same object is reused after that.
        /// </summary>
        private IntervalDataSet _intervals;
        /// <summary>
        /// RecodedVariableValue wrappers keyed by their int RecodedVariableValueId. The second
        /// constructor fills it from existing rows, and the create and delete methods keep it in
        /// step with the rows.
        /// </summary>
        private System.Collections.IDictionary _recodedVariableValues = new Hashtable();

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new Calculated Variable within the given Data Set.
        /// </summary>
        internal CalculatedVariable(int userId, DataSetObject dataSetObject)
        {
            _userId = userId;
            _dataSetObject = dataSetObject;
            // Builds a NUMERIC, JScript variable with no interval method and missing values
            // excluded, then adds the row to the shared table. The recoded value dictionary starts
            // empty because a new variable has no child rows yet.
            DataSetDataSet.DataSetOutputVariableRow newRow = dataSetObject.DataSetDataSet.DataSetOutputVariable.NewDataSetOutputVariableRow();
            // The row's own DataSetOutputVariableId is copied into OriginalDataSetOutputVariableId
            // before the row is added to the table.
            newRow.OriginalDataSetOutputVariableId = newRow.DataSetOutputVariableId;
            newRow.DataSetId = _dataSetObject.DataSetId.Value;
            newRow.OutputVariableTypeId = (int)OutputVariableType.NUMERIC;
            // Places the new variable after all others. For example, a current maximum display
            // order of 4 gives this variable 5.
            newRow.DisplayOrder = (short)(_dataSetObject.MaxDisplayOrder() + 1);
            newRow.IncludeMissingValues = false;
            newRow.ApplyIntervalsMethodId = (int)ApplyIntervalsMethod.NONE;
            newRow.ScriptLanguageId = (int)ScriptLanguage.JSCRIPT;
            newRow.LastUpdateUserId = userId;
            dataSetObject.DataSetDataSet.DataSetOutputVariable.AddDataSetOutputVariableRow(newRow);
            _thisOutputRow = newRow;
        }

        /// <summary>
        /// Construct a CalculatedVariable given an existing row in the data set data structure.
        /// </summary>
        internal CalculatedVariable(int userId, DataSetDataSet.DataSetOutputVariableRow outputVariableRow, DataSetObject dataSetObject)
        {
            _userId = userId;
            _dataSetObject = dataSetObject;
            _thisOutputRow = outputVariableRow;
            // _thisOutputRow is assigned first because PopulateChildObjectDictionary filters on
            // its id. Existing recoded rows are wrapped now so that lookup, move and delete can
            // work from the dictionary, while intervals stay unloaded until AllIntervalsInProject
            // is read.
            PopulateChildObjectDictionary(userId, dataSetObject);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes the specified Variable Alias from the collection
        /// </summary>
        public void DeleteVariableAlias(int entityId, EntityType entityType, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            // Finds the alias with the same keys that CreateNewVariable uses for its duplicate
            // check, so a Remove call undoes the matching Add. When nothing matches, the call does
            // nothing.
            DataSetDataSet.DataSetInputVariableRow thisVariableAliasRow =
                FindVariableAliasRow(entityId, entityType, intervalId, category);
            if (thisVariableAliasRow != null)
                thisVariableAliasRow.Delete();
        }

        /// <summary>
        /// Returns true if this CalculatedVariable has at least one alias row
        /// that is NOT tied to an Inputvariableinterval
        /// </summary>
        /// <returns></returns>
        public bool HasAcrossAllIntervalsVariableAlias()
        {
            // Matches only selected-interval aliases whose IntervalId and OutputIntervalId are
            // both null. That is how CreateNewVariable stores an alias added with
            // ALL_SELECTED_INTERVAL_ID. Aliases in the VALUE category never match this filter.
            string filter = "DataSetOutputVariableId = " + DataSetOutputVariableId +
                " AND CategoryId = " + (int)VariableGroupCategory.SELECTED_INTERVAL_ONLY +
                " AND IntervalId IS NULL " +
                " AND OutputIntervalId IS NULL ";
            DataRow[] rows =
                _dataSetObject.DataSetDataSet.DataSetInputVariable.Select(filter);
            if (rows.Length == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Add the given interval to this calculated variable.
        /// </summary>
        public void AddInterval(int intervalId)
        {
            // If a row for this interval already exists, the interval is already attached, so no
            // second row is added.
            DataSetDataSet.DataSetIntervalRow existingIntervalRow = FindIntervalRow(intervalId);
            if (existingIntervalRow != null)
            {
                // A row marked deleted is restored with RejectChanges and flagged as included
                // again, rather than being replaced by a new row.
                if (existingIntervalRow.RowState == DataRowState.Deleted)
                {
                    existingIntervalRow.RejectChanges();
                    MarkIncludedOnIntervalList(intervalId, true);
                }
                return;
            }
            // The id goes into IntervalId for data-entry data sets and into OutputIntervalId
            // otherwise. FindIntervalRow searches the same column, so later lookups find this row.
            DataSetDataSet.DataSetIntervalRow newIntervalRow = _dataSetObject.DataSetDataSet.DataSetInterval.NewDataSetIntervalRow();
            newIntervalRow.DataSetOutputVariableId = DataSetOutputVariableId.Value;
            newIntervalRow.LastUpdateUserId = _userId;
            if ( _dataSetObject.IsForDataEntryIntervals() )
                newIntervalRow.IntervalId = intervalId;
            else
                newIntervalRow.OutputIntervalId = intervalId;
            _dataSetObject.DataSetDataSet.DataSetInterval.AddDataSetIntervalRow(newIntervalRow);
            // Keeps the project interval list's IsIncluded flag in step with the new row. This
            // call loads the project intervals first if they have not been loaded yet.
            MarkIncludedOnIntervalList(intervalId, true);
        }

        /// <summary>
        /// Delete the given interval from this calculated variable
        /// </summary>
        public void DeleteInterval(int intervalId)
        {
            // A missing or already deleted row is left alone. Calling this twice therefore has no
            // further effect, and the included flag is not touched.
            DataSetDataSet.DataSetIntervalRow existingIntervalRow = FindIntervalRow(intervalId);
            if (existingIntervalRow == null || existingIntervalRow.RowState == DataRowState.Deleted)
                return;
            else
                existingIntervalRow.Delete();
            // The included flag is cleared only after a row has actually been deleted.
            MarkIncludedOnIntervalList(intervalId, false);
        }

        /// <summary>
        /// Validate the given expression and make sure it only uses valid variables that belong to this data set.
        /// Returns null if the expression is valid, otherwise it returns
        /// a string explaining why it is not valid.
        /// </summary>
        public string ValidateExpression(string expression, string userDefinedFunctions)
        {
            // The alias map is keyed in upper case, so both the expression and the function text
            // are upper-cased first. For example, v3 in the text then matches the stored key V3.
            IDictionary variableAliasTypes = GetUpperCasedVariableAliasTypes();
            expression = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(expression);
            userDefinedFunctions = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(userDefinedFunctions);
            // Returns null when the text is valid; otherwise it returns the first error found by
            // the checks that follow.
            string errorMessage =
                ValidateExpressionAndAliases(ScriptLanguage, variableAliasTypes, expression, userDefinedFunctions);
            return errorMessage;
        }

        /// <summary>
        /// Removes all intervals from the calculated variable if it is not intention of the apply intervals method to
        /// use them in the calculation.
        /// </summary>
        internal void RemoveIntervalsIfNotNeeded()
        {
            // Interval rows are kept only for ALL_INTERVALS. Any other method, NONE included,
            // deletes every interval row of this variable that is not already deleted.
            if (ApplyIntervalsMethod == ApplyIntervalsMethod.ALL_INTERVALS)
                return;
            DataSetDataSet.DataSetIntervalRow[] intervalRows = GetIntervalRows();
            foreach (DataSetDataSet.DataSetIntervalRow intervalRow in intervalRows)
            {
                if (intervalRow.RowState != DataRowState.Deleted)
                    intervalRow.Delete();
            }
        }

        #endregion

        #region Class CalculatedVariable - Recoded Variable Values

        /// <summary>
        /// Creates a new RecodedVariableValue for this calculated variable and sets the variable type appropriately.
        /// </summary>
        public RecodedVariableValue CreateNewRecodedVariableValue()
        {
            // The new coded value is one above the highest existing coded value, or 0 when there
            // are none. Its display name starts out as that number's text.
            decimal nextValue = GetNextRecodedVariableValue();
            RecodedVariableValue value = new RecodedVariableValue(_userId, DataSetOutputVariableId.Value, _dataSetObject);
            value.CodedVariableValue = nextValue;
            value.DisplayName = nextValue.ToString();
            // Keyed by the new value's row id, which is the same key that GetRecodedVariableValue
            // and DeleteRecodedVariableValue look up.
            _recodedVariableValues.Add(value.RecodedVariableValueId.Value, value);
            // Having any recoded value makes this a RECODED variable. DeleteRecodedVariableValue
            // sets it back to NUMERIC when the last one is removed.
            OutputVariableTypeId = (int)OutputVariableType.RECODED;
            return value;
        }

        /// <summary>
        /// Get the RecodedVariableValue based upon the given codedVariableValueId.
        /// </summary>
        public RecodedVariableValue GetRecodedVariableValue(SqlInt32 codedVariableValueId)
        {
            // Reading .Value on a null SqlInt32 throws before the lookup. An unknown id gives null
            // from the Hashtable, and the move methods treat that null as "do nothing".
            return (RecodedVariableValue)_recodedVariableValues[codedVariableValueId.Value];
        }

        /// <summary>
        /// Returns true if a recoded variable value on this variable already exists with the given value.
        /// </summary>
        public bool DoesRecodedVariableValueExist(SqlDecimal codedVariableValue)
        {
            // Scans every wrapped value and returns true at the first equal CodedVariableValue, so
            // the cost grows with the number of recoded values.
            ICollection recodedValues = _recodedVariableValues.Values;
            foreach (RecodedVariableValue value in recodedValues)
            {
                if (value.CodedVariableValue == codedVariableValue)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the specified RecodedVariableValue.
        /// </summary>
        public void DeleteRecodedVariableValue(SqlInt32 codedVariableValueId)
        {
            // An unknown id finds nothing, and both the dictionary and the variable type stay
            // unchanged.
            RecodedVariableValue value = (RecodedVariableValue)_recodedVariableValues[codedVariableValueId.Value];
            if (value != null)
            {
                // Deletes the value's row first, then drops the wrapper from the dictionary so the
                // rows and the dictionary stay in step.
                value.Delete(false);
                _recodedVariableValues.Remove(codedVariableValueId.Value);
                // When the last recoded value is gone, the type returns to NUMERIC.
                if (_recodedVariableValues.Count == 0)
                    OutputVariableTypeId = (int)OutputVariableType.NUMERIC;
            }
        }

        /// <summary>
        /// Move the RecodedVariableValue which has the codedVariableValueId toward the top of the list.
        /// </summary>
        public void MoveRecodedVariableValueUp(SqlInt32 codedVariableValueId)
        {
            RecodedVariableValue theValue = GetRecodedVariableValue(codedVariableValueId);
            if (theValue == null)
                return;
            // Moving up swaps display orders with the nearest value that has a smaller one. For
            // orders 1, 3 and 7, moving the value at 7 gives it 3 and gives the former 3 the order
            // 7. If no value is smaller, nothing changes.
            short thisDisplayOrder = theValue.DisplayOrder.Value;
            RecodedVariableValue priorValue = FindPriorRecodedVariableValue(thisDisplayOrder);
            if (priorValue == null)
                return;
            short priorDisplayOrder = priorValue.DisplayOrder.Value;
            priorValue.DisplayOrder = thisDisplayOrder;
            theValue.DisplayOrder = priorDisplayOrder;
        }

        /// <summary>
        /// Move the RecodedVariableValue which has the codedVariableValueId toward the bottom of the list.
        /// </summary>
        public void MoveRecodedVariableValueDown(SqlInt32 codedVariableValueId)
        {
            RecodedVariableValue theValue = GetRecodedVariableValue(codedVariableValueId);
            if (theValue == null)
                return;
            // Mirror of moving up: swaps with the nearest larger display order. For orders 1, 3
            // and 7, moving the value at 1 gives it 3 and gives the former 3 the order 1, while
            // the value with the largest order stays where it is.
            short thisDisplayOrder = theValue.DisplayOrder.Value;
            RecodedVariableValue nextValue = FindNextRecodedVariableValue(thisDisplayOrder);
            if (nextValue == null)
                return;
            short nextDisplayOrder = nextValue.DisplayOrder.Value;
            nextValue.DisplayOrder = thisDisplayOrder;
            theValue.DisplayOrder = nextDisplayOrder;
        }

        /// <summary>
        /// Get all the Recoded Variable Values for this Calculated Variable.
        /// Sort them by display order.
        /// </summary>
        public DataSetDataSet.RecodedVariableValueRow[] SortedRecodedVariableValues
        {
            // Queries the shared table on every read instead of using the dictionary, so the
            // result reflects the rows as they are now, ordered by DisplayOrder ascending.
            get
            {
                // get the rows..
                string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId;
                string sort = "DisplayOrder";
                DataSetDataSet.RecodedVariableValueRow[] rows =
                    (DataSetDataSet.RecodedVariableValueRow[])
                    _dataSetObject.DataSetDataSet.RecodedVariableValue.Select(filter, sort);
                return rows;
            }
        }

        /// <summary>
        /// Get all the Recoded Variable Values for this calculated variable.
        /// </summary>
        public IDictionary RecodedVariableValues
        {
            // Returns the same dictionary object this class updates, not a copy.
            get { return _recodedVariableValues; }
        }

        #endregion

        #region Class CalculatedVariable - Variable Alias

        /// <summary>
        /// Creates a new Variable and return the variable alias name to the caller
        /// </summary>
        public string CreateNewVariable(int entityId, DataColumn idColumn, EntityType entityType,
            VariableType variableType, VariableGroupCategory category, string displayName, SqlInt32 intervalId, string intervalName)
        {
            // The sentinel is turned into a null interval first, so an alias for all selected
            // intervals is stored with both interval columns null.
            if (intervalId == ALL_SELECTED_INTERVAL_ID)
                intervalId = SqlInt32.Null;
            // Validate duplicates
            if (IsVariableDuplicate(entityId, entityType, intervalId, category))
                return String.Empty;

            // Create a Database row and add it to the collection..
            string variableAlias = CreateNewVariableAlias();
            // A duplicate has already returned an empty string at this point, before any alias
            // number is taken. Otherwise the first free V-number is used, for example V2 when V1
            // and V3 exist.
            DataSetDataSet.DataSetInputVariableRow newRow =
                _dataSetObject.DataSetDataSet.DataSetInputVariable.NewDataSetInputVariableRow();
            newRow.DataSetOutputVariableId = DataSetOutputVariableId.Value;
            newRow.DataSetId = _dataSetObject.DataSetId.Value;
            newRow.CategoryId = (int)category;
            // idColumn chooses which entity id column receives entityId. Each Add wrapper passes
            // the column that matches entityType, and later lookups read the id back from the
            // column for that type through GetEntityId.
            newRow[idColumn] = entityId;
            newRow.VariableTypeId = variableType.IntValue;
            newRow.DisplayName = displayName;
            newRow.DataSetVariableAlias = variableAlias;
            newRow.IsInCalculation = true; // so it is set to true on import
            // Only a real interval is written. The column again depends on
            // IsForDataEntryIntervals, and IntervalName is set only together with an interval id.
            if (intervalId.IsNull == false)
            {
                if (_dataSetObject.IsForDataEntryIntervals())
                    newRow.IntervalId = intervalId.Value;
                else
                    newRow.OutputIntervalId = intervalId.Value;
                newRow.IntervalName = intervalName;
            }
            // ProjectId is filled in only for medication entities, not for medication groups or
            // variables.
            if (entityType == EntityType.MEDICATION)
                newRow.ProjectId = _dataSetObject.ProjectId.Value;
            newRow.LastUpdateUserId = _userId;
            _dataSetObject.DataSetDataSet.DataSetInputVariable.AddDataSetInputVariableRow(newRow);
            return variableAlias;
        }

        /// <summary>
        /// Returns a dataview of all Variable Aliases for this calculated variable
        /// </summary>
        public DataView VariableAliasDataView
        {
            // Builds a new detached table on every read, so edits made through the returned view
            // never reach the shared data set.
            get
            {
                // Create a temporary table to hold the display values
                DataTable theTempTable = new DataTable("DisplayTable");
                theTempTable.Columns.Add(new DataColumn("EntityId", typeof(int)));
                theTempTable.Columns.Add(new DataColumn("EntityTypeId", typeof(int)));
                theTempTable.Columns.Add(new DataColumn("IntervalId", typeof(int)));
                theTempTable.Columns.Add(new DataColumn("IntervalName", typeof(string)));
                theTempTable.Columns.Add(new DataColumn("Type", typeof(string)));
                theTempTable.Columns.Add(new DataColumn("CategoryId", typeof(int)));
                theTempTable.Columns.Add(new DataColumn("DisplayName", typeof(string)));
                theTempTable.Columns.Add(new DataColumn("DisplayOrder", typeof(short)));
                theTempTable.Columns.Add(new DataColumn("DataSetVariableAlias", typeof(string)));
                theTempTable.Columns.Add(new DataColumn("SortByData", typeof(int)));
                theTempTable.Columns.Add(new DataColumn("IsExportable", typeof(bool)));

                // Populate the temp table
                foreach (DataSetDataSet.DataSetInputVariableRow theRow in _dataSetObject.DataSetDataSet.DataSetInputVariable)
                {
                    // Skips deleted rows and rows that belong to other output variables.
                    if (theRow.RowState == DataRowState.Deleted)
                        continue;
                    if (theRow.DataSetOutputVariableId != DataSetOutputVariableId.Value)
                        continue;
                    DataRow newRow = theTempTable.NewRow();
                    newRow["EntityId"] = DataSetObjectUtil.DetermineEntityId(theRow);
                    EntityType entityType = DataSetObjectUtil.DetermineEntityType(theRow);
                    newRow["EntityTypeId"] = (int)entityType;
                    VariableGroupCategory category = (VariableGroupCategory)theRow.CategoryId;
                    newRow["Type"] = DataSetObjectUtil.DetermineEntityTypeNameToUse(entityType, category);
                    if (_dataSetObject.IsForDataEntryIntervals())
                    {
                        // In the data-entry case, a null IntervalId becomes
                        // ALL_SELECTED_INTERVAL_ID. The name becomes ALL_SELECTED_INTERVAL only
                        // for selected-interval rows with no interval; otherwise it is the stored
                        // IntervalName, or an empty string when that is null.
                        newRow["IntervalId"] =
                            theRow.IsIntervalIdNull() ? ALL_SELECTED_INTERVAL_ID : theRow.IntervalId;
                        newRow["IntervalName"] =
                            theRow.IsIntervalIdNull() && theRow.CategoryId == (int)VariableGroupCategory.SELECTED_INTERVAL_ONLY
                            ?
                            ALL_SELECTED_INTERVAL
                            :
                            theRow.IsIntervalNameNull() ? string.Empty : theRow.IntervalName;
                    }
                    else
                    {
                        // for data export..
                        newRow["IntervalId"] =
                            theRow.IsOutputIntervalIdNull() ? ALL_SELECTED_INTERVAL_ID : theRow.OutputIntervalId;
                        // Same rule as the data-entry branch, but based on OutputIntervalId. The
                        // name still comes from the IntervalName column.
                        newRow["IntervalName"] =
                            theRow.IsOutputIntervalIdNull() && theRow.CategoryId == (int)VariableGroupCategory.SELECTED_INTERVAL_ONLY
                            ?
                            ALL_SELECTED_INTERVAL
                            :
                            theRow.IsIntervalNameNull() ? string.Empty : theRow.IntervalName;
                    }
                    newRow["CategoryId"] = theRow.CategoryId;
                    newRow["DisplayName"] = theRow.DisplayName;
                    newRow["DataSetVariableAlias"] = theRow.DataSetVariableAlias;
                    // Sorting uses an int derived from the alias rather than the alias text. In
                    // text order, V10 would come before V2.
                    newRow["SortByData"] = DataSetObjectUtil.GetNumericPortionOfVariableAlias(theRow.DataSetVariableAlias);
                    newRow["IsExportable"] = theRow.IsExportable;
                    theTempTable.Rows.Add(newRow);
                }
                DataView theDataView = new DataView(theTempTable);
                theDataView.Sort = "SortByData";
                return theDataView;
            }
        }

        /// <summary>
        /// Returns a dataview of all input variables for this calculated variable
        /// </summary>
        public DataView InputVariablesDataView
        {
            get
            {
                // Unlike VariableAliasDataView, this view sits directly on the shared
                // DataSetInputVariable table with CurrentRows. It follows later changes, edits
                // made through it change the real rows, and it sorts by alias text.
                string filter = "DataSetOutputVariableId = " + DataSetOutputVariableId;
                string sort = "DataSetVariableAlias";
                DataView theDataView = new DataView(_dataSetObject.DataSetDataSet.DataSetInputVariable, filter, sort,
                    DataViewRowState.CurrentRows);
                return theDataView;
            }
        }

        #endregion

        #region Class CalculatedVariable - IntervalData

        /// <summary>
        /// Get all of the intervals in the project with a flag indicating which ones are
        /// included in this calculated variable.
        /// </summary>
        public IntervalDataSet AllIntervalsInProject
        {
            get
            {
                // The project's intervals are loaded once and cached. Later reads return the same
                // object, with its IsIncluded flags as they were last set.
                if (_intervals != null)
                    return _intervals;

                int projectId = _dataSetObject.ProjectId.Value;
                SqlInt32 outputIntervalGroupId = _dataSetObject.OutputIntervalGroupId;

                // _intervals must be assigned before MarkIncludedOnEntireIntervalList runs. That
                // method reads AllIntervalsInProject, which would otherwise start loading again
                // and call itself without end.
                _intervals = Business.Intervals.IntervalManager.SelectVariableIntervalOrOutputInterval(projectId, SqlInt32.Null, outputIntervalGroupId);
                MarkIncludedOnEntireIntervalList();
                return _intervals;
            }
        }


        /// <summary>
        /// Get all intervals used by this calculated variable.
        /// </summary>
        public DataSetDataSet.DataSetIntervalRow[] GetIntervalRows()
        {
            // Filters the shared interval table by this variable's id, in no particular order.
            // Callers check RowState themselves before acting on a row.
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId;
            DataSetDataSet.DataSetIntervalRow[] dataSetIntervalRows =
              (DataSetDataSet.DataSetIntervalRow[]) 
                _dataSetObject.DataSetDataSet.DataSetInterval.Select(filter);
            return dataSetIntervalRows;
        }
        #endregion

        #region Class CalculatedVariable - Local Methods

        /// <summary>
        /// Mark the included flags properly on all intervals in the project.
        /// </summary>
        private void MarkIncludedOnEntireIntervalList()
        {
            // set all intervals in project as not included..
            foreach (IntervalDataSet.IntervalRow intervalRow in AllIntervalsInProject.Interval)
                intervalRow.IsIncluded = false;
            // set it properly based upon the ones that are included..
            bool isDataEntry = _dataSetObject.IsForDataEntryIntervals();
            // After every flag is cleared, only intervals that have a non-deleted row for this
            // variable are set back to included, using the id column that matches the kind of data
            // set.
            DataSetDataSet.DataSetIntervalRow[] intervalRows = GetIntervalRows();
            foreach (DataSetDataSet.DataSetIntervalRow calcIntervalRow in intervalRows)
            {
                if (calcIntervalRow.RowState == DataRowState.Deleted)
                    continue;
                int intervalId = isDataEntry ? calcIntervalRow.IntervalId : calcIntervalRow.OutputIntervalId;
                MarkIncludedOnIntervalList(intervalId, true);
            }
        }

        /// <summary>
        /// Mark the only the given interval as included.
        /// </summary>
        private void MarkIncludedOnIntervalList(int intervalId, bool isIncluded)
        {
            // Finds the project interval by IntervalId, even for export data sets whose rows hold
            // an OutputIntervalId, and sets the flag on the first match.
            string filter = "IntervalId=" + intervalId;
            DataRow[] rowList = AllIntervalsInProject.Interval.Select(filter);
            IntervalDataSet.IntervalRow intervalRow = (IntervalDataSet.IntervalRow)rowList[0];
            intervalRow.IsIncluded = isIncluded;
        }

        /// <summary>
        /// Return the row matching the given intervalId if one exists or return null if no such row exists.
        /// </summary>
        private DataSetDataSet.DataSetIntervalRow FindIntervalRow(int intervalId)
        {
            // create a filter (since datasetid and intervalid uniquely identify the dataset interval row)..
            string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId + " AND ";
            // Compares the id against IntervalId or OutputIntervalId, the same column AddInterval
            // writes, together with this variable's id. Only the first matching row is returned.
            if (_dataSetObject.IsForDataEntryIntervals())
                filter = filter + "IntervalId=" + intervalId;
            else
                filter = filter + "OutputIntervalId=" + intervalId;
            DataSetDataSet.DataSetIntervalRow[] rows =
                (DataSetDataSet.DataSetIntervalRow[]) _dataSetObject.DataSetDataSet.DataSetInterval.Select(filter);
            if (rows.Length == 0)
                return null;
            return rows[0];
        }


        /// <summary>
        /// Get all input variables of this calculated variable that are marked as being in the calculation.
        /// </summary>
        private DataSetDataSet.DataSetInputVariableRow[] GetInputVariableRows()
        {
            // Delegates to the data set object with this variable's id. Alias lookups, duplicate
            // checks and the alias type map all start from this list.
            return _dataSetObject.GetCurrentInputVariableRows(DataSetOutputVariableId.Value);
        }


        /// <summary>
        /// Returns the RecodedVariableValue whose display order is closest to the given display order
        /// and is less than the given display order.
        /// </summary>
        private RecodedVariableValue FindPriorRecodedVariableValue(short displayOrder)
        {
            // Keeps the largest display order that is still below the given one. Starting from -1
            // means only orders of 0 or more can be chosen, and null comes back when no order is
            // lower.
            RecodedVariableValue theValue = null;
            short bestDisplayOrderSoFar = -1;
            foreach (RecodedVariableValue thisValue in _recodedVariableValues.Values)
            {
                short thisDisplayOrder = thisValue.DisplayOrder.Value;
                if (thisDisplayOrder >= displayOrder)
                    continue;
                else if (thisDisplayOrder > bestDisplayOrderSoFar)
                {
                    bestDisplayOrderSoFar = thisDisplayOrder;
                    theValue = thisValue;
                }
            }
            return theValue;
        }

        /// <summary>
        /// Returns the RecodedVariableValue whose display order is closest to the given display order
        /// and is greater than the given display order.
        /// </summary>
        private RecodedVariableValue FindNextRecodedVariableValue(short displayOrder)
        {
            RecodedVariableValue theValue = null;
            // Keeps the smallest display order above the given one, starting from short.MaxValue,
            // so a value at exactly short.MaxValue is never picked. Returns null when no order is
            // higher.
            short bestDisplayOrderSoFar = short.MaxValue;
            foreach (RecodedVariableValue thisValue in _recodedVariableValues.Values)
            {
                short thisDisplayOrder = thisValue.DisplayOrder.Value;
                if (thisDisplayOrder <= displayOrder)
                    continue;
                else if (thisDisplayOrder < bestDisplayOrderSoFar)
                {
                    bestDisplayOrderSoFar = thisDisplayOrder;
                    theValue = thisValue;
                }
            }
            return theValue;
        }

        /// <summary>
        /// Generate the next avaliable Variable alias value
        /// </summary>
        private string CreateNewVariableAlias()
        {
            // Tries V1, V2 and so on up to V32767 and returns the first alias that no row of this
            // output variable uses, so freed numbers are reused. With V1 and V3 present, the
            // result is V2. Aliases are unique per output variable, not per data set.
            for (int seqNo = 1; seqNo <= short.MaxValue; seqNo++)
            {
                string filter = "DataSetOutputVariableId=" + DataSetOutputVariableId +
                    " AND DataSetVariableAlias = 'V" + seqNo + "'";
                DataRow[] rows = _dataSetObject.DataSetDataSet.DataSetInputVariable.Select(filter);
                if (rows.Length == 0)
                    return "V" + seqNo;
            }
            // Reached only when all 32767 aliases for this variable are taken.
            string message = "Could not find an available Variable Alias.";
            throw new Common.Core.Utils.CodeException(message);
        }

        /// <summary>
        /// Return the maximum CodedVariableValue+1, or 0 if there aren't any.
        /// </summary>
        private decimal GetNextRecodedVariableValue()
        {
            // The rows arrive sorted by display order, not by value, so the maximum has to be
            // found by scanning. Values 2, 5 and 0 give 6, and no rows give 0.
            DataSetDataSet.RecodedVariableValueRow[] allRows = SortedRecodedVariableValues;
            if (allRows.Length == 0)
                return 0;
            decimal maxValue = allRows[0].RecodedVariableValue;
            foreach (DataSetDataSet.RecodedVariableValueRow theRow in allRows)
            {
                if (theRow.RecodedVariableValue > maxValue)
                    maxValue = theRow.RecodedVariableValue;
            }
            return maxValue + 1;
        }

        /// <summary>
        /// Check for duplicated records
        /// </summary>
        private bool IsVariableDuplicate(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // A variable counts as a duplicate when FindVariableAliasRow finds a row with the same
            // entity id, type, category and, for selected-interval rows, interval.
            return (FindVariableAliasRow(entityId, entityType, intervalId, category) != null);
        }

        /// <summary>
        /// Looks for a variable alias row of the specified entity type, entity ID, and interval ID.
        /// </summary>
        private DataSetDataSet.DataSetInputVariableRow FindVariableAliasRow(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // The sentinel is mapped to null here as well, so a search for all selected intervals
            // matches rows stored with no interval.
            if (intervalId == ALL_SELECTED_INTERVAL_ID)
                intervalId = SqlInt32.Null;
            DataSetDataSet.DataSetInputVariableRow[] Rows = GetInputVariableRows();
            foreach (DataSetDataSet.DataSetInputVariableRow theRow in Rows)
            {
                EntityType currentEntityType = DataSetObjectUtil.DetermineEntityType(theRow);
                int thisEntityId = GetEntityId(theRow, currentEntityType);
                VariableGroupCategory category2 = (VariableGroupCategory)theRow.CategoryId;
                SqlInt32 nextIntervalId = SqlInt32.Null;
                // if it is category "This Interval (only)" take it into consideration.. 
                if (category2 == VariableGroupCategory.SELECTED_INTERVAL_ONLY)
                {
                    // select the correct interval id given the row we have before us is in this kind of category..
                    if (_dataSetObject.IsForDataEntryIntervals())
                        nextIntervalId = theRow.IsIntervalIdNull() ? SqlInt32.Null : theRow.IntervalId;
                    else
                        nextIntervalId = theRow.IsOutputIntervalIdNull() ? SqlInt32.Null : theRow.OutputIntervalId;
                    // For a selected-interval row, the interval must also match, read from the
                    // column that fits the kind of data set. For example, a dose for interval 12
                    // and a dose with no interval are two separate aliases.
                    if (entityId == thisEntityId
                        && entityType == currentEntityType && category == category2
                        && CompareUtils.IsEqual(nextIntervalId, intervalId))
                        return theRow;
                }
                else
                {
                    // Not category "This Interval (only)"..
                    // don't have to worry about interval because no rows actually hold intervals for this category.
                    if (entityId == thisEntityId
                        && entityType == currentEntityType && category == category2)
                        return theRow;
                }
            }
            // Returns null when no row matches all the keys.
            return null;
        }

        /// <summary>
        /// Reads the entity id from the column that matches the type: variable, system variable,
        /// medication or medication group. Any other type throws an InvalidData exception.
        /// </summary>
        private static int GetEntityId(DataSetDataSet.DataSetInputVariableRow row, EntityType entityType)
        {
            if (entityType == EntityType.VARIABLE)
                return row.VariableId;
            if (entityType == EntityType.SYSTEM_VARIABLE)
                return row.SystemVariableId;
            if (entityType == EntityType.MEDICATION)
                return row.MedicationId;
            if (entityType == EntityType.MEDICATION_GROUP)
                return row.MedicationGroupId;
            // theoretically, it should not get here
            throw new Common.Core.Exceptions.CymeVikException(Common.Core.Exceptions.ExceptionErrorType.InvalidData,
                "Encountered unknown EntityType: " + entityType);
        }

        /// <summary>
        /// Maps each alias of this variable that is neither deleted nor detached, upper-cased, to
        /// its VariableType. Hashtable.Add throws on a repeated key, so aliases must be unique when
        /// case is ignored.
        /// </summary>
        private IDictionary GetUpperCasedVariableAliasTypes()
        {
            IDictionary variableAliasTypeById = new Hashtable();
            DataSetDataSet.DataSetInputVariableRow[] Rows = GetInputVariableRows();
            DataSetDataSet.DataSetInputVariableRow row;
            for (int i = 0; i < Rows.Length; i++)
            {
                row = Rows[i];
                if ((row.RowState != DataRowState.Deleted) && (row.RowState != DataRowState.Detached))
                {
                    string upperCaseVariableAlias = row.DataSetVariableAlias.ToUpper();
                    VariableType variableType = VariableType.GetByInt(row.VariableTypeId);
                    variableAliasTypeById.Add(upperCaseVariableAlias, variableType);
                }
            }
            return variableAliasTypeById;
        }

        /// <summary>
        /// Populate the recoded value dictionary with the records from the data set.
        /// </summary>
        private void PopulateChildObjectDictionary(int userId, DataSetObject dataSetObject)
        {
            // Filters the recoded rows by this variable's id and wraps each non-deleted one, keyed
            // by its RecodedVariableValueId, which is the key used by the rest of the class.
            string filter = "DataSetOutputVariableId=" + _thisOutputRow.DataSetOutputVariableId;
            DataSetDataSet.RecodedVariableValueRow[] outputVariableValueRows =
                (DataSetDataSet.RecodedVariableValueRow[])
                dataSetObject.DataSetDataSet.RecodedVariableValue.Select(filter);
            foreach (DataSetDataSet.RecodedVariableValueRow row in outputVariableValueRows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                int recodedVariableValueId = row.RecodedVariableValueId;
                RecodedVariableValue rv = new RecodedVariableValue(userId, row, dataSetObject);
                _recodedVariableValues.Add(recodedVariableValueId, rv);
            }
        }

        /// <summary>
        /// Validate the expression and the aliases on the expression.
        /// </summary>
        private static string ValidateExpressionAndAliases(ScriptLanguage language,
            IDictionary variableAliasTypes, string expression, string userDefinedFunctions)
        {
            // 1. Make sure there are no semincolons in the script 
            //  (they cause JScript to take on a different syntax and 
            //   dis-allows the recursive removal of them which is much uglier/slower than this approach).
            string errorMessage;
            // The expression is rejected at its first semicolon, before any alias is checked. Only
            // the expression is checked for semicolons, not the function text.
            if (expression.Contains(";"))
                return "Semi-colons are not allowed in the Expression";
            // 2. Make sure aliases exist..
            errorMessage = ValidateAliasesUsedInExpression(variableAliasTypes, expression);
            if (errorMessage != null)
                return errorMessage;
            // The function text must also refer only to aliases that belong to this variable.
            errorMessage = ValidateAliasesUsedInExpression(variableAliasTypes, userDefinedFunctions);
            if (errorMessage != null)
                return errorMessage;
            // 3. Now validate the expression realistically..
            return Business.ExpressionEvaluation.ScriptEvaluator.ValidateExpression(language,
                variableAliasTypes, expression, userDefinedFunctions);
        }

        /// <summary>
        /// Scans the text one character at a time for a V followed by digits outside quoted text,
        /// and checks each alias found against the map. Returns the message for the first unknown
        /// alias, or null if all are known.
        /// </summary>
        private static string ValidateAliasesUsedInExpression(IDictionary variableAliasTypes,
            string expression)
        {
            bool BeginAlias;
            bool IsString;
            bool Temp_Err;
            string AliasSoFar;

            BeginAlias = false;
            IsString = false;
            Temp_Err = false;
            AliasSoFar = string.Empty;
            for (int i = 0; i < expression.Length; i++)
            {
                // A single quote toggles the string flag unless the scan is inside double quotes,
                // and a double quote toggles the other flag unless it is inside single quotes.
                // Text in either kind of quote is therefore skipped.
                if ((Temp_Err == false) && expression[i] == '\'')
                    IsString = !IsString;
                else if (IsString == false && expression[i] == '"')
                    Temp_Err = !Temp_Err;
                else if ((BeginAlias == false) && (IsString == false) && (Temp_Err == false) && char.ToUpper(expression[i]) == 'V')
                {
                    // A V or v starts an alias only when another character follows and that
                    // character is a digit. A V at the very end of the text is ignored.
                    if (i != expression.Length - 1)
                    {
                        if (char.IsNumber(expression[i + 1]))
                        {
                            AliasSoFar = "V";
                            BeginAlias = true;
                        }
                    }
                }
                else if (BeginAlias)
                {
                    // The alias ends at the last digit before a non-digit or the end of the text.
                    // For V12+1, the scan builds V, then V1, then V12 when the next character is
                    // +, and checks V12.
                    if (i == expression.Length - 1 || char.IsNumber(expression[i + 1]) == false)
                    {
                        BeginAlias = false;
                        AliasSoFar = AliasSoFar + expression[i];
                        // The map's keys are upper case, so this match depends on
                        // ValidateExpression having upper-cased the text first.
                        if (variableAliasTypes.Contains(AliasSoFar) == false)
                            return "Expression contains an Invalid alias (" + AliasSoFar + ").";
                    }
                    else if (char.IsNumber(expression[i]))
                    {
                        AliasSoFar = AliasSoFar + expression[i];
                    }
                }
            }
            return null;
        }

        #endregion

        #region Class CalculatedVariable - Properties

        /// <summary>
        /// Get the id uniquely identifying this output variable.
        /// </summary>
        public SqlInt32 DataSetOutputVariableId
        {
            get
            {
                // Reads the id as a SqlInt32 through DataSetUtils. Every filter in this class
                // embeds this value as text.
                return DataSetUtils.GetIntValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DataSetOutputVariableIdColumn);
            }
        }

        /// <summary>
        /// Get or set what type of output variable this is.
        /// </summary>
        public SqlInt32 OutputVariableTypeId
        {
            get
            {
                return DataSetUtils.GetIntValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.OutputVariableTypeIdColumn);
            }
            set
            {
                // Like the other string, bool and short setters, this passes the LastUpdateUserId
                // column and the user id to DataSetUtils along with the new value.
                DataSetUtils.SetIntValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.OutputVariableTypeIdColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set whether or not null values should be included.
        /// </summary>
        public bool IncludeMissingValues
        {
            get
            {
                return DataSetUtils.GetBooleanValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.IncludeMissingValuesColumn);
            }
            set
            {
                DataSetUtils.SetBooleanValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.IncludeMissingValuesColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set how intervals should be applied to the calculated variable
        /// </summary>
        public ApplyIntervalsMethod ApplyIntervalsMethod
        {
            get
            {
                // Falls back to NONE when there is no row or the column is null.
                if (_thisOutputRow != null && !_thisOutputRow.IsApplyIntervalsMethodIdNull())
                    return (ApplyIntervalsMethod)_thisOutputRow.ApplyIntervalsMethodId;
                return ApplyIntervalsMethod.NONE;
            }
            set
            {
                int valueId = (int)value;
                // This setter writes LastUpdateUserId itself, and only when the helper reports
                // that the value changed.
                bool changed = DataSetUtils.SetIntValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.ApplyIntervalsMethodIdColumn, valueId);
                if (changed)
                    _thisOutputRow.LastUpdateUserId = _userId;
            }
        }

        /// <summary>
        /// Get or set the order of this calculated variable for display purposes.
        /// </summary>
        public SqlInt16 DisplayOrder
        {
            get
            {
                return DataSetUtils.GetShortValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayOrderColumn);
            }
            set
            {
                DataSetUtils.SetShortValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayOrderColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set the Display Name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayNameColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DisplayNameColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set the Data Export Name.
        /// </summary>
        public string DataExportName
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DataExportNameColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DataExportNameColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set the Description.
        /// </summary>
        public string Description
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DescriptionColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.DescriptionColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set the Script Language
        /// </summary>
        public ScriptLanguage ScriptLanguage
        {
            get
            {
                // Falls back to UNKNOWN when there is no row or the column is null.
                // ValidateExpression passes this language to the evaluator.
                if (_thisOutputRow != null && !_thisOutputRow.IsScriptLanguageIdNull())
                    return (ScriptLanguage)_thisOutputRow.ScriptLanguageId;
                return ScriptLanguage.UNKNOWN;
            }
            set
            {
                // As with ApplyIntervalsMethod, LastUpdateUserId is written only when the helper
                // reports a change.
                bool changed = DataSetUtils.SetIntValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.ScriptLanguageIdColumn, (int)value);
                if (changed)
                    _thisOutputRow.LastUpdateUserId = _userId;
            }
        }

        /// <summary>
        /// Get or set the Expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.ExpressionColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.ExpressionColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Get or set the user defined functions.
        /// </summary>
        public string UserDefinedFunctions
        {
            get
            {
                return DataSetUtils.GetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.UserDefinedFunctionsColumn);
            }
            set
            {
                DataSetUtils.SetStringValue(_thisOutputRow, this._dataSetObject.DataSetDataSet.DataSetOutputVariable.UserDefinedFunctionsColumn, value,
                    this._dataSetObject.DataSetDataSet.DataSetOutputVariable.LastUpdateUserIdColumn, _userId);
            }
        }

        /// <summary>
        /// Adds variable to the collection
        /// </summary>
        public void AddVariable(Business.Variables.IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
            // Variable ids go into VariableIdColumn. The alias that CreateNewVariable returns is
            // dropped, so adding a duplicate does nothing and reports nothing.
            DataColumn idColumn =
               this._dataSetObject.DataSetDataSet.DataSetInputVariable.VariableIdColumn;
            CreateNewVariable(variable.VariableId, idColumn,
                EntityType.VARIABLE, variable.VariableType, category, variable.VariableName, intervalId, intervalName);
        }

        /// <summary>
        /// Adds system variable to the collection
        /// </summary>
        public void AddSystemVariable(Business.Variables.IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
            // System variables store their id in SystemVariableIdColumn, which lets lookups tell
            // them apart from ordinary variables with the same id.
            DataColumn idColumn =
               this._dataSetObject.DataSetDataSet.DataSetInputVariable.SystemVariableIdColumn;

            CreateNewVariable(variable.VariableId, idColumn,
                EntityType.SYSTEM_VARIABLE, variable.VariableType, category, variable.VariableName, intervalId, intervalName);
        }

        /// <summary>
        /// Adds medication to the collection
        /// </summary>
        public void AddMedication(int medicationId, string displayName)
        {
            // A medication value is always NUMERIC, uses category VALUE and has no interval, so
            // only one such alias can exist per medication.
            DataColumn idColumn =
               this._dataSetObject.DataSetDataSet.DataSetInputVariable.MedicationIdColumn;
            CreateNewVariable(medicationId, idColumn,
                EntityType.MEDICATION, VariableType.NUMERIC, VariableGroupCategory.VALUE, displayName, SqlInt32.Null, string.Empty);
        }

        /// <summary>
        /// Adds medication dose to the collection
        /// </summary>
        public void AddMedicationDose(int medicationId, string displayName, SqlInt32 intervalId, string intervalName)
        {
            // A medication dose uses the selected-interval category, so one alias can exist per
            // interval, plus one with no interval.
            DataColumn idColumn =
              this._dataSetObject.DataSetDataSet.DataSetInputVariable.MedicationIdColumn;
            CreateNewVariable(medicationId, idColumn,
               EntityType.MEDICATION, VariableType.NUMERIC, VariableGroupCategory.SELECTED_INTERVAL_ONLY, displayName, intervalId, intervalName);
        }

        /// <summary>
        /// Adds medication group to the collection
        /// </summary>
        public void AddMedicationGroup(int medicationGroupId, string displayName)
        {
            DataColumn idColumn =
              this._dataSetObject.DataSetDataSet.DataSetInputVariable.MedicationGroupIdColumn;
            // A medication group value uses MedicationGroupIdColumn, category VALUE and no
            // interval, so it allows one alias per group.
            CreateNewVariable(medicationGroupId, idColumn,
                EntityType.MEDICATION_GROUP, VariableType.NUMERIC, VariableGroupCategory.VALUE, displayName, SqlInt32.Null, string.Empty);
        }

        /// <summary>
        /// Adds medication group dose to the collection
        /// </summary>
        public void AddMedicationGroupDose(int medicationGroupId, string displayName, SqlInt32 intervalId, string intervalName)
        {
            DataColumn idColumn =
               this._dataSetObject.DataSetDataSet.DataSetInputVariable.MedicationGroupIdColumn;
            // A medication group dose can exist once per interval, because the interval is part of
            // the match for this category.
            CreateNewVariable(medicationGroupId, idColumn,
                 EntityType.MEDICATION_GROUP, VariableType.NUMERIC, VariableGroupCategory.SELECTED_INTERVAL_ONLY, displayName, intervalId, intervalName);
        }

        /// <summary>
        /// Checks varible exists
        /// </summary>
        /// <returns></returns>
        public bool ContainsVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // Uses the same keys as the matching Add call, so it tells whether that call would be
            // skipped as a duplicate.
            return IsVariableDuplicate(variableId,
               EntityType.VARIABLE, intervalId, category);
        }

        /// <summary>
        /// Checks System Varible exists
        /// </summary>
        /// <returns></returns>
        public bool ContainsSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            return IsVariableDuplicate(variableId,
              EntityType.SYSTEM_VARIABLE, intervalId, category);
        }

        public bool ContainsMedication(int medicationId)
        {
            // Fixes category VALUE and a null interval, the keys that AddMedication stores.
            return IsVariableDuplicate(medicationId,
               EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.VALUE);
        }

        public bool ContainsMedicationDose(int medicationId, SqlInt32 intervalId)
        {
            // Matches a dose by medication and interval, so a dose for a different interval gives
            // false.
            return IsVariableDuplicate(medicationId,
              EntityType.MEDICATION, intervalId, VariableGroupCategory.SELECTED_INTERVAL_ONLY);
        }

        public bool ContainsMedicationGroup(int medicationGroupId)
        {
            return IsVariableDuplicate(medicationGroupId,
              EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.VALUE);
        }

        public bool ContainsMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
            return IsVariableDuplicate(medicationGroupId,
              EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.SELECTED_INTERVAL_ONLY);
        }

        public void RemoveVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // Deletes the alias matched by the same keys AddVariable used. A call that matches
            // nothing has no effect.
            DeleteVariableAlias(variableId, EntityType.VARIABLE, intervalId, category);
        }

        public void RemoveSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            DeleteVariableAlias(variableId, EntityType.SYSTEM_VARIABLE, intervalId, category);
        }

        public void RemoveMedication(int medicationId)
        {
            DeleteVariableAlias(medicationId, EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.VALUE);
        }

        public void RemoveMedicationDose(int medicationId, SqlInt32 intervalId)
        {
            // The dose is found by medication and interval, so only the alias for that one
            // interval is removed.
            DeleteVariableAlias(medicationId, EntityType.MEDICATION, intervalId, VariableGroupCategory.SELECTED_INTERVAL_ONLY);
        }

        public void RemoveMedicationGroup(int medicationGroupId)
        {
            DeleteVariableAlias(medicationGroupId, EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.VALUE);
        }

        public void RemoveMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
            DeleteVariableAlias(medicationGroupId, EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.SELECTED_INTERVAL_ONLY);
        }

        #endregion
    }
}
