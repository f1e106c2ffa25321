/*
 * Keeps one export data set in a typed DataSetDataSet: a single header row plus output-variable,
 * input-variable, interval and recoded-value rows. Three dictionaries (normal, calculated,
 * recoded) hold wrapper objects built over those rows, and PopulateChildObjectDictionaries
 * rebuilds them from every non-deleted output row by its type id. The public Add, Contains and
 * Remove members for study variables, system variables and medications all funnel into private
 * helpers. Those helpers look variables up by a key from DataSetObjectVariable.CreateKey. Deleting
 * a variable deletes its output row, shifts later display orders down by one, and deletes and
 * accepts its child rows. Display order is a short position; a decimal column holds temporary
 * fractional positions until ResetAllVariablesDisplayOrder renumbers the rows 1..n.
 */
using System;
using System.Collections;

using System.Data;
using System.Data.SqlTypes;

using CymeVik.Business.DataSets;
using CymeVik.Business.ExportEntity;
using CymeVik.Business.Variables;

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

using CymeVik.Core;

using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSet
{
	/// <summary>
	/// An export data set definition with its output variables.
	/// </summary>
	public sealed class DataSetObject: IExportEntitySet
    {
		/// <summary>
		/// Written into LastUpdateUserId whenever a row value changes, and passed to every variable
		/// wrapper this class creates.
		/// </summary>
		private readonly int _userId;

		/// <summary>
		/// The header row of the data set; it stays null when a loaded dataset does not contain
		/// exactly one DataSet row.
		/// </summary>
		private DataSetDataSet.DataSetRow _thisRow;
		/// <summary>
		/// Each variable is stored with itself as both key and value. Lookups pass a key built by
		/// DataSetObjectVariable.CreateKey, so Hashtable finds a stored variable only when that key
		/// compares equal to it and hashes the same.
		/// </summary>
		private IDictionary _normalVariables = new Hashtable();
		/// <summary>
		/// Keyed by the int DataSetOutputVariableId; holds both CALCULATION and DESCRIPTIVE output
		/// rows.
		/// </summary>
		private IDictionary _calculatedVariables = new Hashtable();
		/// <summary>
		/// Keyed by the int DataSetOutputVariableId of each RECODED output row.
		/// </summary>
		private IDictionary _recodedVariables = new Hashtable();

		/// <summary>
		/// Set by SetDisplayOrderOnVariable when a decimal position differs from the short one;
		/// while false, ResetAllVariablesDisplayOrder returns at once.
		/// </summary>
		private bool _displayOrderNeedsResetting = false;
		private DataSetDataSet _dataSetDS;

		/// <summary>
		/// Used when creating new object.
		/// </summary>
		public DataSetObject(int userId, SqlInt32 projectId, SqlInt32 outputIntervalGroupId)
        {
			// Builds a fresh dataset with one header row; callers then add variables against it.
			_userId = userId;

			_dataSetDS = new DataSetDataSet();
			DataSetDataSet.DataSetRow newRow = _dataSetDS.DataSet.NewDataSetRow();

 			// The new header row starts with DataSetId -1.
 			newRow.DataSetId = -1;
			// A null interval group is left null in the row, which later makes
			// IsForDataEntryIntervals return true.
			if (!outputIntervalGroupId.IsNull)
            {
				newRow.OutputIntervalGroupId = outputIntervalGroupId.Value;
            }
 			// SqlInt32.Value throws SqlNullValueException when projectId is null, so a project is
 			// required here.
 			newRow.ProjectId = projectId.Value;
 			newRow.DataSetName = string.Empty;
			newRow.LastUpdateUserId = userId;
			_dataSetDS.DataSet.AddDataSetRow(newRow);
 			_thisRow = newRow;
		}

		/// <summary>
		/// Used when bringing in existing child objects.
		/// </summary>
		public DataSetObject(int userId, DataSetDataSet dataSetDS, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable)
        {
			// The dataset is used by reference, so later edits through this object change the
			// caller's dataset too.
			_userId = userId;
			_dataSetDS = dataSetDS;
			// Only a dataset with exactly one header row binds _thisRow; otherwise the header
			// properties act on a null row.
			if (_dataSetDS.DataSet.Count == 1)
            {
				_thisRow = _dataSetDS.DataSet[0];
			}
			// Runs before the dictionaries are built, so the wrappers are created over input rows
			// whose IsExportable flags have already been lowered.
			AdjustIsExportablePropertyOnSystemVariables(isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable);
			// Passing false clears the normal-variable dictionary and rebuilds it from the rows.
			PopulateChildObjectDictionaries(false);
		}

		/// <summary>
		/// Used for faster loading note that this bypasses System variables and basic demographic variables and pulls them as normal variables.
		/// </summary>
		private DataSetObject(int userId, IDictionary normalVariables, DataSetDataSet dataSetDS)
        {
			_userId = userId;
			// The supplied dictionary is kept as it is; the call below passes true, so normal and
			// numeric-calculation rows are not rebuilt into wrappers.
			_normalVariables = normalVariables;
			_dataSetDS = dataSetDS;
			if (_dataSetDS.DataSet.Count == 1)
            {
				_thisRow = _dataSetDS.DataSet[0];
			}
			PopulateChildObjectDictionaries(true);
		}

		public DataSetObject Copy()
        {
			// DataSet.Copy duplicates schema, data and row states, so edits on the copy leave this
			// object's rows untouched.
			DataSetDataSet newDS = (DataSetDataSet)_dataSetDS.Copy();
			//always make it looks like everything is exportable for the copy - if not exportable reference Id was def not exportable so code to
			//change -1 to reference id will not work.
			DataSetObject newObject = new DataSetObject(_userId, newDS, true, true, true);

			return newObject;
		}

		public CalculatedVariable CreateNewCalculatedVariable()
        {
			// Hashtable.Add throws ArgumentException if a variable with the same output id is
			// already registered.
			CalculatedVariable newVariable = new CalculatedVariable(_userId, this);
			_calculatedVariables.Add(newVariable.DataSetOutputVariableId.Value, newVariable);
			return newVariable;
		}

		public void CopyCalculatedOrRecodedVariable(SqlInt32 dataSetOutputVariableId)
        {
			// The calculated dictionary is searched first; the recoded one only when that finds
			// nothing.
			CalculatedVariable calcVariable = GetCalculatedVariable(dataSetOutputVariableId);
			RecodedVariable recodedVariable = null;
			if (calcVariable == null)
            {
				recodedVariable = GetRecodedVariable(dataSetOutputVariableId);
			}
			if (calcVariable == null && recodedVariable == null)
            {
				// This is raised for any id found in neither dictionary, even though the message
				// mentions only a calculated variable.
				throw new CodeException("When trying to copy calculated variable, could not find calculated variable with Id: " + dataSetOutputVariableId);
			}
			if (calcVariable != null)
            {
				CopyCalculatedVariable(calcVariable);
			}
            else
            {
				CopyRecodedVariable(recodedVariable);
			}
			// Renumbers positions only if a decimal display order was set earlier; otherwise this
			// returns without change.
			ResetAllVariablesDisplayOrder();
		}

		public RecodedVariable CreateRecodedVariable(int variableId, VariableGroupCategory variableGroupCategory)
        {
			RecodedVariable newVariable = new RecodedVariable(_userId, this, variableId, variableGroupCategory);
			// Registered under its new output id right away, so later lookups and deletes by that
			// id find it.
			_recodedVariables.Add(newVariable.DataSetOutputVariableId.Value, newVariable);
			return newVariable;
		}

		public CalculatedVariable GetCalculatedVariable(SqlInt32 dataSetOutputVariableId)
        {
			// Hashtable returns null for a missing key, so an unknown id gives null; a null
			// SqlInt32 throws on .Value before the lookup.
			return (CalculatedVariable)_calculatedVariables[dataSetOutputVariableId.Value];
        }

		public RecodedVariable GetRecodedVariable(SqlInt32 dataSetOutputVariableId)
        {
			return (RecodedVariable)_recodedVariables[dataSetOutputVariableId.Value];
        }

		public void SetIncludeMissingValuesOnVariable(int outputVariableId, bool value)
        {
			DataSetDataSet.DataSetOutputVariableRow row = GetOutputVariableRow(outputVariableId);
			// SetBooleanValue reports whether the stored value changed; the user stamp is written
			// only then, so setting the same value leaves the row unchanged.
			bool changed = DataSetUtils.SetBooleanValue(row, _dataSetDS.DataSetOutputVariable.IncludeMissingValuesColumn, value);
			if (changed)
            {
				row.LastUpdateUserId = _userId;
			}
		}

		public void SetDisplayOrderOnVariable(int outputVariableId, decimal value)
        {
			DataSetDataSet.DataSetOutputVariableRow row = GetOutputVariableRow(outputVariableId);
			// Stores a fractional position to place this row between others, e.g. 2.5 to sit
			// between positions 2 and 3.
			DataSetUtils.SetDecimalValue(row, _dataSetDS.DataSetOutputVariable.DisplayOrderDecimalColumn, value);
			// With DisplayOrder 3, a value of 3 leaves the flag alone, while 1.5 differs and marks
			// the table for renumbering.
			if ((decimal)row.DisplayOrder != row.DisplayOrderDecimal)
            {
				_displayOrderNeedsResetting = true;
			}
		}

		/// <summary>
		/// Reset the order to non-decimal order.
		/// </summary>
		public void ResetAllVariablesDisplayOrder()
        {
			// Nothing has been placed at a decimal position, so the short orders are kept as they
			// are.
			if (!_displayOrderNeedsResetting)
            {
				return;
			}

			//Make sure "non-decimal" is ordered correctly first.
			foreach (DataSetDataSet.DataSetOutputVariableRow row in _dataSetDS.DataSetOutputVariable)
            {
				// Rows never given a decimal position take their short order, so they sort
				// together with the moved rows. With A=1, B=2, C=3 and C set to 1.5, the sort keys
				// become 1, 2, 1.5.
				if (row.RowState != DataRowState.Deleted && row.IsDisplayOrderDecimalNull())
                {
					row.DisplayOrderDecimal = row.DisplayOrder;
				}
			}

			//Get rows in display order with decimal ordering
			string sort = "DisplayOrderDecimal";
			// This Select overload returns current rows only, so deleted rows take no position;
			// the example sorts to A, C, B.
			DataSetDataSet.DataSetOutputVariableRow[] rows = (DataSetDataSet.DataSetOutputVariableRow[])_dataSetDS.DataSetOutputVariable.Select(string.Empty, sort);
			//Set decimal value to null and non-decimal value to int based on array position.
			for (short i = 0; i < rows.Length; i++)
            {
				DataSetDataSet.DataSetOutputVariableRow row = rows[i];
				DataSetUtils.SetDecimalValue(row, _dataSetDS.DataSetOutputVariable.DisplayOrderDecimalColumn, SqlDecimal.Null);
				// Positions are the array index plus one: A=1, C=2, B=3 in the example. The user
				// is stamped only on rows whose short value actually changed.
				bool changed = DataSetUtils.SetShortValue(row, _dataSetDS.DataSetOutputVariable.DisplayOrderColumn, (short)(i + 1));
				if (changed)
                {
					row.LastUpdateUserId = _userId;
				}
			}
		}

		public void DeleteOutputVariable(int dataSetOutputVariableId)
        {
			// Both dictionaries are keyed by the int id, so these direct lookups return null when
			// the id is not a calculated or recoded variable.
			CalculatedVariable calcVariable = (CalculatedVariable)_calculatedVariables[dataSetOutputVariableId];
			RecodedVariable recodedVariable = (RecodedVariable)_recodedVariables[dataSetOutputVariableId];
			if (calcVariable != null)
            {
				_calculatedVariables.Remove(dataSetOutputVariableId);
			}
            else if (recodedVariable != null)
            {
				_recodedVariables.Remove(dataSetOutputVariableId);
            }
            else
            {
				// The normal dictionary is keyed by variable objects, not ids, so it is searched
				// by value instead.
				RemoveFromNormalVariablesDictionary(dataSetOutputVariableId);
			}
			// Child rows and the output row are deleted whichever dictionary held the variable.
			DeleteOutputVariableChildren(dataSetOutputVariableId);
		}

		public int GetCurrentOutputVariableIdFromOriginal(int originalOutputVariableId)
        {
			// Maps an id recorded in OriginalDataSetOutputVariableId to the row's current
			// DataSetOutputVariableId; the Select sees only current rows.
			string filter = "OriginalDataSetOutputVariableId=" + originalOutputVariableId;
			DataRow[] foundRows = DataSetDataSet.DataSetOutputVariable.Select(filter);
			// Zero matches or several matches both throw, so the original id must map to exactly
			// one row.
			if (foundRows.Length != 1)
            {
				string message = string.Format("Expected 1 record for Original Output Variable Id ({0}), but found {1}.", originalOutputVariableId, foundRows.Length);
				throw new CodeException(message);
            }
			return ((DataSetDataSet.DataSetOutputVariableRow)foundRows[0]).DataSetOutputVariableId;
		}

		private void RemoveFromNormalVariablesDictionary(int dataSetOutputVariableId)
        {
			DataSetObjectVariable variableToRemove = null;
			// Linear scan; the first variable whose output id matches is taken.
			foreach (DataSetObjectVariable variable in _normalVariables.Values)
            {
				if (variable.DataSetOutputVariableId == dataSetOutputVariableId)
                {
					variableToRemove = variable;
					break;
				}
            }
			// If nothing matched, variableToRemove is null, and Hashtable.Remove throws
			// ArgumentNullException for a null key.
			_normalVariables.Remove(variableToRemove);
		}

		public void MoveOutputVariableUp(int dataSetOutputVariableId)
        {
			// An id with no output row is ignored.
			DataSetDataSet.DataSetOutputVariableRow outputVariableRow = GetOutputVariableRow(dataSetOutputVariableId);
			if (outputVariableRow == null)
            {
				return;
            }
			short originalDislayOrder = outputVariableRow.DisplayOrder;
			// Swaps with the nearest lower position. Rows at 1, 2, 3: moving the row at 3 swaps it
			// with the row at 2, so it ends at 2 and the other row ends at 3.
			DataSetDataSet.DataSetOutputVariableRow priorRow = FindPriorOutputVariableRow(originalDislayOrder);
			if (priorRow == null)
            {
				// The row is already first, so nothing moves.
				return;
            }
			short priorDisplayOrder = priorRow.DisplayOrder;
			priorRow.DisplayOrder = originalDislayOrder;
			outputVariableRow.DisplayOrder = priorDisplayOrder;
  		}

		public void MoveOutputVariableDown(int dataSetOutputVariableId)
        {
			DataSetDataSet.DataSetOutputVariableRow outputVariableRow = GetOutputVariableRow(dataSetOutputVariableId);
			if (outputVariableRow == null)
            {
				return;
            }
			short originalDislayOrder = outputVariableRow.DisplayOrder;
			// Swaps with the nearest higher position; a row that is already last stays where it
			// is.
			DataSetDataSet.DataSetOutputVariableRow nextRow = FindNextOutputVariableRow(originalDislayOrder);
			if (nextRow == null)
            {
				return;
            }
			short nextDisplayOrder = nextRow.DisplayOrder;
			nextRow.DisplayOrder = originalDislayOrder;
			outputVariableRow.DisplayOrder = nextDisplayOrder;
		}

		public string IsDataExportNameUsed(bool isNormalVariable, string dataExportName)
        {
			// When the name is for a normal variable, other normal variables are not checked; only
			// calculated and recoded names are.
			if (!isNormalVariable)
            {
				foreach (DataSetObjectVariable variable in _normalVariables.Values)
                {
					// Names match ignoring case. The display name of the first match is returned,
					// and Hashtable enumeration order decides which match comes first.
					if (StringUtils.IsEqualIgnoreCase(variable.DataExportName, dataExportName))
                    {
						return variable.DisplayName;
					}
				}
			}

			foreach (CalculatedVariable variable in _calculatedVariables.Values)
            {
				if (StringUtils.IsEqualIgnoreCase(variable.DataExportName, dataExportName))
                {
					return variable.DisplayName;
				}
			}

			foreach (RecodedVariable variable in _recodedVariables.Values)
            {
				if (StringUtils.IsEqualIgnoreCase(variable.DataExportName, dataExportName))
                {
					return variable.DisplayName;
				}
			}
			// Null means no clash was found.
			return null;
		}

		/// <summary>
		/// Determines if this is a "Data Entry" data set, which has no specified intervals
		/// </summary>
		internal bool IsForDataEntryIntervals()
        {
			// A data set with no output interval group counts as data entry; any group id makes it
			// interval based.
			if (OutputIntervalGroupId.IsNull)
            {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines if calc variables and recoded variables should have intervals thrown away.
		/// This is the case if this is a data entry data set.
		/// </summary>
		internal void RemoveIntervalsIfNotNeeded()
        {
			// Only calculated and recoded variables are asked to drop their intervals; normal
			// variables are not touched here.
			foreach (RecodedVariable variable in _recodedVariables.Values)
            {
				variable.RemoveIntervalsIfNotNeeded();
			}
			foreach (CalculatedVariable variable in _calculatedVariables.Values)
            {
				variable.RemoveIntervalsIfNotNeeded();
			}
		}

		#region Private Functions
		
		private IList GetAllInputVariableRows(int dataSetOutputVariableId, bool includeDeletedRows)
        {
			IList rows = new ArrayList();
			foreach (DataSetDataSet.DataSetInputVariableRow row in _dataSetDS.DataSetInputVariable)
            {
				// A deleted row's current values cannot be read, so its output id is taken from
				// the Original version instead.
				if (row.RowState == DataRowState.Deleted)
                {
					// Deleted rows are collected only when asked, so a delete can also clear rows
					// that were removed earlier.
					if (includeDeletedRows && dataSetOutputVariableId == (int)row["DataSetOutputVariableId", DataRowVersion.Original])
                    {
						rows.Add(row);
					}
                }
                else if (row.DataSetOutputVariableId == dataSetOutputVariableId)
                {
					rows.Add(row);
				}
			}
			return rows;
		}

		internal DataSetDataSet.DataSetInputVariableRow[] GetCurrentInputVariableRows(int dataSetOutputVariableId)
        {
			string filter = "DataSetOutputVariableId=" + dataSetOutputVariableId;
			// DataViewRowState.CurrentRows leaves out deleted rows.
			DataRow[] rows = _dataSetDS.DataSetInputVariable.Select(filter, string.Empty, DataViewRowState.CurrentRows);
			// The cast relies on the typed table's Select building its array as the typed row
			// type.
			return (DataSetDataSet.DataSetInputVariableRow[])rows;
		}

		internal short MaxDisplayOrder()
        {
			// Starts at 0, so an empty set yields 0 and the first variable added gets position 1.
			short maxDisplayOrder = 0;
			foreach (DataSetDataSet.DataSetOutputVariableRow row in _dataSetDS.DataSetOutputVariable)
            {
				if (row.RowState != DataRowState.Deleted && row.DisplayOrder > maxDisplayOrder)
                {
					// Deleted rows are skipped, so their old positions do not count.
					maxDisplayOrder = row.DisplayOrder;
				}
			}
			return maxDisplayOrder;
		}

		#endregion

		#region Public Properties

		public DataSetDataSet DataSetDataSet
		{
			// Returns the live dataset that this object edits, not a copy.
			get { return _dataSetDS; }
		}

		public DataView DataSetDisplayDataView
		{
			get
			{
				//The reason we make this data table is so we get additional information not easily found 
				//from the meager information captured.  We then sort it by the display name before passing it back.
				DataTable dataSetVariablesDT = new DataTable("DisplayTable");
				dataSetVariablesDT.Columns.Add(new DataColumn("DataSetOutputVariableId", typeof(int)));
				dataSetVariablesDT.Columns.Add(new DataColumn("OutputVariableTypeId", typeof(int)));
				dataSetVariablesDT.Columns.Add(new DataColumn("IncludeMissingValues", typeof(int)));
				dataSetVariablesDT.Columns.Add(new DataColumn("Type", typeof(string)));
				dataSetVariablesDT.Columns.Add(new DataColumn("EntityId", typeof(int)));
				dataSetVariablesDT.Columns.Add(new DataColumn("EntityTypeId", typeof(int)));
				dataSetVariablesDT.Columns.Add(new DataColumn("CategoryId", typeof(string)));
				dataSetVariablesDT.Columns.Add(new DataColumn("DisplayName", typeof(string)));
  				dataSetVariablesDT.Columns.Add(new DataColumn("DisplayOrder", typeof(decimal)));
				dataSetVariablesDT.Columns.Add(new DataColumn("IsExportable", typeof(bool)));

				foreach (DataSetDataSet.DataSetOutputVariableRow row in _dataSetDS.DataSetOutputVariable)
                {
					if (row.RowState != DataRowState.Deleted)
                    {
						DataRow newRow = dataSetVariablesDT.NewRow();

						newRow["DataSetOutputVariableId"] = row.DataSetOutputVariableId;
						newRow["OutputVariableTypeId"] = row.OutputVariableTypeId;
						newRow["IncludeMissingValues"] = row.IncludeMissingValues;
						newRow["DisplayOrder"] = row.DisplayOrder;

						// The int type id is cast to the enum to choose how the display row is
						// filled.
						OutputVariableType outputVariableType = (OutputVariableType)row.OutputVariableTypeId;
						// The first current input row for this output, or null when it has none.
						DataSetDataSet.DataSetInputVariableRow inputRow = GetOneInputVariableRow(row.DataSetOutputVariableId);
						// Normal and numeric-calculation outputs get their entity, type and export
						// flag from their input row.
						if (outputVariableType == OutputVariableType.NORMAL || outputVariableType == OutputVariableType.VARIABLE_NUMERIC_CALCULATION)
                        {
							newRow["EntityId"] = DataSetObjectUtil.DetermineEntityId(inputRow);
							EntityType entityType = DataSetObjectUtil.DetermineEntityType(inputRow);
							newRow["EntityTypeId"] = (int)entityType;
							VariableGroupCategory varGroupCategory = (VariableGroupCategory)inputRow.CategoryId;
							newRow["Type"] = DataSetObjectUtil.DetermineEntityTypeNameToUse(entityType, varGroupCategory);
							newRow["IsExportable"] = inputRow.IsExportable;
						}
                        else
                        {
							// Other outputs have no single entity, so they get entity id -1 and
							// entity type 0.
							newRow["EntityId"] = -1;
							newRow["EntityTypeId"] = 0;
							newRow["Type"] = DataSetObjectUtil.DetermineOutputVariableTypeNameToUse(outputVariableType);
							// Such an output counts as exportable only if none of its current
							// input rows is marked non-exportable.
							newRow["IsExportable"] = !HasNonExportableInputVariableRow(row.DataSetOutputVariableId);
						}
						
						// With no input row the category falls back to STUDY; the column is a
						// string, so the int value is stored as text.
						newRow["CategoryId"] = inputRow == null ? (int) VariableGroupCategory.STUDY : inputRow.CategoryId;
						// The output row's own display name wins, then the input row's name, then
						// an empty string.
						newRow["DisplayName"] = row.IsDisplayNameNull() ? (inputRow == null ? string.Empty : inputRow.DisplayName) : row.DisplayName;

						dataSetVariablesDT.Rows.Add(newRow);
					}
				}				

				DataView dataSetVariablesDV = new DataView(dataSetVariablesDT);
				// The view is sorted by the copied short DisplayOrder.
				dataSetVariablesDV.Sort = "DisplayOrder";

				return dataSetVariablesDV;
			}
		}

		public DataSetDataSet.DataSetOutputVariableRow GetOutputVariableRow(int dataSetOutputVariableId)
        {
			// FindBy looks up the primary key and returns null when no row has that id.
			DataSetDataSet.DataSetOutputVariableRow outputVariableRow = _dataSetDS.DataSetOutputVariable.FindByDataSetOutputVariableId(dataSetOutputVariableId);
			return outputVariableRow;
		}

		private DataSetDataSet.DataSetInputVariableRow GetOneInputVariableRow(int dataSetOutputVariableId)
        {
			string filter = "DataSetOutputVariableId= " + dataSetOutputVariableId + "";
			// The empty sort leaves row order unspecified, so with several input rows any one of
			// them may come back.
			DataSetDataSet.DataSetInputVariableRow[] rows = (DataSetDataSet.DataSetInputVariableRow[])_dataSetDS.DataSetInputVariable.Select(filter, string.Empty, DataViewRowState.CurrentRows);
			if (rows.Length == 0)
            {
				return null;
			}
			return rows[0];
		}

		private bool HasNonExportableInputVariableRow(int dataSetOutputVariableId)
        {
			// True as soon as one current input row of this output is not exportable.
			string filter = "DataSetOutputVariableId=" + dataSetOutputVariableId + " AND IsExportable=false";
			DataSetDataSet.DataSetInputVariableRow[] rows = (DataSetDataSet.DataSetInputVariableRow[])_dataSetDS.DataSetInputVariable.Select(filter, string.Empty, DataViewRowState.CurrentRows);
			return rows.Length > 0;
		}

		private void DeleteOutputVariableChildren(int dataSetOutputVariableId)
		{
			// Every child row is gathered before anything is deleted, so the lookups all see the
			// table as it was on entry.
			DataSetDataSet.DataSetOutputVariableRow outputRow = GetOutputVariableRow(dataSetOutputVariableId);
			IList inputRows = GetAllInputVariableRows(dataSetOutputVariableId, true);
			IList intervalRows = GetIntervalRows(dataSetOutputVariableId, true);
			DataSetDataSet.RecodedVariableValueRow[] recodedVariableValueRows = GetRecodedVariableValueRows(dataSetOutputVariableId);
			DataSetDataSet.RecodedVariableValueElementRow[] recodedVariableValueElementRows = GetRecodedVariableValueElementRows(dataSetOutputVariableId);

			DeleteOutputVariableRowAndAdjustDisplayOrders(outputRow);
			foreach (DataSetDataSet.DataSetInputVariableRow inputRow in inputRows)
            {
				// Rows gathered from the Original version may already be deleted, and Delete is
				// not called on those.
				if (inputRow.RowState != DataRowState.Deleted)
				{
					inputRow.Delete();
				}
				// AcceptChanges on a deleted row removes it from the table. A row added since the
				// last accept is detached by Delete alone and fails this check.
				if (inputRow.RowState == DataRowState.Deleted)
				{
					inputRow.AcceptChanges();
				}
			}
			foreach (DataSetDataSet.DataSetIntervalRow intervalRow in intervalRows)
            {
				// After deletion the child rows are removed from their tables, while the output
				// row itself stays in Deleted state.
				intervalRow.Delete();
				if (intervalRow.RowState == DataRowState.Deleted)
				{
					intervalRow.AcceptChanges();
				}
			}
			foreach (DataSetDataSet.RecodedVariableValueRow recodedVariableValueRow in recodedVariableValueRows)
            {
				recodedVariableValueRow.Delete();
				if (recodedVariableValueRow.RowState == DataRowState.Deleted)
				{
					recodedVariableValueRow.AcceptChanges();
				}
			}
			foreach (DataSetDataSet.RecodedVariableValueElementRow recodedVariableValueElementRow in recodedVariableValueElementRows)
            {
				recodedVariableValueElementRow.Delete();
				if (recodedVariableValueElementRow.RowState == DataRowState.Deleted)
				{
					recodedVariableValueElementRow.AcceptChanges();
				}
			}
		}

		private void DeleteOutputVariableRowAndAdjustDisplayOrders(DataSetDataSet.DataSetOutputVariableRow outputRow)
        {
			// Delete position 2 among 1, 2, 3, 4: the rows at 3 and 4 drop to 2 and 3, so the
			// positions stay contiguous.
			short deletedDisplayOrder = outputRow.DisplayOrder;
			outputRow.Delete();
			foreach (DataSetDataSet.DataSetOutputVariableRow row in _dataSetDS.DataSetOutputVariable)
            {
				// Rows before the deleted position keep their order.
				if (row.RowState != DataRowState.Deleted && row.DisplayOrder > deletedDisplayOrder)
                {
					row.DisplayOrder--;
				}
			}
		}

		private IList GetIntervalRows(int dataSetOutputVariableId, bool includeDeletedRows)
        {
			IList rows = new ArrayList();
			foreach (DataSetDataSet.DataSetIntervalRow row in _dataSetDS.DataSetInterval)
            {
				if (row.RowState == DataRowState.Deleted)
                {
					// Same Original-version read as for input rows, since a deleted row has no
					// current value.
					if (includeDeletedRows && dataSetOutputVariableId == (int)row["DataSetOutputVariableId", DataRowVersion.Original])
                    {
						rows.Add(row);
					}
                }
                else if (row.DataSetOutputVariableId == dataSetOutputVariableId)
                {
					rows.Add(row);
				}
			}
			return rows;
		}

		private DataSetDataSet.RecodedVariableValueRow[] GetRecodedVariableValueRows(int dataSetOutputVariableId)
        {
			string filter = "DataSetOutputVariableId=" + dataSetOutputVariableId;
			// This Select overload returns current rows only.
			DataSetDataSet.RecodedVariableValueRow[] rows = (DataSetDataSet.RecodedVariableValueRow[])_dataSetDS.RecodedVariableValue.Select(filter);
			return rows;
		}

		private DataSetDataSet.RecodedVariableValueElementRow[] GetRecodedVariableValueElementRows(int dataSetOutputVariableId)
        {
			string filter = "DataSetOutputVariableId=" + dataSetOutputVariableId;
			// Element rows are matched by output id directly, not through their value rows.
			DataSetDataSet.RecodedVariableValueElementRow[] rows = (DataSetDataSet.RecodedVariableValueElementRow[])_dataSetDS.RecodedVariableValueElement.Select(filter);
			return rows;
		}

		private DataSetDataSet.DataSetOutputVariableRow FindPriorOutputVariableRow(short displayOrder)
        {
			// Below 5 among rows 1, 3, 4: the descending sort makes row 4 first, the nearest lower
			// position.
			string filter = "DisplayOrder < " + displayOrder;
			string sort = "DisplayOrder DESC";
			DataRow[] rows = _dataSetDS.DataSetOutputVariable.Select(filter, sort, DataViewRowState.CurrentRows);
			if (rows.Length > 0)
            {
				return (DataSetDataSet.DataSetOutputVariableRow)rows[0];
			}
			return null;
		}

		private DataSetDataSet.DataSetOutputVariableRow FindNextOutputVariableRow(short displayOrder)
        {
			// Above 2 among rows 1, 2, 4, 7: the ascending sort makes row 4 first, the nearest
			// higher position.
			string filter = "DisplayOrder > " + displayOrder;
			string sort = "DisplayOrder  ASC";
			DataRow[] rows = _dataSetDS.DataSetOutputVariable.Select(filter, sort, DataViewRowState.CurrentRows);
			if (rows.Length > 0)
            {
				return (DataSetDataSet.DataSetOutputVariableRow)rows[0];
			}
			return null;
		}

		private void AdjustIsExportablePropertyOnSystemVariables(bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable)
        {
			// When every category is exportable there is nothing to lower.
			if (isReferenceIdExportable && isNameExportable && isProjectSpecificIdExportable)
            {
				return;
			}
			string filter = "{0} IN ({1}, {2}, {3}, {4}, {5})";
			// int.MinValue fills the slot of each exportable category, so the IN list keeps five
			// entries but matches only non-exportable system variables. The name flag covers first
			// name, last name and middle initial together.
			filter = string.Format(filter, "SystemVariableId", isReferenceIdExportable? int.MinValue : SystemVariableEnum.ReferenceId.IntValue, 
				isNameExportable? int.MinValue : SystemVariableEnum.FirstName.IntValue, isNameExportable? int.MinValue : SystemVariableEnum.LastName.IntValue, 
				isNameExportable? int.MinValue : SystemVariableEnum.MiddleInitial.IntValue, isProjectSpecificIdExportable? int.MinValue : SystemVariableEnum.ProjectSpecificId.IntValue);
			DataRow[] rows = _dataSetDS.DataSetInputVariable.Select(filter);
			foreach (DataRow dsRow in rows)
            {
				DataSetDataSet.DataSetInputVariableRow row = (DataSetDataSet.DataSetInputVariableRow)dsRow;
				// The state before the edit is captured so it can be restored below.
				DataRowState priorState = row.RowState;
				row.IsExportable = false;
				if (priorState == DataRowState.Unchanged)
                {
					// A row that was Unchanged goes back to Unchanged, so lowering the flag is not
					// treated as an edit to save. Added or modified rows keep their state.
					row.AcceptChanges();
				}
			}

		}

		internal void PopulateChildObjectDictionaries(bool haveNormalVariables)
        {
			// Existing wrappers are discarded, since they are rebuilt from the rows below.
			_calculatedVariables.Clear();
			_recodedVariables.Clear();
			if (!haveNormalVariables)
            {
				_normalVariables.Clear();
			}

			foreach (DataSetDataSet.DataSetOutputVariableRow outputRow in _dataSetDS.DataSetOutputVariable)
            {
				if (outputRow.RowState != DataRowState.Deleted)
				{
					int dataSetOutputVariableId = outputRow.DataSetOutputVariableId;
					// CALCULATION and DESCRIPTIVE output rows both become CalculatedVariable
					// objects.
					if (outputRow.OutputVariableTypeId == (int)OutputVariableType.CALCULATION
						|| outputRow.OutputVariableTypeId == (int)OutputVariableType.DESCRIPTIVE)
					{
						int key = dataSetOutputVariableId;
						CalculatedVariable calcVar = new CalculatedVariable(_userId, outputRow, this);
						_calculatedVariables.Add(key,calcVar);
					}
                    else if (outputRow.OutputVariableTypeId == (int)OutputVariableType.RECODED)
                    {
						int key = dataSetOutputVariableId;
						RecodedVariable recodedVar = new RecodedVariable(_userId, outputRow, this);
						_recodedVariables.Add(key, recodedVar);
					}
                    else if (outputRow.OutputVariableTypeId == (int)OutputVariableType.NORMAL
						|| outputRow.OutputVariableTypeId == (int)OutputVariableType.VARIABLE_NUMERIC_CALCULATION)
                    {
						// When the normal dictionary was supplied ready-made, normal and
						// numeric-calculation rows are not wrapped again. Rows of any other type
						// id are not put in any dictionary.
						if (!haveNormalVariables)
                        {
							DataSetDataSet.DataSetInputVariableRow[] rows = GetCurrentInputVariableRows(dataSetOutputVariableId);
							DataSetObjectVariable variable;
							if (outputRow.OutputVariableTypeId == (int)OutputVariableType.NORMAL)
                            {
								// The explicit SqlInt32-to-int conversion throws if ProjectId is
								// null.
								variable = new DataSetObjectNormalVariable(_userId, (int) ProjectId, _dataSetDS, outputRow, rows, IsForDataEntryIntervals());
							}
                            else
                            {
								variable = new DataSetObjectNumericCalculationVariable(_userId, _dataSetDS, outputRow, rows, IsForDataEntryIntervals());
							}
							// Stored with the variable as its own key, matching the CreateKey
							// lookups used elsewhere.
							_normalVariables.Add(variable, variable);
						}
					}
				}
			}
		}

		private void CopyCalculatedVariable(CalculatedVariable original)
        {
			// The copy is created and registered under its new output id before any field is
			// filled in.
			CalculatedVariable copy = CreateNewCalculatedVariable();
			// Unique names are picked by searching the existing output rows.
			copy.DisplayName = GetCalculatedVariableDisplayNameForCopy(original.DisplayName);
			copy.DataExportName = GetCalculatedVariableExportNameForCopy(original.DataExportName);
			copy.Description = original.Description;
			copy.IncludeMissingValues = original.IncludeMissingValues;
			copy.ApplyIntervalsMethod = original.ApplyIntervalsMethod;
			copy.ScriptLanguage = original.ScriptLanguage;
			copy.Expression = original.Expression;
			copy.UserDefinedFunctions = original.UserDefinedFunctions;

			// Every input row of the original is duplicated under the copy's output id, and each
			// copy is marked as used in the calculation.
			DataView inputVariables = original.InputVariablesDataView;
			foreach (DataRowView drv in inputVariables)
            {
				DataSetDataSet.DataSetInputVariableRow origRow = (DataSetDataSet.DataSetInputVariableRow)drv.Row;
				DataSetDataSet.DataSetInputVariableRow newRow = _dataSetDS.DataSetInputVariable.NewDataSetInputVariableRow();
				newRow.DataSetId = (int) DataSetId;
				newRow.DataSetOutputVariableId = (int) copy.DataSetOutputVariableId;
				newRow.VariableTypeId = origRow.VariableTypeId;
				newRow.CategoryId = origRow.CategoryId;
				if (!origRow.IsVariableIdNull())
                {
					newRow.VariableId = origRow.VariableId;
				}
				if (!origRow.IsSystemVariableIdNull())
                {
					newRow.SystemVariableId = origRow.SystemVariableId;
				}
				newRow.DisplayName = origRow.DisplayName;
				newRow.DataSetVariableAlias = origRow.DataSetVariableAlias;
				newRow.IsInCalculation = true;
				// IntervalName is copied whenever either interval id is present.
				if (!origRow.IsIntervalIdNull())
                {
					newRow.IntervalId = origRow.IntervalId;
					newRow.IntervalName = origRow.IntervalName;
				}
				if (!origRow.IsOutputIntervalIdNull())
                {
					newRow.OutputIntervalId = origRow.OutputIntervalId;
					newRow.IntervalName = origRow.IntervalName;
				}
				newRow.LastUpdateUserId = _userId;

				_dataSetDS.DataSetInputVariable.AddDataSetInputVariableRow(newRow);
			}
			// Intervals are copied row by row, keeping whichever interval id the original had.
			foreach (DataSetDataSet.DataSetIntervalRow originalRow in original.GetIntervalRows())
            {
				DataSetDataSet.DataSetIntervalRow newRow = _dataSetDS.DataSetInterval.NewDataSetIntervalRow();
				newRow.DataSetId = (int) DataSetId;
				newRow.DataSetOutputVariableId = (int) copy.DataSetOutputVariableId;
				if (!originalRow.IsIntervalIdNull())
                {
					newRow.IntervalId = originalRow.IntervalId;
				}
				if (!originalRow.IsOutputIntervalIdNull())
                {
					newRow.OutputIntervalId = originalRow.OutputIntervalId;
				}
				newRow.LastUpdateUserId = _userId;
				_dataSetDS.DataSetInterval.AddDataSetIntervalRow(newRow);
			}
			// Recoded values are recreated through the copy, so they get new rows tied to the
			// copy's id.
			foreach (RecodedVariableValue origValue in original.RecodedVariableValues.Values)
            {
				RecodedVariableValue newValue = copy.CreateNewRecodedVariableValue();
				newValue.DisplayOrder = origValue.DisplayOrder;
				newValue.DisplayName = origValue.DisplayName;
				newValue.CodedVariableValue = origValue.CodedVariableValue;
				newValue.IsMissingValue = origValue.IsMissingValue;
			}
		}

		private void CopyRecodedVariable(RecodedVariable original)
        {
			int variableId = original.Variable.VariableId;
			// The copy recodes the same source variable, in the same category, as the original.
			RecodedVariable copy = CreateRecodedVariable(variableId, original.Category);
			copy.DisplayName = GetCalculatedVariableDisplayNameForCopy(original.DisplayName);
			copy.DataExportName = GetCalculatedVariableExportNameForCopy(original.DataExportName);
			copy.Description = original.Description;
			copy.IncludeMissingValues = original.IncludeMissingValues;
			copy.ApplyIntervalsMethod = original.ApplyIntervalsMethod;
			copy.Expression = original.Expression;
			copy.UserDefinedFunctions = original.UserDefinedFunctions;

			foreach (DataSetDataSet.DataSetIntervalRow originalRow in original.GetIntervalRows())
            {
				DataSetDataSet.DataSetIntervalRow newRow = _dataSetDS.DataSetInterval.NewDataSetIntervalRow();
				newRow.DataSetId = (int)DataSetId;
				newRow.DataSetOutputVariableId = (int)copy.DataSetOutputVariableId;
				if (!originalRow.IsIntervalIdNull())
                {
					newRow.IntervalId = originalRow.IntervalId;
				}
				if (!originalRow.IsOutputIntervalIdNull())
                {
					newRow.OutputIntervalId = originalRow.OutputIntervalId;
				}
				newRow.LastUpdateUserId = _userId;
				_dataSetDS.DataSetInterval.AddDataSetIntervalRow(newRow);
			}
			foreach (RecodedVariableValue origValue in original.RecodedVariableValues.Values)
            {
				RecodedVariableValue newValue = copy.CreateNewRecodedVariableValue();
				newValue.CodedVariableValue = origValue.CodedVariableValue;
				newValue.DisplayName = origValue.DisplayName;
				newValue.DisplayOrder = origValue.DisplayOrder;
				newValue.IsMissingValue = origValue.IsMissingValue;
				foreach (DataSetDataSet.RecodedVariableValueElementRow origElementRow in origValue.GetRecodedValueElementRows)
                {
					// The copy's variable type picks the element kind: numeric variables copy
					// begin/end ranges, all others copy pick-list elements by id, name and value.
					if (copy.VariableTypeId.Value == VariableType.NUMERIC.IntValue)
                    {
						newValue.AddRecodedVariableNumericElement(origElementRow.BeginValue, origElementRow.EndValue);
                    }
                    else
                    {
						string valuePickListElementDisplayName = origElementRow.VariablePickListElementDisplayName;
						newValue.AddRecodedValuePickListElement(origElementRow.VariablePickListElementId, valuePickListElementDisplayName, origElementRow.VariablePickListElementValue);
					}
				}
			}
		}

		private string GetCalculatedVariableDisplayNameForCopy(string nameOfCopiedCalculatedVariable)
        {
			// Get unique name
			string newDisplayName;
			int copyNumber = 0;
			// Tries "Copy of X", then "Copy (2) of X", "Copy (3) of X" and so on until no current
			// output row has that display name.
			do
            {
				copyNumber++;
				newDisplayName = "Copy of " + nameOfCopiedCalculatedVariable;
				if (copyNumber > 1)
                {
					newDisplayName = "Copy (" + copyNumber + ") of " + nameOfCopiedCalculatedVariable;
				}
				// Single quotes are doubled so a name containing an apostrophe does not break the
				// quoted literal in the filter expression.
				string outputVarName = StringUtils.EscapeSingleQuoteForSql(newDisplayName);
				string filter = "DisplayName = '" + outputVarName + "'";
				DataRow[] rows = _dataSetDS.DataSetOutputVariable.Select(filter);
				if (rows.Length == 0)
                {
					break;
				}
			}
            while (true);
			return newDisplayName;
		}

		private string GetCalculatedVariableExportNameForCopy(string exportNameOfCopiedCalculatedVariable)
        {
			string exportName;
			// Uses up to the first four characters plus a counter: "weight" gives "weig1", then
			// "weig2" if that is taken; an empty name gives "1", "2", and so on.
			int length = Math.Min(4, exportNameOfCopiedCalculatedVariable.Length);
			string stringPrefix = exportNameOfCopiedCalculatedVariable.Substring(0, length);
			int copyNumber = 0;
			do
            {
				copyNumber++;
				exportName = stringPrefix + copyNumber;
				string outputVarExportName = StringUtils.EscapeSingleQuoteForSql(exportName);
				// Only export names on output rows are checked; deleted rows are not seen by this
				// Select overload.
				string filter = "DataExportName = '" + outputVarExportName + "'";
				DataRow[] rows = _dataSetDS.DataSetOutputVariable.Select(filter);
				if (rows.Length == 0)
                {
					break;
				}
			}
            while (true);
			return exportName;
		}

		private void RemoveVariable(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
        {
			// An interval-category variable needs an interval id.
			if (intervalId.IsNull && category == VariableGroupCategory.INTERVAL)
            {
				throw new CodeException("Must provide an interval when removing interval variables");
			}
			DataSetObjectVariable key = DataSetObjectVariable.CreateKey(entityId, entityType, category);
			DataSetObjectVariable variable = (DataSetObjectVariable)_normalVariables[key];
			if (variable == null)
            {
				return;
			}
			// With at most one interval left, the whole variable goes, with its rows; otherwise
			// only the given interval is removed from it.
			if (variable.IntervalCount() <= 1)
            {
				_normalVariables.Remove(variable);
				DeleteOutputVariableChildren(variable.DataSetOutputVariableId);
				return;
			}
			variable.RemoveInterval((SqlInt32)intervalId.Value);
		}

		private bool ContainsVariable(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
        {
			if (intervalId.IsNull && category == VariableGroupCategory.INTERVAL)
            {
				throw new CodeException("Must provide an interval when looking for interval variables");
			}
			DataSetObjectVariable key = DataSetObjectVariable.CreateKey(entityId, entityType, category);
			DataSetObjectVariable variable = (DataSetObjectVariable)_normalVariables[key];
			if (variable == null)
            {
				return false;
			}
			// For non-interval categories the key alone answers the question; interval variables
			// must also hold the given interval.
			if (category != VariableGroupCategory.INTERVAL)
            {
				return true;
			}
			if (variable.DoesIntervalExist(intervalId.Value))
            {
				return true;
			}
			return false;
		}

		private void AddNewVariable(int entityId, EntityType entityType, VariableType variableType, VariableGroupCategory category,
			string displayName, SqlInt32 intervalId, string intervalName)
        {
			if (intervalId.IsNull && category == VariableGroupCategory.INTERVAL)
            {
				throw new CodeException("Must provide an interval to add interval variables");
			}
			DataSetObjectVariable key = DataSetObjectVariable.CreateKey(entityId, entityType, category);
			DataSetObjectVariable variable = (DataSetObjectVariable)_normalVariables[key];
			// An existing non-interval variable, or an interval variable already holding this
			// interval, means there is nothing to add.
			if (variable != null)
            {
				if (category != VariableGroupCategory.INTERVAL)
                {
					return;
				}
				if (variable.DoesIntervalExist(intervalId.Value))
                {
					return;
				}
			}
			if (variable == null)
            {
				// New variables go after the current last position, e.g. after 1..4 the new one
				// gets 5.
				short displayOrder = (short)(MaxDisplayOrder() + 1);
				// NUMERIC_CALCULATION types get the numeric-calculation wrapper; every other type
				// gets the normal wrapper.
				if (variableType == VariableType.NUMERIC_CALCULATION)
                {
					variable = new DataSetObjectNumericCalculationVariable(_userId, (int) DataSetId, entityId, entityType, displayOrder, displayName, category, intervalId, intervalName, _dataSetDS, IsForDataEntryIntervals());
				}
                else
                {
					variable = new DataSetObjectNormalVariable(_userId, (int) ProjectId, (int) DataSetId, entityId, entityType, displayOrder, displayName, variableType, category, intervalId, intervalName, _dataSetDS, IsForDataEntryIntervals());
				}
				_normalVariables.Add(variable, variable);
			}
            else
            {
				// An existing interval variable gains the new interval instead of being created
				// again.
				variable.AddInterval(intervalId.Value, intervalName);
			}
		}

		#endregion

		#region IExportEntitySet Members

		public SqlInt32 DataSetId
        {
			// Header fields are read from and written to _thisRow through DataSetUtils. Each
			// setter also passes the LastUpdateUserId column and the user id.
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSetDS.DataSet.DataSetIdColumn);}
			set { DataSetUtils.SetIntValue(_thisRow, _dataSetDS.DataSet.DataSetIdColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public SqlInt32 ProjectId
        {
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSetDS.DataSet.ProjectIdColumn);}
			set { DataSetUtils.SetIntValue(_thisRow, _dataSetDS.DataSet.ProjectIdColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public SqlInt32 FilterId
        {
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSetDS.DataSet.FilterIdColumn);}
			set { DataSetUtils.SetIntValue(_thisRow, _dataSetDS.DataSet.FilterIdColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public SqlInt32 OutputIntervalGroupId
        {
			// A null value here makes the data set a data entry set, which IsForDataEntryIntervals
			// and the variable wrappers depend on.
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSetDS.DataSet.OutputIntervalGroupIdColumn);}
			set { DataSetUtils.SetIntValue(_thisRow, _dataSetDS.DataSet.OutputIntervalGroupIdColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public string IntervalGroupName
        {
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSetDS.DataSet.IntervalGroupNameColumn);}
			set { DataSetUtils.SetStringValue(_thisRow, _dataSetDS.DataSet.IntervalGroupNameColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public string DataSetName
        {
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSetDS.DataSet.DataSetNameColumn);}
			set { DataSetUtils.SetStringValue(_thisRow, _dataSetDS.DataSet.DataSetNameColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

		public bool IncludeOnlyEnrolledSubjects
        {
			get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSetDS.DataSet.IncludeOnlyEnrolledSubjectsColumn); }
			set { DataSetUtils.SetBooleanValue(_thisRow, _dataSetDS.DataSet.IncludeOnlyEnrolledSubjectsColumn, value, _dataSetDS.DataSet.LastUpdateUserIdColumn, _userId);}
		}

        public void AddVariable(IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
           // Study variables are keyed by their variable id with EntityType.STUDY_VARIABLE.
           AddNewVariable(variable.VariableId, EntityType.STUDY_VARIABLE, variable.VariableType, category,  variable.VariableName, intervalId, intervalName);
        }

        public void AddSystemVariable(IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
            // System variables share the id space only with their own entity type, so they never
            // clash with study variables of the same id.
            AddNewVariable(variable.VariableId, EntityType.SYSTEM_VARIABLE, variable.VariableType, category,  variable.VariableName, intervalId, intervalName);
        }

        public void AddMedication(int medicationId, string displayName)
        {
			// Medications are always NUMERIC, STUDY category, and have no interval.
			AddNewVariable(medicationId, EntityType.MEDICATION, VariableType.NUMERIC, VariableGroupCategory.STUDY, displayName, SqlInt32.Null, string.Empty);
		}

		public void AddMedicationDose(int medicationId, string displayName, SqlInt32 intervalId, string intervalName)
        {
			// Dose entries use INTERVAL category, so a null intervalId throws inside
			// AddNewVariable.
			AddNewVariable(medicationId, EntityType.MEDICATION, VariableType.NUMERIC, VariableGroupCategory.INTERVAL, displayName, intervalId, intervalName);
		}

		public void AddMedicationGroup(int medicationGroupId, string displayName)
        {
			AddNewVariable(medicationGroupId, EntityType.MEDICATION_GROUP, VariableType.NUMERIC, VariableGroupCategory.STUDY, displayName, SqlInt32.Null, string.Empty);
		}

		public void AddMedicationGroupDose(int medicationGroupId, string displayName, SqlInt32 intervalId, string intervalName)
        {
			AddNewVariable(medicationGroupId, EntityType.MEDICATION_GROUP, VariableType.NUMERIC, VariableGroupCategory.INTERVAL, displayName, intervalId, intervalName);
		}

        public bool ContainsVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // Checks for a study variable, and for interval variables also checks for the given
            // interval.
            return ContainsVariable(variableId, EntityType.STUDY_VARIABLE, intervalId, category);
        }

        public bool ContainsSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            return ContainsVariable(variableId, EntityType.SYSTEM_VARIABLE, intervalId, category);
        }

        public bool ContainsMedication(int medicationId)
        {
			// A medication with no interval is looked up in the STUDY category only.
			return ContainsVariable(medicationId, EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.STUDY);
		}

		public bool ContainsMedicationDose(int medicationId, SqlInt32 intervalId)
        {
			// A dose needs a non-null interval id, or the helper throws.
			return ContainsVariable(medicationId, EntityType.MEDICATION, intervalId, VariableGroupCategory.INTERVAL);
		}

		public bool ContainsMedicationGroup(int medicationGroupId)
        {
			return ContainsVariable(medicationGroupId, EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.STUDY);
		}

		public bool ContainsMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
			return ContainsVariable(medicationGroupId, EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.INTERVAL);
		}

		public void RemoveVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            // Removes the given interval, or the whole study variable when it has at most one
            // interval left.
            RemoveVariable(variableId, EntityType.STUDY_VARIABLE, intervalId, category);
        }

        public void RemoveSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
        {
            RemoveVariable(variableId, EntityType.SYSTEM_VARIABLE, intervalId, category);
        }

        public void RemoveMedication(int medicationId)
        {
			// Removing a medication deletes its output row and its child rows at once.
			RemoveVariable(medicationId, EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.STUDY);
		}

		public void RemoveMedicationDose(int medicationId, SqlInt32 intervalId)
        {
			RemoveVariable(medicationId, EntityType.MEDICATION, intervalId, VariableGroupCategory.INTERVAL);
		}

		public void RemoveMedicationGroup(int medicationGroupId)
        {
			RemoveVariable(medicationGroupId, EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.STUDY);
		}

		public void RemoveMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
			// Removes one dose interval from a medication group, or the whole variable when it is
			// the last one.
			RemoveVariable(medicationGroupId, EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.INTERVAL);
		}

		#endregion
	}
}
