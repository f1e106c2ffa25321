using System;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;


namespace CymeVik.Business.Filters
{
    using Data = CymeVik.Data;
    /// <summary>
    /// <p>Filter holds all the information necessary to create, modify or export a filter.  Filter is 
    /// essentially a wrapper for FilterDataSet.</p>
    /// </summary>
    public sealed class Filter : CymeVik.Business.ExportEntity.IExportEntitySet
    {
        #region Constants

        /// <summary>
        /// This is the upper bound on items per filter, and also the highest alias number, V50.
        /// </summary>
        private const int MAX_NUMBER_OF_VARIABLES = 50;

        #endregion

        #region Private Variables

        private int _userId;
        private Data.Xsd.FilterDataSet _filterDataSet;
        private Data.Xsd.FilterDataSet.FilterRow _thisRow;

        #endregion


        /// <summary>Constructor.</summary>
        /// <param name="userId">User id of user creating this filter.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="isForSubjectVariablesOnly">True if is only for subect variables.</param>
        /// <param name="outputIntervalGroupId">
        /// The interval group id. If output filter, it is the intervalGroup.OutputIntervalGroupId, otherwise it is null.
        /// </param>
        public Filter(int userId, int projectId, bool isForSubjectVariablesOnly,
            SqlInt32 outputIntervalGroupId)
        {
            _userId = userId;
            _filterDataSet = new Data.Xsd.FilterDataSet();

            Data.Xsd.FilterDataSet.FilterRow thisRow = _filterDataSet.Filter.NewFilterRow();
            // -1 marks a filter that has not been saved yet. CreateFilterVariable copies it into
            // each item's FilterId.
            thisRow.FilterId = -1;

            thisRow.ProjectId = projectId;

            // A null group leaves the column null, which makes this a data-entry filter.
            if (!outputIntervalGroupId.IsNull)
            {
                thisRow.OutputIntervalGroupId = outputIntervalGroupId.Value;
            }

            thisRow.IsForSubjectVariablesOnly = isForSubjectVariablesOnly;

            thisRow.FilterName = string.Empty;
            thisRow.WhereClause = string.Empty;
            thisRow.LastUpdateUserId = _userId;

            _filterDataSet.Filter.AddFilterRow(thisRow);
            _thisRow = thisRow;
        }


        /// <summary>Constructor.</summary>
        /// <param name="userId">User id of user creating this filter.</param>
        /// <param name="filterDS">The filter DataSet.</param>
        /// <param name="isReferenceIdExportable">True if can write out Reference Id System Variable.</param>
        /// <param name="isNameExportable">True if can write out Name System Variable.</param>
        public Filter(int userId, Data.Xsd.FilterDataSet filterDS, bool isReferenceIdExportable,
            bool isNameExportable)
        {
            _userId = userId;

            // With an empty Filter table _thisRow stays null. The getters then return null or
            // false, and the setters and the Add methods cannot be used.
            if (filterDS.Filter.Count > 0)
            {
                _thisRow = filterDS.Filter[0];
            }
            _filterDataSet = filterDS;

            // Run on load so identifying subject fields are flagged as non-exportable before any
            // export reads the rows.
            AdjustIsExportablePropertyOnSystemVariables(isReferenceIdExportable, isNameExportable);
        }


        /// <summary>Deletes filter variable value from this Filter.</summary>
        /// <param name="entityId">The variable's, system variable's, medication's, medication group's Id to delete, based on entity type.</param>
        /// <param name="entityType">The EntityType to delete.</param>
        /// <param name="intervalId">Interval Id to delete.</param>
        /// <param name="category">The VariableGroupCategory to delete.</param>
        public void DeleteFilterVariableValue(int entityId, EntityType entityType, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            // Lookup uses the same matching rules as FindFilterVariableRow, including the interval
            // rule for non-dose rows. A missing item throws rather than being ignored.
            Data.Xsd.FilterDataSet.FilterVariableRow thisRow = FindFilterVariableRow(entityId, entityType,
                intervalId, category);

            if (thisRow == null)
            {
                string text = "Could not find " + entityType + " with id: " + entityId + ", IntervalId: " + intervalId;
                throw new CodeException(text);
            }
            // Delete marks a saved row as Deleted so the removal can be written back. A row added
            // since the last AcceptChanges is dropped at once. In both cases its alias becomes
            // free for reuse.
            thisRow.Delete();
        }

