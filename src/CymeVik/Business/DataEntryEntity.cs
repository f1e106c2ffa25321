/*
 * Wraps a variable data-entry data set and carries it across a form redesign, and moves two kinds
 * of stored expression between data-set rows and VariableExpression objects. Upgrade merges the
 * old values, hidden variables and group statuses into the new data set and then reconciles one
 * status row per group. It adds statuses for new groups, marks groups whose identity changed as
 * partially complete, and deletes statuses of groups the new design lacks, before swapping the
 * data set in. The screening and group-set expressions are read from the first row of their tables
 * plus their alias rows, and each write fully replaces the alias rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business {
    public class DataEntryEntity {
        /// <summary>
        /// Completion status written both for newly created group statuses and for groups whose
        /// identity changed.
        /// </summary>
        private const int PartiallyCompleteStatusId = 2;

        public virtual bool CanUpgrade {
            get { return _canUpgrade; }
            set { _canUpgrade = value; }
        }
        public VariableDataEntryDataSet DataEntryDataSet {
            get { return _dataEntryDataSet; }
            set { _dataEntryDataSet = value; }
        }
        
        public VariableExpression ScreeningExpression {
            get {
                // Built on first read and kept afterwards; a null result (no expression row) is
                // not kept, so each later read tries again.
                if (_screeningExpression == null) {
                    _screeningExpression = GetScreeningExpression(_dataEntryDataSet);
                }
                return _screeningExpression;
            }
        }
        public VariableExpression VariableGroupSetExpression {
            get {
                if (_variableGroupSetExpression == null) {
                    _variableGroupSetExpression = GetVariableGroupSetExpression(_dataEntryDataSet);
                }
                return _variableGroupSetExpression;
            }
        }

        public DataEntryEntity(bool canUpgrade, VariableDataEntryDataSet dataEntryDataSet) {
            _canUpgrade = canUpgrade;
            _dataEntryDataSet = dataEntryDataSet;
        }

        /// <summary>
        /// Expects newDataSet to hold the new design's VariableGroup rows. For example, old groups
        /// {1, 2} and new groups {2, 3} end with group 2 keeping its merged status, group 3 getting
        /// a new partially complete status, and group 1's status deleted. The optional ids are only
        /// copied onto status rows it creates.
        /// </summary>
        public void Upgrade(int? subjectId, int? projectId, int? encounterId, VariableDataEntryDataSet newDataSet) {
            VariableDataEntryDataSet oldDataSet = this.DataEntryDataSet;
            // DataSet.Merge matches rows by primary key; preserveChanges false lets the old values
            // overwrite any already in the new set, and MissingSchemaAction.Ignore drops columns
            // the new schema no longer has instead of adding them.
            newDataSet.Merge(oldDataSet.VariableValue, false, MissingSchemaAction.Ignore);
            newDataSet.Merge(oldDataSet.HiddenVariable, false, MissingSchemaAction.Ignore);
            // Statuses are merged before the loop below, because a group counts as new only when
            // no status row was carried over for it.
            newDataSet.Merge(oldDataSet.VariableGroupStatus, false, MissingSchemaAction.Ignore);
            
            foreach (VariableDataEntryDataSet.VariableGroupRow group in newDataSet.VariableGroup) {
                VariableDataEntryDataSet.VariableGroupStatusRow statusRow = newDataSet.VariableGroupStatus.FindByVariableGroupId(group.VariableGroupId);
                if (statusRow == null) {
                    // If no existing status row then it means group is new, so we need to create one
                    CreateNewStatusRow(subjectId, projectId, encounterId, group.VariableGroupId, newDataSet);
                } else {
                    // If this is an existing status row then it means group is old, but identity (single or multiple) may have changed from previous form design, so update identity info if necessary
                    VariableDataEntryDataSet.VariableGroupStatusRow oldStatusRow = oldDataSet.VariableGroupStatus.FindByVariableGroupId(group.VariableGroupId);
                    // Compared against the old data set's row; when the identities match, the
                    // merged status is left untouched.
                    if (group.VariableGroupIdentity != oldStatusRow.VariableGroupIdentity) {
                        // Set status to partially complete, since it may need recalculating
                        statusRow.VariableGroupIdentity = group.VariableGroupIdentity;
                        statusRow.DataCompletionStatusId = PartiallyCompleteStatusId;
                    }
                }
            }

            // Remove any rows from column group status which reference inactive group
            DeleteStatusRowsIfVariableGroupInactive(oldDataSet, newDataSet);

            // Assigned only after all reconciliation, so DataEntryDataSet keeps pointing at the
            // old set until the new one is complete.
            DataEntryDataSet = newDataSet;
        }

        /// <summary>
        /// Walks the old design's groups, and any id missing from the new VariableGroup table has
        /// its merged status row deleted. DataRow.Delete marks the row Deleted, or removes it
        /// outright if it was only added, so the change stays tracked in the data set.
        /// </summary>
        private static void DeleteStatusRowsIfVariableGroupInactive(VariableDataEntryDataSet oldDataSet, VariableDataEntryDataSet newDataSet) {
            foreach (VariableDataEntryDataSet.VariableGroupRow row in oldDataSet.VariableGroup) {
                if (newDataSet.VariableGroup.FindByVariableGroupId(row.VariableGroupId) == null) {
                    VariableDataEntryDataSet.VariableGroupStatusRow statusRow = newDataSet.VariableGroupStatus.FindByVariableGroupId(row.VariableGroupId);
                    if (statusRow != null) {
                        statusRow.Delete();
                    }
                }
            }
        }

        [Obsolete("Moved to VariableValueProcessingService")]
        public static VariableExpression GetVariableGroupSetExpression(VariableDataEntryDataSet dataSet) {
            // Only the first expression row is used; with no row there is no expression and null
            // is returned.
            if(dataSet.VariableGroupSetExpression.Count == 0) {
                return null;
            }
            VariableDataEntryDataSet.VariableGroupSetExpressionRow expressionRow = dataSet.VariableGroupSetExpression[0];
            // Alias variables come from the non-deleted alias rows and are passed along with the
            // stored executable text, user-defined functions and assignment flag.
            IDictionary<string, IVariable> aliasVariables = GetVariableGroupSetExpressionDependentVariables(dataSet);
            string executableExpression = expressionRow.GetStringValue(dataSet.VariableGroupSetExpression.ExecutableExpressionColumn);
            string executableUdfs = expressionRow.GetStringValue(dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn);
            bool hasAssignment = expressionRow.GetBooleanValue(dataSet.VariableGroupSetExpression.HasAssignmentsColumn);
            return VariableExpression.CreateFromExecutableExpression(aliasVariables, executableExpression, executableUdfs, hasAssignment);
        }

        [Obsolete("Moved to VariableValueProcessingService")]
        public static VariableExpression GetScreeningExpression(VariableDataEntryDataSet dataSet) {
            // Same read as the group-set version, over the screening tables.
            if(dataSet.ScreeningExpression.Count == 0) {
                return null;
            }
            VariableDataEntryDataSet.ScreeningExpressionRow expressionRow = dataSet.ScreeningExpression[0];
            IDictionary<string, IVariable> aliasVariables = GetScreeningExpressionDependentVariables(dataSet);
            string executableExpression = expressionRow.GetStringValue(dataSet.ScreeningExpression.ExecutableExpressionColumn);
            string executableUdfs = expressionRow.GetStringValue(dataSet.ScreeningExpression.ExecutableUserDefinedFunctionsColumn);
            bool hasAssignment = expressionRow.GetBooleanValue(dataSet.ScreeningExpression.HasAssignmentsColumn);
            return VariableExpression.CreateFromExecutableExpression(aliasVariables, executableExpression, executableUdfs, hasAssignment);
        }

        /// <summary>
        /// Writes the executable text and user-defined functions into the first expression row and
        /// rebuilds the alias table from the dependent variables; the HasAssignments column is not
        /// written here. Does nothing when expression is null or there is no row to write into.
        /// </summary>
        public static void PopulateVariableGroupSetExpressionFromVariableExpression(VariableExpression expression, VariableDataEntryDataSet dataSet) {
            if(expression == null || dataSet.VariableGroupSetExpression.Count == 0) {
                return;
            }
            VariableDataEntryDataSet.VariableGroupSetExpressionRow expressionRow = dataSet.VariableGroupSetExpression[0];
            // Note that the path string would normally be persisted here to be used later for execution, however we leave it out because it has not been requested yet by any use-cases.
            expressionRow.SetStringValue(dataSet.VariableGroupSetExpression.ExecutableExpressionColumn, expression.ExecutableExpression);
            expressionRow.SetStringValue(dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn, expression.ExecutableUserDefinedFunctions);
            // Delete all existing rows first, even if unmodified, and then repopulate
            foreach (VariableDataEntryDataSet.VariableGroupSetExpressionAliasRow row in dataSet.VariableGroupSetExpressionAlias.Select()) {
                row.Delete();
            }
            // One alias row per dependent variable, with Code as the alias; the foreach casts each
            // value to Variable. Reading back turns the alias into DataExportName.
            foreach (Variable variable in expression.DependentVariables.Values) {
                VariableDataEntryDataSet.VariableGroupSetExpressionAliasRow aliasRow = dataSet.VariableGroupSetExpressionAlias.NewVariableGroupSetExpressionAliasRow();
                aliasRow.AliasVariableGroupId = variable.VariableGroupId;
                aliasRow.VariableAlias = variable.Code;
                aliasRow.VariableId = variable.VariableId;
                aliasRow.VariableTypeId = variable.VariableTypeId;
                dataSet.VariableGroupSetExpressionAlias.AddVariableGroupSetExpressionAliasRow(aliasRow);
            }
        }

        /// <summary>
        /// Same write as the group-set version for the screening tables; it returns early only when
        /// there is no expression row, so expression must not be null.
        /// </summary>
        public static void PopulateScreeningExpressionFromVariableExpression(VariableExpression expression, VariableDataEntryDataSet dataSet) {
            if(dataSet.ScreeningExpression.Count == 0) {
                return;
            }
            VariableDataEntryDataSet.ScreeningExpressionRow expressionRow = dataSet.ScreeningExpression[0];
            // Note that the path string would normally be persisted here to be used later for execution, however we leave it out because it has not been requested yet by any use-cases.
            expressionRow.SetStringValue(dataSet.ScreeningExpression.ExecutableExpressionColumn, expression.ExecutableExpression);
            expressionRow.SetStringValue(dataSet.ScreeningExpression.ExecutableUserDefinedFunctionsColumn, expression.ExecutableUserDefinedFunctions);
            // Delete all existing rows first, even if unmodified, and then repopulate
            foreach(VariableDataEntryDataSet.ScreeningExpressionAliasRow row in dataSet.ScreeningExpressionAlias.Select()) {
                row.Delete();
            }
            foreach (Variable variable in expression.DependentVariables.Values) {
                VariableDataEntryDataSet.ScreeningExpressionAliasRow aliasRow = dataSet.ScreeningExpressionAlias.NewScreeningExpressionAliasRow();
                aliasRow.AliasVariableGroupId = variable.VariableGroupId;
                aliasRow.VariableAlias = variable.Code;
                aliasRow.VariableId = variable.VariableId;
                aliasRow.VariableTypeId = variable.VariableTypeId;
                dataSet.ScreeningExpressionAlias.AddScreeningExpressionAliasRow(aliasRow);
            }
        }

        /// <summary>
        /// Copies identity and category from the group row, which must exist in dataSet; Upgrade
        /// passes ids taken from that set's VariableGroup table. Each nullable id is set only when
        /// supplied and is otherwise left unassigned.
        /// </summary>
        private static void CreateNewStatusRow(int? subjectId, int? projectId, int? encounterId, int variableGroupId, VariableDataEntryDataSet dataSet) {
            VariableDataEntryDataSet.VariableGroupStatusRow statusRow;
            VariableDataEntryDataSet.VariableGroupRow group = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
            statusRow = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
            statusRow.VariableGroupId = variableGroupId;
            statusRow.VariableGroupIdentity = group.VariableGroupIdentity;
            statusRow.DataCompletionStatusId = PartiallyCompleteStatusId;
            statusRow.CategoryId = group.CategoryId;
            if (encounterId != null) {
                statusRow.EncounterId = (int)encounterId;
            }
            if (projectId != null) {
                statusRow.ProjectId = (int)projectId;
            }
            if (subjectId != null) {
                statusRow.SubjectId = (int)subjectId;
            }
            dataSet.VariableGroupStatus.AddVariableGroupStatusRow(statusRow);
        }

        /// <summary>
        /// Builds one placeholder Variable per alias row, keyed by alias, all sharing one new
        /// VariableDataSet. Deleted rows are skipped because reading their fields throws
        /// DeletedRowInaccessibleException, and a repeated alias makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static IDictionary<string, IVariable> GetVariableGroupSetExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet) {
            IDictionary<string, IVariable> variables = new Dictionary<string, IVariable>();
            VariableDataSet variableDataSet = new VariableDataSet();
            foreach(VariableDataEntryDataSet.VariableGroupSetExpressionAliasRow row in dataEntryDataSet.VariableGroupSetExpressionAlias) {
                if (row.RowState != DataRowState.Deleted) {
                    Variable variable = Variable.CreateNew(-1, null, variableDataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
                    variable.DataExportName = row.VariableAlias;
                    variable.VariableGroupId = row.AliasVariableGroupId;
                    variable.VariableId = row.VariableId;
                    variable.VariableTypeId = row.VariableTypeId;
                    variables.Add(row.VariableAlias, variable);
                }
            }
            return variables;
        }

        /// <summary>
        /// Screening counterpart of the method above, with the same skipping of deleted rows and
        /// the same duplicate rule.
        /// </summary>
        private static IDictionary<string, IVariable> GetScreeningExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet) {
            IDictionary<string, IVariable> variables = new Dictionary<string, IVariable>();
            VariableDataSet variableDataSet = new VariableDataSet();
            foreach (VariableDataEntryDataSet.ScreeningExpressionAliasRow row in dataEntryDataSet.ScreeningExpressionAlias) {
                if (row.RowState != DataRowState.Deleted) {
                    Variable variable = Variable.CreateNew(-1, null, variableDataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
                    variable.DataExportName = row.VariableAlias;
                    variable.VariableGroupId = row.AliasVariableGroupId;
                    variable.VariableId = row.VariableId;
                    variable.VariableTypeId = row.VariableTypeId;
                    variables.Add(row.VariableAlias, variable);
                }
            }
            return variables;
        }

        private bool _canUpgrade;
        private VariableDataEntryDataSet _dataEntryDataSet;
        /// <summary>
        /// Lazy caches filled by the matching properties.
        /// </summary>
        private VariableExpression _screeningExpression;
        private VariableExpression _variableGroupSetExpression;
    }
}
