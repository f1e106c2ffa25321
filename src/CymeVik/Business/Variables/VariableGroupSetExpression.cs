/*
 * Wraps the single expression row of a VariableGroupSetExpressionDataSet, together with that data
 * set's alias rows, for a project-subject variable group set. The constructor either adds a fresh
 * row or adopts the first existing one; for a loaded row it builds a VariableExpression and
 * rewrites export names whose alias rows carry a differing current alias. Assigning
 * VariableExpression writes the expression and user-defined function text into the row through
 * private setters that also pass the LastUpdateUserId column and UserId. ResetExpressionAliasTable
 * then consolidates the expression, stores its executable forms and rebuilds the alias rows,
 * reviving deleted rows where one matches. The row's DataRowState drives HasExpressionChanged,
 * IsDelete and ShouldAskToSetToUnknown.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.Variables
{
	[Serializable]
	public sealed class VariableGroupSetExpression
	{
		#region Private Fields

		/// <summary>
		/// Cache of VariableExpression.Consolidate(); the VariableExpression setter nulls it so the
		/// next ConsolidatedExpression read recomputes from the new expression.
		/// </summary>
		[NonSerialized] private VariableExpression _consolidatedExpression;

		[NonSerialized] private readonly VariableGroupSetExpressionDataSet _dataSet;

		/// <summary>
		/// The one expression row that every getter reads and every private setter writes; a loaded
		/// data set supplies it as row 0 of the table.
		/// </summary>
		[NonSerialized] private readonly VariableGroupSetExpressionDataSet.VariableGroupSetExpressionRow _thisRow;

		/// <summary>
		/// Backing field for VariableExpression: built lazily from the row text, or assigned
		/// directly by the setter.
		/// </summary>
		[NonSerialized] private VariableExpression _variableExpression;

		#endregion

		#region Constructors

		/// <summary>
		/// Starts from an empty data set, so the main constructor always takes the new-row branch
		/// and adds a fresh row.
		/// </summary>
		private VariableGroupSetExpression(int userId, int customerId, int projectId,
			VariableGroupCategory category, VariableAliasProvider variableAliasProvider)
			: this(userId, customerId, projectId, category, new VariableGroupSetExpressionDataSet(),
				variableAliasProvider)
		{
		}

		private VariableGroupSetExpression(int userId, int customerId, int projectId,
			VariableGroupCategory category, VariableGroupSetExpressionDataSet dataSet,
			VariableAliasProvider variableAliasProvider)
		{
			UserId = userId;
			CustomerId = customerId;
			ProjectId = projectId;
			_dataSet = dataSet;
			Category = category;
			VariableAliasProvider = variableAliasProvider;

			// UserId, CustomerId and ProjectId must be assigned above this point because
			// CreateNewRowInDataSet copies them into the new row.
			if (dataSet.VariableGroupSetExpression.Count == 0)
			{
				_thisRow = CreateNewRowInDataSet();
			}
			else
			{
				_thisRow = dataSet.VariableGroupSetExpression[0];
				// Built eagerly for a loaded row so that the setter called from
				// UpdateExpressionWithOutDatedDataExportNames compares any rewritten expression
				// against the loaded one and touches the row only when they differ.
				_variableExpression = new VariableExpression(
					VariableAliasProvider
					, UniquePrefix
					, Expression
					, UserDefinedFunctions
				);

				// Runs last because it needs the row, the alias provider and the category-based
				// UniquePrefix already in place.
				UpdateExpressionWithOutDatedDataExportNames();
			}
		}

		#endregion

		#region Property Accessors

		public VariableGroupCategory Category { get; }

		public int CustomerId { get; }

		public VariableExpression ConsolidatedExpression
		{
			get
			{
				// Stays null while there is no expression; otherwise Consolidate runs once and the
				// result is reused until the VariableExpression setter clears it.
				if (_consolidatedExpression == null && VariableExpression != null)
				{
					_consolidatedExpression = VariableExpression.Consolidate();
				}

				return _consolidatedExpression;
			}
		}

		public bool AreAllSubjectsAtCurrentVersion
		{
			get
			{
				return _thisRow.GetBooleanValue(_dataSet.VariableGroupSetExpression.AreAllSubjectsAtCurrentVersionColumn);
			}
		}

		public VariableGroupSetExpressionDataSet DataSet
		{
			get { return _dataSet; }
		}

		public string ExecutableExpression
		{
			get
			{
				return _thisRow.GetStringValue(_dataSet.VariableGroupSetExpression.ExecutableExpressionColumn);
			}
		}

		public string ExecutableUserDefinedFunctions
		{
			get
			{
				return _thisRow.GetStringValue(
					_dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn
				);
			}
		}

		public string Expression
		{
			get { return _thisRow.GetStringValue(_dataSet.VariableGroupSetExpression.ExpressionColumn); }
		}

		public bool HasExpression
		{
			get { return Expression != null; }
		}

		public bool HasExpressionChanged
		{
			get
			{
				// Change detection depends on row state: an Unchanged row counts as changed only
				// while its executable expression has never been generated, an Added row whenever
				// it has any expression, and a Modified row when the expression or user-defined
				// functions differ from their original values after trimming. For example,
				// original "A + B" against current "A + B " is not a change. Deleted and Detached
				// rows report false.
				switch (_thisRow.RowState)
				{
					case DataRowState.Unchanged:
						return _thisRow.IsExecutableExpressionNull();

					case DataRowState.Added:
						return Expression != null;

					case DataRowState.Modified:
						var originalExpression = _thisRow.GetOriginalStringValue(_dataSet.VariableGroupSetExpression.ExpressionColumn);
						var expression = _thisRow.GetStringValue(_dataSet.VariableGroupSetExpression.ExpressionColumn);

						var originalUserDefinedFunctions =
							_thisRow.GetOriginalStringValue(
								_dataSet.VariableGroupSetExpression.UserDefinedFunctionsColumn);
						var userDefinedFunctions =
							_thisRow.GetStringValue(_dataSet.VariableGroupSetExpression.UserDefinedFunctionsColumn);
						return
							!originalExpression.IsEqualAfterTrim(expression)
							|| !originalUserDefinedFunctions.IsEqualAfterTrim(userDefinedFunctions);

					default:
						return false;
				}
			}
		}

		public bool IsDelete
		{
			get
			{
				// A cleared expression on a row that was loaded rather than newly added means the
				// stored expression is being removed; a new row is never a deletion.
				return _thisRow.RowState != DataRowState.Added
					   && Expression == null;
			}
		}

		public int? LastUpdateUserId
		{
			get { return _thisRow.GetNullableIntValue(_dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn); }
		}

		public int ProjectId { get; }

		public bool ShouldAskToSetToUnknown
		{
			get { return IsDelete || HasExpressionChanged; }
		}

		public string UniquePrefix
		{
			// The enum name, e.g. VariableGroupCategory.ProjectSubject gives "ProjectSubject",
			// passed as the prefix whenever a VariableExpression is built here.
			get { return Category.ToString(); }
		}

		public string UserDefinedFunctions
		{
			get
			{
				return _thisRow.GetStringValue(_dataSet.VariableGroupSetExpression.UserDefinedFunctionsColumn);
			}
		}

		public int UserId { get; set; }

		public VariableAliasProvider VariableAliasProvider { get; set; }

		public VariableExpression GetVariableExpression()
		{
			return VariableExpression;
		}

		public VariableExpression VariableExpression
		{
			get
			{
				// Rebuilt from the row's current text after Clear(); remains null while the row
				// has no expression.
				if (_variableExpression == null && Expression != null)
				{
					_variableExpression = new VariableExpression(VariableAliasProvider, UniquePrefix, Expression, UserDefinedFunctions);
				}
				return _variableExpression;
			}

			set
			{
				// A null or empty expression nulls all four text columns and both caches, so
				// Expression becomes null and IsDelete turns true for any row that was not Added.
				if (string.IsNullOrEmpty(value?.Expression))
				{
					_variableExpression = null;
					_consolidatedExpression = null;
					ExpressionSetter = null;
					UserDefinedFunctionsSetter = null;
					ExecutableExpressionSetter = null;
					ExecutableUserDefinedFunctionsSetter = null;
				}
				else if (!value.Equals(VariableExpression))
				{
					// Reached only for a different expression, so assigning an equal one leaves
					// the row state alone. The executable columns are nulled because they are
					// stale until ResetExpressionAliasTable regenerates them.
					_variableExpression = value;
					_consolidatedExpression = null;
					ExpressionSetter = value.Expression;
					UserDefinedFunctionsSetter = value.UserDefinedFunctions;
					ExecutableExpressionSetter = null;
					ExecutableUserDefinedFunctionsSetter = null;
				}
			}
		}

		#endregion Public Property Accessors

		#region Factory Methods

		public static VariableGroupSetExpression CreateProjectSubjectGroupSetExpression(int userId, int customerId, int projectId)
		{
			// The alias provider is scoped to this customer, project and user as a
			// ProjectExpression with an empty read-only list.
			var variableAliasProvider = new VariableAliasProvider(customerId,
				projectId,
				userId,
				CalculableEntityType.ProjectExpression,
				CollectionUtils.EmptyReadonlyIlist);

			var created = new VariableGroupSetExpression(
				userId,
				customerId,
				projectId,
				VariableGroupCategory.ProjectSubject,
				variableAliasProvider);

			return created;
		}

		/// <summary>
		/// Overload over an existing data set: when it already holds an expression row, that row is
		/// adopted and its aliases are brought up to date during construction.
		/// </summary>
		public static VariableGroupSetExpression CreateProjectSubjectGroupSetExpression(int userId, int customerId, int projectId,
			VariableGroupSetExpressionDataSet dataSet)
		{
			var variableAliasProvider = new VariableAliasProvider(customerId,
				projectId,
				userId,
				CalculableEntityType.ProjectExpression,
				CollectionUtils.EmptyReadonlyIlist);

			var created = new VariableGroupSetExpression(
				userId,
				customerId,
				projectId,
				VariableGroupCategory.ProjectSubject,
				dataSet,
				variableAliasProvider);

			return created;
		}

		#endregion

		public void Clear()
		{
			// Drops only the cached VariableExpression; the next read rebuilds it from the row's
			// stored text.
			_variableExpression = null;
		}

		/// <summary>
		/// Return the ids of the variable groups whose variables are referenced internally by this expression.
		/// </summary>
		public IEnumerable<int> GetAllDependentVariableGroupIds()
		{
			// A list checked with Contains keeps ids unique in first-seen order.
			IList<int> allVariableGroupIds = new List<int>();
			foreach (var aliasRowBase in _dataSet.VariableGroupSetExpressionAlias)
			{
				bool isExternal;
				bool isIntermediateVariable;
				string alias;
				// A deleted DataRow throws on access to its current values, so its original values
				// are read; aliases removed since the last accept still contribute their group.
				if (aliasRowBase.RowState == DataRowState.Deleted)
				{
					isExternal = aliasRowBase.GetOriginalBooleanValue(_dataSet.VariableGroupSetExpressionAlias.IsExternalColumn);
					isIntermediateVariable = aliasRowBase.GetOriginalBooleanValue(_dataSet.VariableGroupSetExpressionAlias.IsIntermediateVariableColumn);
					alias = aliasRowBase.GetOriginalStringValue(_dataSet.VariableGroupSetExpressionAlias.VariableAliasColumn);
				}
				else
				{
					isExternal = aliasRowBase.IsExternal;
					isIntermediateVariable = aliasRowBase.IsIntermediateVariable;
					alias = aliasRowBase.VariableAlias;
				}
				// External aliases (system variables or other categories) and intermediate
				// variables are skipped; only internal aliases yield a variable group id.
				if (!(isExternal || isIntermediateVariable))
				{
					var variable = VariableAliasProvider.GetVariableFromAlias(alias);
					int variableGroupId = variable.VariableGroupId;
					if (!allVariableGroupIds.Contains(variableGroupId))
					{
						allVariableGroupIds.Add(variableGroupId);
					}
				}
			}

			return allVariableGroupIds;
		}

		public void ResetExpressionAliasTable()
		{
			// No-op without an expression or when HasExpressionChanged is false, e.g. an Unchanged
			// row whose executable expression is already stored.
			if (this.VariableExpression == null || !HasExpressionChanged)
			{
				return;
			}
			ExecutableExpressionSetter = ConsolidatedExpression.ExecutableExpression;
			ExecutableUserDefinedFunctionsSetter = ConsolidatedExpression.ExecutableUserDefinedFunctions;
			ExpressionHasAssignments = ConsolidatedExpression.HasAssignments;
			var aliases = ConsolidatedExpression.GetAliases();
			// Every alias row is deleted before re-adding, so AddExpressionAliasRow can revive a
			// matching deleted row rather than add a duplicate; aliases that no longer appear stay
			// deleted.
			DeleteAllAliasRows();

			foreach (var a in aliases)
			{
				var v = VariableAliasProvider.GetVariableFromAlias(a);
				// An alias the provider cannot resolve aborts with an "InvalidAlias" validation
				// message; the row edits made before this point stay in the data set.
				if (v == null)
				{
					var errorMessage = "Expression has unknown alias name: " + a;
					var error = ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(a);
					var msg = new ValidationMessage("InvalidAlias", a);
					throw new CymeVikException(errorMessage, error, msg);
				}

				AddExpressionAliasRow(v, a, false);
			}

			// Numeric calculation variables are stored under their Code and flagged as
			// intermediate, which keeps them out of GetAllDependentVariableGroupIds.
			foreach (var v in ConsolidatedExpression.NumericCalculationVariables)
			{
				AddExpressionAliasRow(v, v.Code, true);
			}
		}

		public void ThrowExceptionIfHasInvalidAliasSubstitutions()
		{
			// A null ConsolidatedExpression, meaning no expression, counts as valid and does not
			// throw.
			if (ConsolidatedExpression?.HasInvalidAliasSubstitutions ?? false)
			{
				var msg = new ValidationMessage("ExecutableExpressionIsInvalidCannotSave", "this VariableGroupSet");
				string errorMessage = "The executable expression is not valid and the VariableGroupSet will not be saved.";
				var error = ErrorDefinition.General.UnexpectedError.ToError(errorMessage);
				throw new CymeVikException(errorMessage, error, msg);
			}
		}

		private string ExpressionSetter
		{
			// Like the other private setters, this passes the LastUpdateUserId column and the
			// current UserId along with the value, so UserId should name the editing user before
			// any write.
			set
			{
				_thisRow.SetStringValue(
										_dataSet.VariableGroupSetExpression.ExpressionColumn,
										value,
										_dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn,
										UserId);
			}
		}

		private string ExecutableExpressionSetter
		{
			set
			{
				_thisRow.SetStringValue(
										_dataSet.VariableGroupSetExpression.ExecutableExpressionColumn,
										value,
										_dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn,
										UserId);
			}
		}

		private string ExecutableUserDefinedFunctionsSetter
		{
			set
			{
				_thisRow.SetStringValue(
										_dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn,
										value,
										_dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn,
										UserId);
			}
		}

		private string UserDefinedFunctionsSetter
		{
			set
			{
				_thisRow.SetStringValue(
										_dataSet.VariableGroupSetExpression.UserDefinedFunctionsColumn,
										value,
										_dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn,
										UserId);
			}
		}

		public bool ExpressionHasAssignments
		{
			// Set only from the consolidated expression inside ResetExpressionAliasTable; it has
			// no getter.
			set
			{
				_thisRow.SetBooleanValue(
										 _dataSet.VariableGroupSetExpression.HasAssignmentsColumn,
										 value,
										 _dataSet.VariableGroupSetExpression.LastUpdateUserIdColumn,
										 UserId);
			}
		}

		private void AddExpressionAliasRow(Variable aliasVariable, string alias, bool isIntermediateVariable)
		{
			// A revived deleted row keeps its existing identity; a new row is added only when
			// there is no single deleted match.
			var deletedAliasRow = FindAndRestoreDeletedAliasRow(aliasVariable, isIntermediateVariable);
			if (deletedAliasRow == null)
			{
				AddNewExpressionAliasRow(aliasVariable, alias, isIntermediateVariable);
			}
		}

		private VariableGroupSetExpressionDataSet.VariableGroupSetExpressionRow CreateNewRowInDataSet()
		{
			// Called from the constructor before _thisRow is assigned; the row is stamped with the
			// ids already set there.
			var row = this._dataSet.VariableGroupSetExpression.NewVariableGroupSetExpressionRow();
			row.LastUpdateUserId = UserId;
			row.CustomerId = CustomerId;
			row.ProjectId = ProjectId;
			this._dataSet.VariableGroupSetExpression.AddVariableGroupSetExpressionRow(row);
			return row;
		}

		private VariableGroupSetExpressionDataSet.VariableGroupSetExpressionAliasRow FindAndRestoreDeletedAliasRow(
			Variable aliasVariable, bool isIntermediateVariable)
		{
			// Matches on the id column for the variable's kind plus the intermediate flag, e.g.
			// non-system variable 42 as intermediate gives "VariableId=42 AND
			// isIntermediateVariable=True".
			var idColumnName = aliasVariable.IsSystemVariable ? "SystemVariableId" : "VariableId";
			var rowFilter = $"{idColumnName}={aliasVariable.VariableId} AND {"isIntermediateVariable"}={isIntermediateVariable}";
			// DataViewRowState.Deleted restricts the search to deleted rows, matched on their
			// original values.
			var rows = _dataSet.VariableGroupSetExpressionAlias.Select(rowFilter, "", DataViewRowState.Deleted);
			// Zero or several matches both return null, so the caller adds a fresh row.
			if (rows.Length != 1)
			{
				return null;
			}

			var aliasRow = (VariableGroupSetExpressionDataSet.VariableGroupSetExpressionAliasRow)rows[0];
			// RejectChanges undoes the delete and leaves the row Unchanged, which lets SetModified
			// re-flag a row renamed by UpdateAliasRowsAndReturnAliasChanges so the new alias is
			// still saved.
			aliasRow.RejectChanges();
			if (aliasRow.IsAliasUpdate)
			{
				aliasRow.SetModified();
			}

			return aliasRow;
		}

		private void AddNewExpressionAliasRow(Variable aliasVariable, string alias, bool isIntermediateVariable)
		{
			// Aliases from ResetExpressionAliasTable are checked before this point; the numeric
			// calculation variables passed there reach this guard unchecked.
			if (aliasVariable == null)
			{
				var errorMessage = "Could not find variable for alias: " + alias;
				var error = ErrorDefinition.Expression.InvalidCodeOrInactiveVariable.ToError(alias);
				var msg = new ValidationMessage("InvalidAlias", alias);
				throw new CymeVikException(errorMessage, error, msg);
			}

			var aliasRow = _dataSet.VariableGroupSetExpressionAlias.NewVariableGroupSetExpressionAliasRow();
			aliasRow.CustomerId = CustomerId;
			aliasRow.ProjectId = ProjectId;

			// Exactly one of SystemVariableId and VariableId is filled, matching the column
			// FindAndRestoreDeletedAliasRow filters on.
			if (aliasVariable.IsSystemVariable)
			{
				aliasRow.SystemVariableId = aliasVariable.VariableId;
			}
			else
			{
				aliasRow.VariableId = aliasVariable.VariableId;
			}

			aliasRow.IsExternal = IsVariableExternal(aliasVariable);
			aliasRow.VariableAlias = alias;
			aliasRow.IsIntermediateVariable = isIntermediateVariable;
			_dataSet.VariableGroupSetExpressionAlias.AddVariableGroupSetExpressionAliasRow(aliasRow);
		}

		private void DeleteAllAliasRows()
		{
			// Select() returns a snapshot of the non-deleted rows, so deleting inside the loop
			// does not disturb enumeration; Added rows are removed outright and the rest become
			// Deleted.
			foreach (var row in _dataSet.VariableGroupSetExpressionAlias.Select())
			{
				row.Delete();
			}
		}

		private bool IsVariableExternal(Variable variable)
		{
			// System variables are always external; otherwise a variable is external when its
			// CategoryId differs from this expression's Category, e.g. any non-ProjectSubject
			// variable here.
			if (variable.IsSystemVariable)
			{
				return true;
			}
			if (variable.CategoryId != (int)Category)
			{
				return true;
			}
			return false;
		}

		private Dictionary<string, string> UpdateAliasRowsAndReturnAliasChanges()
		{
			// Keys are the aliases as stored and values their current names, compared without
			// regard to case.
			var aliasChanges = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var aliasRow in _dataSet.VariableGroupSetExpressionAlias)
			{
				if (!aliasRow.IsCurrentVariableAliasNull())
				{
					string originalAlias = aliasRow.VariableAlias;
					string aliasNow = aliasRow.CurrentVariableAlias;
					// Case-only differences are ignored, so renaming "Age" to "AGE" records no
					// change.
					if (!originalAlias.IsEqualIgnoreCase(aliasNow))
					{
						aliasChanges.Add(originalAlias, aliasNow);
						aliasRow.VariableAlias = aliasRow.CurrentVariableAlias;
						aliasRow.IsAliasUpdate = true;
						// AcceptChanges makes the new alias the row's baseline, so a later Delete
						// and RejectChanges in FindAndRestoreDeletedAliasRow restores the renamed
						// value; IsAliasUpdate tells that method to mark the row Modified again.
						aliasRow.AcceptChanges();
					}
				}
			}

			return aliasChanges;
		}

		private void UpdateExpressionWithOutDatedDataExportNames()
		{
			var aliasChanges = UpdateAliasRowsAndReturnAliasChanges();
			if (aliasChanges.Count == 0)
			{
				return;
			}
			var dataExportNameReplacer = new DataExportNameReplacer(aliasChanges);
			// Both the expression and the user-defined functions are rewritten with the old-to-new
			// alias map.
			var expression = dataExportNameReplacer.UpdateDataExportNames(Expression);
			var userDefinedFunctions = dataExportNameReplacer.UpdateDataExportNames(UserDefinedFunctions);
			// Goes through the setter, which writes the row and nulls the executable columns, so a
			// loaded row becomes Modified and HasExpressionChanged reports the rename.
			this.VariableExpression = new VariableExpression(this.VariableAliasProvider,
															  UniquePrefix,
															  expression,
															  userDefinedFunctions);
		}
	}
}