        /// <summary>Gets FilterDataSet object.</summary>
        public Data.Xsd.FilterDataSet FilterDataSet
        {
            get { return _filterDataSet; }
        }


        /// <summary>Gets DataView with Variable Alias and Name information.</summary>
        public DataView VariableAliasDataView
        {
            get
            {
                DataTable displayTable = new DataTable("DisplayTable");
                displayTable.Columns.Add(new DataColumn("EntityId", typeof(int)));
                displayTable.Columns.Add(new DataColumn("EntityTypeId", typeof(int)));
                displayTable.Columns.Add(new DataColumn("IntervalId", typeof(int)));
                displayTable.Columns.Add(new DataColumn("IntervalName", typeof(string)));
                displayTable.Columns.Add(new DataColumn("Type", typeof(string)));
                displayTable.Columns.Add(new DataColumn("CategoryId", typeof(string)));
                displayTable.Columns.Add(new DataColumn("DisplayName", typeof(string)));
                displayTable.Columns.Add(new DataColumn("DisplayOrder", typeof(Int16)));
                displayTable.Columns.Add(new DataColumn("DataSetVariableAlias", typeof(string)));
                displayTable.Columns.Add(new DataColumn("SortByData", typeof(int)));
                displayTable.Columns.Add(new DataColumn("IsExportable", typeof(bool)));

                DataRow newRow;
                EntityType entityType;
                VariableGroupCategory category;
                foreach (Data.Xsd.FilterDataSet.FilterVariableRow filterVariableRow in _filterDataSet.FilterVariable)
                {
                    // Deleted rows are left out, because their column values cannot be read in the
                    // current version.
                    if (filterVariableRow.RowState != DataRowState.Deleted)
                    {
                        newRow = displayTable.NewRow();

                        entityType = DetermineEntityType(filterVariableRow);
                        newRow["EntityId"] = DetermineEntityId(filterVariableRow, entityType);
                        newRow["EntityTypeId"] = (int)entityType;
                        category = (VariableGroupCategory)filterVariableRow.CategoryId;
                        newRow["Type"] = Business.DataSets.DataSetObjectUtil.DetermineEntityTypeNameToUse(entityType,
                            category);

                        // A null interval is shown as int.MinValue, because the display table
                        // column is a plain int.
                        newRow["IntervalId"] = filterVariableRow.IsIntervalIdNull() ?
                            int.MinValue : filterVariableRow.IntervalId;

                        newRow["IntervalName"] = filterVariableRow.IsIntervalNameNull() ?
                            string.Empty : filterVariableRow.IntervalName;

                        newRow["CategoryId"] = filterVariableRow.CategoryId;
                        newRow["DisplayName"] = filterVariableRow.DisplayName;
                        newRow["DataSetVariableAlias"] = filterVariableRow.DataSetVariableAlias;

                        // Sorting uses the numeric part of the alias, not the text, so V10 sorts
                        // after V9 and not after V1.
                        newRow["SortByData"] = Business.DataSets.DataSetObjectUtil.
                            GetNumericPortionOfVariableAlias(filterVariableRow.DataSetVariableAlias);

                        newRow["IsExportable"] = filterVariableRow.IsExportable;

                        displayTable.Rows.Add(newRow);
                    }
                }

                DataView dataView = new DataView(displayTable);
                dataView.Sort = "SortByData";

                return dataView;
            }
        }

        /// <summary>True if associated with one or more data entry interval.</summary>
        public bool IsForDataEntryIntervals()
        {
            // A filter with no output interval group is treated as a data-entry filter. This
            // choice also decides which interval column items use.
            if (OutputIntervalGroupId.IsNull)
            {
                return true;
            }
            return false;
        }

        #region Properties

