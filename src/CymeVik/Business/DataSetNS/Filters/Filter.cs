/*
 * Wraps one FilterDataSet: a single FilterRow holds the filter's own fields, and FilterVariableRow
 * rows map an entity (variable, system variable, medication or medication group), with an optional
 * interval, to a generated alias of the form "V<n>". The public create methods choose an id column
 * and entity type and then call CreateAlias. CreateAlias uses FindFilterVariableRow to skip
 * duplicates and then assigns the lowest free alias. Setting RawWhereClause runs
 * FilterParsing.FilterProcessor over the text, passing this Filter, and stores the result in
 * WhereClause. Whether interval ids go to IntervalId or OutputIntervalId depends on whether
 * OutputIntervalGroupId is null, and this applies both when writing alias rows and when matching
 * them.
 */
using System;
using System.Data;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSetNS.Filters
{
	public sealed class Filter
	{
		/// <summary>
		/// Upper bound for the alias numbers that CreateDataSetVariableAlias tries (V1 through
		/// V250). Once all of them are taken, adding another alias throws.
		/// </summary>
		private const Int32 MaxNumberOfVariables = 250;

		private readonly Int32 _userId;
		private readonly FilterDataSet _filterDataSet;
		/// <summary>
		/// The filter's own row. The first two constructors set it to the row they create. The
		/// dataset constructor sets it to the first Filter row, or leaves it null when that table
		/// is empty. The string and boolean getters check for null; the int properties pass it
		/// straight to DataSetUtils.
		/// </summary>
		private readonly FilterDataSet.FilterRow _thisRow;

		/// <summary>
		/// Builds a filter with FilterId -1, an empty name and an empty where clause.
		/// OutputIntervalGroupId and IsForSubjectVariablesOnly are left unset, so the
		/// IsForSubjectVariablesOnly getter returns false.
		/// </summary>
		public Filter(Int32 userId, Int32 projectId)
		{
			_userId = userId;
			_filterDataSet = new FilterDataSet();

			FilterDataSet.FilterRow aRow = _filterDataSet.Filter.NewFilterRow();
			aRow.FilterId = -1;
			aRow.ProjectId = projectId;
			aRow.FilterName = String.Empty;
			aRow.WhereClause = String.Empty;
			aRow.LastUpdateUserId = _userId;

			_filterDataSet.Filter.AddFilterRow(aRow);
			_thisRow = aRow;
		} // constructor


		/// <summary>
		/// OutputIntervalGroupId is written only when a value is given, so passing null leaves the
		/// column unset. That setting decides which interval column every alias row of this filter
		/// uses.
		/// </summary>
		public Filter(
			Int32 userId,
			Int32 projectId,
			Boolean isForSubjectVariablesOnly,
			int? outputIntervalGroupId)
		{
			_userId = userId;
			_filterDataSet = new FilterDataSet();

			FilterDataSet.FilterRow aRow = _filterDataSet.Filter.NewFilterRow();
			aRow.FilterId = -1;
			aRow.ProjectId = projectId;
			if (outputIntervalGroupId != null)
			{
				aRow.OutputIntervalGroupId = (int) outputIntervalGroupId;
			}
			aRow.IsForSubjectVariablesOnly = isForSubjectVariablesOnly;
			aRow.FilterName = String.Empty;
			aRow.WhereClause = String.Empty;
			aRow.LastUpdateUserId = _userId;

			_filterDataSet.Filter.AddFilterRow(aRow);
			_thisRow = aRow;
		} // constructor


		/// <summary>
		/// Uses the passed dataset itself rather than building a new one. The exportable flags are
		/// adjusted first, and then EntityId and EntityTypeId are recomputed on every alias row.
		/// </summary>
		public Filter(Int32 userId, FilterDataSet filterDs, Boolean isReferenceIdExportable, Boolean isNameExportable)
		{
			_userId = userId;
			_filterDataSet = filterDs;
			if (filterDs.Filter.Count > 0)
			{
				_thisRow = filterDs.Filter[0];
			}

			AdjustIsExportablePropertyOnSystemVariables(isReferenceIdExportable, isNameExportable);
			SetDerivedValuesOnVariableAliasRows();
		} // constructor


		public void CreateVariableAlias(
			int entityId,
			VariableType variableType,
			VariableGroupCategory category,
			string displayName,
			int? intervalId,
			string intervalName)
		{
			DataColumn idColumn = _filterDataSet.FilterVariable.VariableIdColumn;
			DataSetExportableEntityType entityType = DataSetExportableEntityType.Variable;
			// System variable ids arrive through the same entityId argument, so IsSystemVariable
			// routes them to SystemVariableIdColumn and the SystemVariable type.
			// DoesVariableAliasExist makes the same choice, so lookups match what was created.
			if (SystemVariableEnum.IsSystemVariable(entityId))
			{
				idColumn = _filterDataSet.FilterVariable.SystemVariableIdColumn;
				entityType = DataSetExportableEntityType.SystemVariable;
			}

			CreateAlias(entityId, idColumn, entityType, variableType, category, displayName, intervalId, intervalName);
		} // method


		public void CreateMedicationAlias(
			int entityId,
			VariableType variableType,
			VariableGroupCategory category,
			string displayName,
			int? intervalId,
			string intervalName)
		{
			DataColumn idColumn = _filterDataSet.FilterVariable.MedicationIdColumn;
			CreateAlias(entityId, idColumn, DataSetExportableEntityType.Medication, variableType, category, displayName, intervalId, intervalName);
		} // method


		public void CreateMedicationGroupAlias(
			int entityId,
			VariableType variableType,
			VariableGroupCategory category,
			String displayName,
			Int32? intervalId,
			string intervalName)
		{
			DataColumn idColumn = _filterDataSet.FilterVariable.MedicationGroupIdColumn;
			CreateAlias(entityId, idColumn, DataSetExportableEntityType.MedicationGroup, variableType, category, displayName, intervalId, intervalName);
		} // method


		/// <summary>
		/// Throws when no live row matches. Because FindFilterVariableRow skips rows in the Deleted
		/// state, deleting the same alias twice also throws on the second call.
		/// </summary>
		public void DeleteAlias(Int32 entityId, DataSetExportableEntityType entityType, Int32? intervalId)
		{
			FilterDataSet.FilterVariableRow aliasRow = FindFilterVariableRow(entityId, entityType, intervalId);
			if (aliasRow == null)
			{
				throw new Exception("Could not find " + entityType + " with id: " + entityId + ", IntervalId: " + intervalId);
			}
			aliasRow.Delete();
		} // method


		public Boolean DoesMedicationAliasExist(Int32 entityId, Int32? intervalId)
		{
			return DoesAliasExist(entityId, DataSetExportableEntityType.Medication, intervalId);
		} // method
		
		
		public Boolean DoesMedicationGroupAliasExist(Int32 entityId, Int32? intervalId)
		{
			return DoesAliasExist(entityId, DataSetExportableEntityType.MedicationGroup, intervalId);
		} // method


		/// <summary>
		/// Routes system variable ids exactly as CreateVariableAlias does; otherwise a system
		/// variable alias would be searched for under the Variable type and never found.
		/// </summary>
		public Boolean DoesVariableAliasExist(Int32 entityId, Int32? intervalId)
		{
			DataSetExportableEntityType entityType = DataSetExportableEntityType.Variable;
			if (SystemVariableEnum.IsSystemVariable(entityId))
			{
				entityType = DataSetExportableEntityType.SystemVariable;
			}
			return DoesAliasExist(entityId, entityType, intervalId);
		} // method


		public FilterDataSet FilterDataSet
		{
			get { return _filterDataSet; }
		} // property
		

		public Int32 FilterId
		{
			// CreateAlias copies this value into each new alias row's FilterId, so alias rows
			// added after the constructor carry whatever FilterId holds at that moment. Each
			// setter here passes the LastUpdateUserId column and _userId to DataSetUtils together
			// with the value.
			get { return DataSetUtils.GetIntValue(_thisRow, _filterDataSet.Filter.FilterIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _filterDataSet.Filter.FilterIdColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public Int32 ProjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _filterDataSet.Filter.ProjectIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _filterDataSet.Filter.ProjectIdColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public Int32? OutputIntervalGroupId
		{
			get { return DataSetUtils.GetNullableIntValue(_thisRow, _filterDataSet.Filter.OutputIntervalGroupIdColumn); }
			set { DataSetUtils.SetIntValue(_thisRow, _filterDataSet.Filter.OutputIntervalGroupIdColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public String IntervalGroupName
		{
			get { return (_thisRow != null && !_thisRow.IsIntervalGroupNameNull()) ? _thisRow.IntervalGroupName : null; }
			set { DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.IntervalGroupNameColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public Boolean IsForSubjectVariablesOnly
		{
			// Returns false when there is no row or when the column is DBNull.
			get { return (_thisRow != null && !_thisRow.IsIsForSubjectVariablesOnlyNull() && _thisRow.IsForSubjectVariablesOnly); }
			set { DataSetUtils.SetBooleanValue(_thisRow, _filterDataSet.Filter.IsForSubjectVariablesOnlyColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public String FilterName
		{
			get { return (_thisRow != null && !_thisRow.IsFilterNameNull()) ? _thisRow.FilterName : null; }
			set { DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.FilterNameColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public String Description
		{
			get { return (_thisRow != null && !_thisRow.IsDescriptionNull()) ? _thisRow.Description : null; }
			set { DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.DescriptionColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public String WhereClause
		{
			get { return (_thisRow != null && !_thisRow.IsWhereClauseNull()) ? _thisRow.WhereClause : null; }
			// Has a private setter so that only the RawWhereClause setter writes it, keeping the
			// processed clause tied to the raw text.
			private set { DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.WhereClauseColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId); }
		} // property


		public String RawWhereClause
		{
			get { return (_thisRow != null && !_thisRow.IsRawWhereClauseNull()) ? _thisRow.RawWhereClause : null; }
			set
			{
				// A null or empty value clears both the raw and the processed clause to null; no
				// processing is run.
				if (String.IsNullOrEmpty(value))
				{
					DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.RawWhereClauseColumn, null, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId);
					WhereClause = null;
				} // if blank
				else
				{
					DataSetUtils.SetStringValue(_thisRow, _filterDataSet.Filter.RawWhereClauseColumn, value, _filterDataSet.Filter.LastUpdateUserIdColumn, _userId);
					// The raw text is stored before processing, so if ProcessFilter throws,
					// RawWhereClause already holds the new text while WhereClause keeps its
					// previous value.
					var filterProcessor = new FilterParsing.FilterProcessor(this);
					WhereClause = filterProcessor.ProcessFilter(value);
				} // else not blank			 
			} // set
		} // property


		public String DisplayWhereClause
		{
			get { return _thisRow?.DisplayWhereClause; }
		} // property



		/// <summary>
		/// True when no output interval group is set. In that case alias intervals are read from
		/// and written to IntervalId; otherwise they use OutputIntervalId.
		/// </summary>
		private bool IsForDataEntryIntervals
		{
			get { return OutputIntervalGroupId == null; }
		}


		/// <summary>
		/// Tries V1, V2 and so on in order, using DataTable.Select, and returns the first name no
		/// current row has. For example, with V1 and V3 in use it returns V2. Select skips deleted
		/// rows, so a deleted alias's name can be handed out again. It is called after the new row
		/// is added, but that row's alias is still unset and so matches nothing.
		/// </summary>
		private String CreateDataSetVariableAlias()
		{
			for (Int32 z = 1; z <= MaxNumberOfVariables; ++z)
			{
				String where = "DataSetVariableAlias = 'V" + z + "'";
				if (_filterDataSet.FilterVariable.Select(where).Length == 0)
				{
					return "V" + z;
				}
			} // for each number

			// Reports the limit through a CymeVikException carrying the FilterHasTooManyVariables
			// code and the maximum count.
			string message = "No Variable Alias available. Only allowed to have " + MaxNumberOfVariables + " aliases.";
			Common.Core.Errors.CymeVikError anError = Common.Core.Errors.ErrorDefinition.General.UnexpectedError.ToError(message);
			var vm = new Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.FilterHasTooManyVariables, MaxNumberOfVariables);
			throw new CymeVikException(message, anError, vm);
		} // method


		private Boolean DoesAliasExist(Int32 entityId, DataSetExportableEntityType entityType, Int32? intervalId)
		{
			FilterDataSet.FilterVariableRow row = FindFilterVariableRow(entityId, entityType, intervalId);

			if (row == null)
			{
				return false;
			}
			return true;
		} // method


		/// <summary>
		/// Linear scan that returns the first live row matching entity id, entity type and
		/// interval, or null. Deleted rows must be skipped because reading their column values
		/// throws in ADO.NET.
		/// </summary>
		private FilterDataSet.FilterVariableRow FindFilterVariableRow(Int32 entityId, DataSetExportableEntityType entityType, Int32? intervalId)
		{
			foreach (FilterDataSet.FilterVariableRow row in _filterDataSet.FilterVariable)
			{
				// Skip deleted rows
				if (row.RowState == DataRowState.Deleted)
				{
					continue;
				}


				// Find entity type
				DataSetExportableEntityType localEntityType = DetermineEntityType(row);
				Int32 localEntityId = DetermineEntityId(row, localEntityType);

				// The stored interval is read whatever the caller passes, so a null intervalId
				// matches only rows stored without an interval.
				Int32? localIntervalId = null;
				// Uses the same column choice as CreateAlias, so an interval id is compared only
				// against the column it would have been written to.
				if (IsForDataEntryIntervals)
				{
					localIntervalId = (!row.IsIntervalIdNull()) ? (int?) row.IntervalId : null;
				} // if
				else
				{
					localIntervalId = (!row.IsOutputIntervalIdNull()) ? (int?)row.OutputIntervalId : null;
				} // else

				if (entityId == localEntityId && entityType == localEntityType && localIntervalId == intervalId)
				{
					return row;
				}
			} // for each row

			return null;
		} // method


		/// <summary>
		/// The type is the first non-null id column, checked in the order Variable, SystemVariable,
		/// Medication, MedicationGroup. A row with none of these set throws.
		/// </summary>
		private static DataSetExportableEntityType DetermineEntityType(FilterDataSet.FilterVariableRow filterVariableRow)
		{
			if (!filterVariableRow.IsVariableIdNull())
			{
				return DataSetExportableEntityType.Variable;
			}

			if (!filterVariableRow.IsSystemVariableIdNull())
			{
				return DataSetExportableEntityType.SystemVariable;
			}

			if (!filterVariableRow.IsMedicationIdNull())
			{
				return DataSetExportableEntityType.Medication;
			}

			if (!filterVariableRow.IsMedicationGroupIdNull())
			{
				return DataSetExportableEntityType.MedicationGroup;
			}

			throw new Exception("Have FilterVariableRow row without Id.");
		} // method


		/// <summary>
		/// Reads the id from the column matching the type that DetermineEntityType chose, so the
		/// two methods must keep the same set of types.
		/// </summary>
		private static int DetermineEntityId(FilterDataSet.FilterVariableRow row, DataSetExportableEntityType entityType)
		{
			if (entityType == DataSetExportableEntityType.Variable) return row.VariableId;
			if (entityType == DataSetExportableEntityType.SystemVariable) return row.SystemVariableId;
			if (entityType == DataSetExportableEntityType.Medication) return row.MedicationId;
			if (entityType == DataSetExportableEntityType.MedicationGroup) return row.MedicationGroupId;

			throw new Exception("Encountered unknown EntityType: " + entityType);
		}


		/// <summary>
		/// Returns without changes when the same entity, type and interval already exist, so
		/// repeated calls add only one row. The specific id column and the generic
		/// EntityId/EntityTypeId columns are both filled.
		/// </summary>
		private void CreateAlias(
			int entityId,
			DataColumn idColumn,
			DataSetExportableEntityType entityType,
			VariableType variableType,
			VariableGroupCategory category,
			string displayName,
			int? intervalId,
			string intervalName)
		{
			FilterDataSet.FilterVariableRow row = FindFilterVariableRow(entityId, entityType, intervalId);
			if (row != null)
			{
				return;
			}

			row = _filterDataSet.FilterVariable.NewFilterVariableRow();
			row.FilterId = FilterId;
			row[idColumn] = entityId;
			row.EntityId = entityId;
			row.EntityTypeId = (Int32) entityType;
			row.DisplayName = displayName;

			// The interval name is stored only together with an interval id; with a null
			// intervalId, intervalName is ignored.
			if (intervalId != null)
			{
				if (IsForDataEntryIntervals)
				{
					row.IntervalId = (int) intervalId;
				} // if
				else
				{
					row.OutputIntervalId = (int) intervalId;
				} // else
				row.IntervalName = intervalName;
			}

			row.CategoryId = (Int32)category;
			row.VariableTypeId = variableType.Id;
			row.LastUpdateUserId = _userId;
			row.LastUpdateDate = DateTime.Now;

			// ProjectId is copied onto the alias row only for medications; other entity types
			// leave it unset.
			if (entityType == DataSetExportableEntityType.Medication)
			{
				row.ProjectId = ProjectId;
			}

			// The row must be in the table before the alias is set; CreateDataSetVariableAlias
			// then finds it with a DBNull alias, which matches no 'V<n>' test.
			_filterDataSet.FilterVariable.AddFilterVariableRow(row);

			String alias = CreateDataSetVariableAlias();
			row.DataSetVariableAlias = alias;
		} // method


		/// <summary>
		/// Does nothing when both flags are true. Otherwise it builds an IN list in which each id
		/// that stays exportable is replaced by int.MinValue, so only the hidden ids are selected.
		/// For example, with reference ids allowed and names hidden, the list is (int.MinValue,
		/// FirstName, LastName, MiddleInitial).
		/// </summary>
		private void AdjustIsExportablePropertyOnSystemVariables(Boolean isReferenceIdExportable, Boolean isNameExportable)
		{
			if (isReferenceIdExportable && isNameExportable)
			{
				return;
			} // if

			String where = String.Format(
				"{0} IN ({1}, {2}, {3}, {4})",
				"SystemVariableId",
				isReferenceIdExportable ? int.MinValue : SystemVariableEnum.ReferenceId.IntValue,
				isNameExportable ? int.MinValue : SystemVariableEnum.FirstName.IntValue,
				isNameExportable ? int.MinValue : SystemVariableEnum.LastName.IntValue,
				isNameExportable ? int.MinValue : SystemVariableEnum.MiddleInitial.IntValue);

			FilterDataSet.FilterVariableRow[] rows = (FilterDataSet.FilterVariableRow[])_filterDataSet.FilterVariable.Select(where);
			foreach (FilterDataSet.FilterVariableRow aRow in rows)
			{ 
				DataRowState rowState = aRow.RowState;
				aRow.IsExportable = false;
				// Rows that were Unchanged are accepted again, so setting IsExportable does not
				// leave them Modified as a pending edit.
				if (rowState == DataRowState.Unchanged)
				{
					aRow.AcceptChanges();
				}
			} // foreach
		} // method


		/// <summary>
		/// Fills EntityId and EntityTypeId from whichever specific id column is set, so loaded rows
		/// can be matched the same way as created ones. Rows that were Unchanged are accepted again
		/// to stay Unchanged.
		/// </summary>
		private void SetDerivedValuesOnVariableAliasRows()
		{
			foreach (FilterDataSet.FilterVariableRow aRow in _filterDataSet.FilterVariable)
			{ 
				DataRowState rowState = aRow.RowState;
				
				// Save entity type and id from the row columns
				DataSetExportableEntityType entityType = DetermineEntityType(aRow);
				aRow.EntityId = DetermineEntityId(aRow, entityType);
				aRow.EntityTypeId = (Int32) entityType;

				if (rowState == DataRowState.Unchanged)
				{
					aRow.AcceptChanges();
				}
			} // foreach
		} // method


		
		

		#region Metadata

		/// <summary>
		/// Per-property metadata for Filter, exposed as one shared instance through Instance. The
		/// private constructor prevents any other instance from being created.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			} // property

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata FilterId = new PropertyMetadata("FilterId", true, null, typeof(Int32), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(Int32), false);
			public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(Int32), false);
			public PropertyMetadata IsForSubjectVariablesOnly = new PropertyMetadata("IsForSubjectVariablesOnly", true, null, typeof(Boolean), false);
			public PropertyMetadata FilterName = new PropertyMetadata("FilterName", true, 80, typeof(String), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 3000, typeof(String), false);
			public PropertyMetadata RawWhereClause = new PropertyMetadata("RawWhereClause", true, Int32.MaxValue, typeof(String), (object) null, (object) null);
			public PropertyMetadata WhereClause = new PropertyMetadata("WhereClause", true, Int32.MaxValue, typeof(String), (object) null, (object) null);
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

			private ClassMetadata()
			{
			} // constructor

		} // class ClassMetadata
		
		#endregion


		/// <summary>
		/// Every Filter returns the same shared ClassMetadata instance.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		} // property

	} // class Filter
} // namespace