        /// <summary>Gets and sets FilterId.</summary>
        public SqlInt32 FilterId
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsFilterIdNull())
                {
                    return _thisRow.FilterId;
                }
                else
                {
                    return SqlInt32.Null;
                }
            }
            set
            {
                // LastUpdateUserId is stamped only when the value really changed. The property
                // setters below follow the same rule.
                bool isChanged = DataSetUtils.SetIntValue(_thisRow, 
                    _filterDataSet.Filter.FilterIdColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets ProjectId.</summary>
        public SqlInt32 ProjectId
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsProjectIdNull())
                {
                    return _thisRow.ProjectId;
                }
                else
                {
                    return SqlInt32.Null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetIntValue(_thisRow,
                    _filterDataSet.Filter.ProjectIdColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets OutputIntervalGroupId.</summary>
        public SqlInt32 OutputIntervalGroupId
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsOutputIntervalGroupIdNull())
                {
                    return _thisRow.OutputIntervalGroupId;
                }
                else
                {
                    return SqlInt32.Null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetIntValue(_thisRow,
                    _filterDataSet.Filter.OutputIntervalGroupIdColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets IntervalGroupName. Used for reporting.</summary>
        public string IntervalGroupName
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsIntervalGroupNameNull())
                {
                    return _thisRow.IntervalGroupName;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetStringValue(_thisRow,
                    _filterDataSet.Filter.IntervalGroupNameColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets IsForSubjectVariablesOnly. True if is only for subect variables.</summary>
        public bool IsForSubjectVariablesOnly
        {
            get
            {
                // A null or missing value reads as false.
                return _thisRow != null && !_thisRow.IsIsForSubjectVariablesOnlyNull() && _thisRow.IsForSubjectVariablesOnly;
            }
            set
            {
                bool isChanged = DataSetUtils.SetBooleanValue(_thisRow,
                    _filterDataSet.Filter.IsForSubjectVariablesOnlyColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets FilterName.</summary>
        public string FilterName
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsFilterNameNull())
                {
                    return _thisRow.FilterName;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetStringValue(_thisRow,
                    _filterDataSet.Filter.FilterNameColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets WhereClause.</summary>
        public string WhereClause
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsWhereClauseNull())
                {
                    return _thisRow.WhereClause;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetStringValue(_thisRow,
                    _filterDataSet.Filter.WhereClauseColumn, value);

                if (isChanged)
                {
                    _thisRow.LastUpdateUserId = _userId;
                }
            }
        }


        /// <summary>Gets and sets RawWhereClause.</summary>
        public string RawWhereClause
        {
            get
            {
                if (_thisRow != null && !_thisRow.IsRawWhereClauseNull())
                {
                    return _thisRow.RawWhereClause;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                bool isChanged = DataSetUtils.SetStringValue(_thisRow,
                    _filterDataSet.Filter.RawWhereClauseColumn, value);

                if (isChanged)
                {
                    // RawWhereClause is the only setter that also writes another property.
                    // WhereClause is overwritten only when the raw text changed.
                    _thisRow.LastUpdateUserId = _userId;

                    //So new Raw Where Clause also gets applied to Where Clause.
                    WhereClause = value;
                }
            }
        }


        /// <summary>Gets WhereClause display text.</summary>
        public string DisplayWhereClause
        {
            get
            {
                if (_thisRow != null)
                {
                    return _thisRow.DisplayWhereClause;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region Variable Public Methods

        /// <summary>Adds a variable to the Filter (which is add it to the DataSet). The filter variable value
        /// must not already exist.</summary>
        /// <param name="variable">The variable value to add.</param>
        /// <param name="intervalId">The variable's interval id. Null if not a data entry interval.</param>
        /// <param name="intervalName">The interval name. Null if not needed.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to add.</param>
        public void AddVariable(Business.Variables.IVariable variable,
            SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.VariableIdColumn;
            CreateFilterVariable(variable.VariableId, idColumn, EntityType.Variable, variable.VariableType,
                category, variable.VariableName, intervalId, intervalName);
        }


        /// <summary>Adds a system variable to the Filter (which is add it to the DataSet). The filter system 
        /// variable value must not already exist.</summary>
        /// <param name="variable">The system variable value to add.</param>
        /// <param name="intervalId">The variable's interval id. Null if not a data entry interval.</param>
        /// <param name="intervalName">The interval name. Null if not needed.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to add.</param>
        public void AddSystemVariable(
            Business.Variables.IVariable variable,
            SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.SystemVariableIdColumn;
            CreateFilterVariable(variable.VariableId, idColumn, EntityType.SystemVariable, variable.VariableType,
                category, variable.VariableName, intervalId, intervalName);
        }


        /// <summary>Adds a medication to the Filter (which is add it to the DataSet). The filter medication
        /// value must not already exist.</summary>
        /// <param name="medicationId">The medication id.</param>
        /// <param name="displayName">The medication's display name.</param>
        public void AddMedication(int medicationId, string displayName)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.MedicationIdColumn;
            // Plain medication and medication group items are always numeric Data items without an
            // interval. The dose variants carry an interval.
            CreateFilterVariable(medicationId, idColumn, EntityType.Medication, VariableType.NUMERIC,
                VariableGroupCategory.Data, displayName, SqlInt32.Null, string.Empty);
        }


        /// <summary>Adds a medication dose to the Filter (which is add it to the DataSet). The filter medication
        /// dose value must not already exist.</summary>
        /// <param name="medicationId">The medication id.</param>
        /// <param name="displayName">The expression for medication's display name.</param>
        /// <param name="intervalId">The medication dose's interval id. Null if not a data entry interval.</param>
        /// <param name="intervalName">The interval name. Null if not needed.</param>
        public void AddMedicationDose(int medicationId, string displayName, SqlInt32 intervalId, string intervalName)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.MedicationIdColumn;
            CreateFilterVariable(medicationId, idColumn, EntityType.Medication, VariableType.NUMERIC,
                VariableGroupCategory.Dose, displayName, intervalId, intervalName);
        }


        /// <summary>Adds a medication group to the Filter (which is add it to the DataSet). The filter medication
        /// group value must not already exist.</summary>
        /// <param name="medicationGroupId">The medication group id.</param>
        /// <param name="displayName">The medication group's display name.</param>
        public void AddMedicationGroup(int medicationGroupId, string displayName)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.MedicationGroupIdColumn;
            CreateFilterVariable(medicationGroupId, idColumn, EntityType.MedicationGroup, VariableType.NUMERIC,
                VariableGroupCategory.Data, displayName, SqlInt32.Null, string.Empty);
        }


        /// <summary>Adds a medication group dose to the Filter (which is add it to the DataSet). The filter medication
        /// group dose value must not already exist.</summary>
        /// <param name="medicationGroupId">The medication group id.</param>
        /// <param name="displayName">The patient medication group's display name.</param>
        /// <param name="intervalId">The medication group dose's interval id. Null if not a data entry interval.</param>
        /// <param name="intervalName">The interval name. Null if not needed.</param>
        public void AddMedicationGroupDose(int medicationGroupId, string displayName, SqlInt32 intervalId,
            string intervalName)
        {
            DataColumn idColumn = _filterDataSet.FilterVariable.MedicationGroupIdColumn;
            CreateFilterVariable(medicationGroupId, idColumn, EntityType.MedicationGroup,
                VariableType.NUMERIC, VariableGroupCategory.Dose, displayName, intervalId, intervalName);
        }


        /// <summary>Checks if a variable value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="variableId">The variable id to check for.</param>
        /// <param name="intervalId">The variable's interval id. Null if not a data entry interval.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to check for.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsVariable(int variableId, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            return DoesFilterValueExist(variableId, EntityType.Variable, intervalId, category);
        }


        /// <summary>Checks if a system variable value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="variableId">The system variable id to check for.</param>
        /// <param name="intervalId">The system variable's interval id. Null if not a data entry interval.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to check for.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsSystemVariable(int variableId, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            return DoesFilterValueExist(variableId, EntityType.SystemVariable, intervalId, category);
        }


        /// <summary>Checks if a medication value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="medicationId">The medication id to check for.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsMedication(int medicationId)
        {
            return DoesFilterValueExist(medicationId, EntityType.Medication, SqlInt32.Null, VariableGroupCategory.Data);
        }


        /// <summary>Checks if a medication dose value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="medicationId">The medication id to check for.</param>
        /// <param name="intervalId">The medication's interval id. Null if not a data entry interval.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsMedicationDose(int medicationId, SqlInt32 intervalId)
        {
            return DoesFilterValueExist(medicationId, EntityType.Medication, intervalId, VariableGroupCategory.Dose);
        }


        /// <summary>Checks if a medication group value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="medicationGroupId">The medication group id to check for.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsMedicationGroup(int medicationGroupId)
        {
            return DoesFilterValueExist(medicationGroupId, EntityType.MedicationGroup, SqlInt32.Null,
                VariableGroupCategory.Data);
        }


        /// <summary>Checks if a medication group dose value already exists in the Filter (that is, the DataSet).</summary>
        /// <param name="medicationGroupId">The medication group id to check for.</param>
        /// <param name="intervalId">The medication group's interval id. Null if not a data entry interval.</param>
        /// <returns>True if the value already exists.</returns>
        public bool ContainsMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
            return DoesFilterValueExist(medicationGroupId, EntityType.MedicationGroup, intervalId, VariableGroupCategory.Dose);
        }


        /// <summary>Removes a variable value from the Filter (that is, the DataSet).</summary>
        /// <param name="variableId">The variable id to remove.</param>
        /// <param name="intervalId">The variable's interval id. Null if not a data entry interval.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to remove.</param>
        public void RemoveVariable(int variableId, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            DeleteFilterVariableValue(variableId, EntityType.Variable, intervalId, category);
        }


        /// <summary>Removes a system variable value from the Filter (that is, the DataSet).</summary>
        /// <param name="variableId">The system variable id to remove.</param>
        /// <param name="intervalId">The system variable's interval id. Null if not a data entry interval.</param>
        /// <param name="category">The VariableGroupCategory of the variable value to remove.</param>
        public void RemoveSystemVariable(int variableId, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            DeleteFilterVariableValue(variableId, EntityType.SystemVariable, intervalId, category);
        }


        /// <summary>Removes a medication value from the Filter (that is, the DataSet).</summary>
        /// <param name="medicationId">The medication id to remove.</param>
        public void RemoveMedication(int medicationId)
        {
            DeleteFilterVariableValue(medicationId, EntityType.Medication, SqlInt32.Null, VariableGroupCategory.Data);
        }


        /// <summary>Removes a medication dose value from the Filter (that is, the DataSet).</summary>
        /// <param name="medicationId">The medication id to remove.</param>
        /// <param name="intervalId">The system variable's interval id. Null if not a data entry interval.</param>
        public void RemoveMedicationDose(int medicationId, SqlInt32 intervalId)
        {
            DeleteFilterVariableValue(medicationId, EntityType.Medication, intervalId, VariableGroupCategory.Dose);
        }


        /// <summary>Removes a medication group value from the Filter (that is, the DataSet).</summary>
        /// <param name="medicationGroupId">The medication group id to remove.</param>
        public void RemoveMedicationGroup(int medicationGroupId)
        {
            DeleteFilterVariableValue(medicationGroupId, EntityType.MedicationGroup, SqlInt32.Null,
                VariableGroupCategory.Data);
        }


        /// <summary>Removes a medication group dose value from the Filter (that is, the DataSet).</summary>
        /// <param name="medicationGroupId">The medication group id to remove.</param>
        /// <param name="intervalId">The medication group's interval id. Null if not a data entry interval.</param>
        public void RemoveMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
        {
            DeleteFilterVariableValue(medicationGroupId, EntityType.MedicationGroup, intervalId,
                VariableGroupCategory.Dose);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Returns the lowest free alias from V1 to V50. For example, with V1, V2 and V4 taken it
        /// returns V3. Select skips Deleted rows, so an alias freed by a removal can be handed out
        /// again. A 51st live item throws.
        /// </summary>
        private string CreateDataSetVariableAlias()
        {
            for (int i = 1; i <= MAX_NUMBER_OF_VARIABLES; i++)
            {
                string whereClause = "DataSetVariableAlias = '" + "V" + i + "'";
                DataRow[] rows = _filterDataSet.FilterVariable.Select(whereClause);

                if (rows.Length == 0)
                {
                    return "V" + i;
                }
            }

            string text = "Could not find an available Variable Alias. Only allowed to have " + MAX_NUMBER_OF_VARIABLES;
            throw new CodeException(text);
        }


        private Data.Xsd.FilterDataSet.FilterVariableRow FindFilterVariableRow(int entityId, EntityType entityType,
            SqlInt32 intervalId, VariableGroupCategory category)
        {
            EntityType rowEntityType;
            int rowEntityId;
            VariableGroupCategory rowCategory;
            SqlInt32 rowIntervalId;
            foreach (Data.Xsd.FilterDataSet.FilterVariableRow filterVariableRow in _filterDataSet.FilterVariable)
            {
                // Rows marked Deleted are skipped. A removed item is reported as absent and can be
                // added again.
                if (filterVariableRow.RowState != DataRowState.Deleted)
                {
                    rowEntityType = DetermineEntityType(filterVariableRow);
                    rowEntityId = DetermineEntityId(filterVariableRow, rowEntityType);
                    rowCategory = (VariableGroupCategory)filterVariableRow.CategoryId;
                    rowIntervalId = SqlInt32.Null;
                    // Rows of every category are matched on interval. The interval is read from
                    // the same column CreateFilterVariable wrote it to, which depends on whether
                    // the filter uses data-entry or output intervals.
                    if (IsForDataEntryIntervals())
                    {
                        rowIntervalId = filterVariableRow.IsIntervalIdNull() ? SqlInt32.Null : (SqlInt32)filterVariableRow.IntervalId;
                    }
                    else
                    {
                        rowIntervalId = filterVariableRow.IsOutputIntervalIdNull() ? SqlInt32.Null : (SqlInt32)filterVariableRow.OutputIntervalId;
                    }
                    if (entityId == rowEntityId && entityType == rowEntityType && category == rowCategory &&
                        CompareUtils.IsEqual(rowIntervalId, intervalId))
                    {
                        return filterVariableRow;
                    }
                }
            }

            return null;
        }


        private bool DoesFilterValueExist(int entityId, EntityType entityType, SqlInt32 intervalId,
            VariableGroupCategory category)
        {
            Data.Xsd.FilterDataSet.FilterVariableRow filterVariableRow = FindFilterVariableRow(entityId, entityType,
                intervalId, category);

            if (filterVariableRow == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// The id columns are checked in a fixed order, so a row with more than one id set counts
        /// as the first one found. A row with no id at all throws.
        /// </summary>
        private static EntityType DetermineEntityType(Data.Xsd.FilterDataSet.FilterVariableRow filterVariableRow)
        {
            if (!filterVariableRow.IsVariableIdNull())
                return EntityType.Variable;

            if (!filterVariableRow.IsSystemVariableIdNull())
                return EntityType.SystemVariable;

            if (!filterVariableRow.IsMedicationIdNull())
                return EntityType.Medication;

            if (!filterVariableRow.IsMedicationGroupIdNull())
                return EntityType.MedicationGroup;

            throw new CodeException("Have FilterVariableRow row without Id.");
        }


        /// <summary>
        /// The entityType must come from DetermineEntityType for the same row. Otherwise the typed
        /// accessor reads a null id column.
        /// </summary>
        private int DetermineEntityId(Data.Xsd.FilterDataSet.FilterVariableRow row, EntityType entityType)
        {
            if (entityType == EntityType.Variable)
                return row.VariableId;

            if (entityType == EntityType.SystemVariable)
                return row.SystemVariableId;

            if (entityType == EntityType.Medication)
                return row.MedicationId;

            if (entityType == EntityType.MedicationGroup)
                return row.MedicationGroupId;

            throw new Common.Core.Exceptions.CymeVikException(Common.Core.Exceptions.ExceptionErrorType.InvalidData,
                "Encountered unknown EntityType: " + entityType);
        }


        private void CreateFilterVariable(int entityId, DataColumn idColumn, EntityType entityType,
            VariableType variableType, VariableGroupCategory category, string displayName, SqlInt32 intervalId,
            string intervalName)
        {
            // An item that is already present, by entity, category and interval, is silently
            // ignored, so calling this twice adds one row.
            Data.Xsd.FilterDataSet.FilterVariableRow thisRow = FindFilterVariableRow(entityId, entityType,
                intervalId, category);

            //Already exists, do not add.
            if (thisRow != null)
            {
                return;
            }


            thisRow = _filterDataSet.FilterVariable.NewFilterVariableRow();
            // FilterId.Value throws on a null FilterId. A filter built from a DataSet with no
            // Filter row cannot take new items. A new filter carries -1 here until it is saved.
            thisRow.FilterId = FilterId.Value;
            thisRow[idColumn] = entityId;
            thisRow.DisplayName = displayName;
            // An interval id goes into IntervalId for data-entry filters and into OutputIntervalId
            // for output filters. FindFilterVariableRow reads it back from the same column. The
            // interval name is stored only when an id is given.
            if (!intervalId.IsNull)
            {
                if (IsForDataEntryIntervals())
                {
                    thisRow.IntervalId = intervalId.Value;
                }
                else
                {
                    thisRow.OutputIntervalId = intervalId.Value;
                }
                thisRow.IntervalName = intervalName;
            }
            thisRow.CategoryId = (int)category;
            thisRow.VariableTypeId = variableType.IntValue;
            thisRow.LastUpdateUserId = _userId;
            thisRow.LastUpdateDate = DateTime.Now;

            // Only medication rows take the project id. ProjectId.Value throws if the filter has
            // no project.
            if (entityType == EntityType.Medication)
            {
                thisRow.ProjectId = ProjectId.Value;
            }

            _filterDataSet.FilterVariable.AddFilterVariableRow(thisRow);

            //When have added, create an alias.
            string dataSetVariableAlias = CreateDataSetVariableAlias();
            thisRow.DataSetVariableAlias = dataSetVariableAlias;
        }

        private void AdjustIsExportablePropertyOnSystemVariables(bool isReferenceIdExportable, bool isNameExportable)
        {
            // The method stops early only when both reference id and name are exportable. If
            // either is false, the IN query below is built and run.
            if (isReferenceIdExportable)
            {
                if (isNameExportable)
                {
                    return;
                }
            }

            string text = "{0} IN ({1}, {2}, {3}, {4})";
            string whereClause = string.Format(
                text,
                "SystemVariableId",
                isReferenceIdExportable ? int.MinValue : SystemVariableEnum.ReferenceId.IntValue,
                isNameExportable ? int.MinValue : SystemVariableEnum.FirstName.IntValue,
                isNameExportable ? int.MinValue : SystemVariableEnum.LastName.IntValue,
                isNameExportable ? int.MinValue : SystemVariableEnum.MiddleInitial.IntValue);

            //Set IsExportable=False, but remember original row state.
            DataRow[] rows = _filterDataSet.FilterVariable.Select(whereClause);
            Data.Xsd.FilterDataSet.FilterVariableRow filterVariableRow;
            DataRowState rowState;
            foreach (DataRow row in rows)
            {
                filterVariableRow = (Data.Xsd.FilterDataSet.FilterVariableRow)row;
                //Must remember rowState, because modifying IsExportable will cause row state to change.
                rowState = filterVariableRow.RowState;

                filterVariableRow.IsExportable = false;

                //Modifying IsExportable changed row state, so restore it now.
                if( rowState == DataRowState.Unchanged)
                {
                    filterVariableRow.AcceptChanges();
                }
            }
        }

        #endregion
    }
}
