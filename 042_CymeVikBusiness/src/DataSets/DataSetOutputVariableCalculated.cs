/*
 * Manages the input-variable aliases and recoded values of a calculated output variable, and
 * checks its script expression against those aliases. CreateNewVariable and the
 * DeleteVariableAlias overloads add and remove entries in OutputVariable.DataSetInputVariableList,
 * keeping ApplyIntervalsMethod in step with whether an across-all-intervals entry exists. Entries
 * are keyed by entity, category and interval. The interval id sits in IntervalId or
 * OutputIntervalId depending on UsesOutputIntervals, so creation and lookup rely on the same flag.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.DataSets
{
	public sealed class DataSetOutputVariableCalculated : DataSetOutputVariableCalculatedRecodedBase
	{
		internal DataSetOutputVariableCalculated(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
			: base(outputVariable, projectId, usesOutputIntervals)
		{
		}

		/// <summary>
		/// New calculated variables start with no interval application and ECMAScript;
		/// CreateNewVariable may later switch the method to Custom.
		/// </summary>
		internal DataSetOutputVariableCalculated(int projectId, int displayOrder, bool usesOutputIntervals)
			: base(projectId, displayOrder, usesOutputIntervals, OutputVariableType.Calculated)
		{
			OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.None;
			OutputVariable.ScriptLanguage = ScriptLanguage.Ecmascript;
		}

		#region Public Methods

		#region DataSetInputVariable Methods

		/// <summary>
		/// Returns the new alias, such as "V3". It returns an empty string, and adds nothing, when
		/// an entry for the same entity, category and interval already exists.
		/// </summary>
		public string CreateNewVariable(int entityId, DataSetExportableEntityType entityType, VariableType variableType, 
            VariableGroupCategory category, string displayName, int? intervalId, string intervalName)
		{
			if (DoesAliasExist(entityId, entityType, category, intervalId))
			{
				return string.Empty;
			}

			string newAlias = CreateNewVariableAlias();

			var inputVariable = new DataSetInputVariable();
			OutputVariable.DataSetInputVariableList.Add(inputVariable);
            inputVariable.Category = category;
            inputVariable.DataSetVariableAlias = newAlias;
			inputVariable.DisplayName = displayName;
            inputVariable.IsInCalculation = true;
			inputVariable.SetEntityId(entityId, entityType);
            inputVariable.VariableType = variableType;
            inputVariable.IntervalName = intervalName;
            if (intervalId != null)
            {
                if (UsesOutputIntervals)
                {
                    inputVariable.OutputIntervalId = intervalId;
                }
                else
                {
                    inputVariable.IntervalId = intervalId;
                }
            }
            else if (category == VariableGroupCategory.AllIntervals && OutputVariable.ApplyIntervalsMethod == ApplyIntervalsMethod.None)
            {
                OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.Custom;
            }
            if (entityType == DataSetExportableEntityType.ExternalReference)
            {
                inputVariable.ProjectId = _projectId;
            }
			return newAlias;
		}

		/// <summary>
		/// Looks the entry up by the same key that CreateNewVariable checks, then removes it
		/// through DeleteAlias so the interval method is re-evaluated.
		/// </summary>
		public void DeleteVariableAlias(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category,
			int? intervalId)
		{
			DataSetInputVariable dataSetInputVariable = FindInputVariable(entityId, entityType, category, intervalId);
			DeleteAlias(dataSetInputVariable);
		}

        /// <summary>
        /// Single throws InvalidOperationException unless exactly one entry has this id.
        /// </summary>
        public void DeleteVariableAlias(int dataSetInputVariableId)
        {
            DataSetInputVariable dataSetInputVariable = OutputVariable.DataSetInputVariableList.Where(v => v.DataSetInputVariableId == dataSetInputVariableId).Single();
            DeleteAlias(dataSetInputVariable);
        }

		#endregion

		#region RecodedVariableValue Methods

		/// <summary>
		/// Uses exact decimal equality with no tolerance, so 1.0m and 1m match but 1.0001m and 1m
		/// do not.
		/// </summary>
		public bool DoesRecodedVariableValueExist(decimal recodedVariableValue)
		{
			foreach (RecodedVariableValue recodedVariable in OutputVariable.RecodedVariableValueList)
			{
				if (recodedVariable.RecodedVariableValueMember == recodedVariableValue)
				{
					return true;
				}
			}

			return false;
		}

		#endregion

        /// <summary>
        /// The map keys are upper-cased because the scanner records every alias with a capital V,
        /// whatever case was typed. Returns an empty list when every check passes.
        /// </summary>
        public List<ValidationMessage> ValidateExpression(ScriptLanguage scriptLanguage, string expression, string userDefinedFunctions)
        {
            IDictionary<string, VariableType> variableAliasTypes = GetUpperCasedVariableAliasTypes();
            expression = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(expression);
            userDefinedFunctions = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(userDefinedFunctions);
            List<ValidationMessage> errors = ValidateExpressionAndAliases(scriptLanguage, variableAliasTypes, expression, userDefinedFunctions);
            return errors;
        }

		#endregion

		/// <summary>
		/// Wraps OutputVariable.Clone() in a new instance that keeps this project id and interval
		/// mode.
		/// </summary>
		internal DataSetOutputVariableCalculated Clone()
		{
            return new DataSetOutputVariableCalculated(OutputVariable.Clone(), _projectId, UsesOutputIntervals);
		}

		#region Private/Protected Methods

		/// <summary>
		/// Called by the base class after each recoded value is added or removed: any recoded value
		/// makes the type CalculatedRecorded, and none makes it Calculated.
		/// </summary>
		protected override void AdjustCalculatedVariableType()
		{
			OutputVariable.OutputVariableType = OutputVariable.RecodedVariableValueList.Count == 0
				? OutputVariableType.Calculated
				: OutputVariableType.CalculatedRecorded;
		}

		/// <summary>
		/// Returns the lowest free alias from V1 to V9999; with V1 and V3 taken it returns V2. The
		/// comparison against stored aliases is case-sensitive.
		/// </summary>
		private string CreateNewVariableAlias()
		{
			for (int i = 1; i <= 9999; i++)
			{
				string newAlias = "V" + i;
				if (!IsAliasUsed(newAlias))
				{
					return newAlias;
				}
			}

			throw new Exception("Could not find an available Variable Alias.");
		}

		/// <summary>
		/// Matches the shape CreateNewVariable uses to switch on Custom: category AllIntervals with
		/// neither interval id set.
		/// </summary>
		private bool HasAcrossAllIntervalsVariableAlias()
		{
			foreach (DataSetInputVariable dataSetInputVariable in OutputVariable.DataSetInputVariableList)
			{
				if (dataSetInputVariable.Category == VariableGroupCategory.AllIntervals
					&& dataSetInputVariable.IntervalId == null
					&& dataSetInputVariable.OutputIntervalId == null)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsAliasUsed(string alias)
		{
			foreach (DataSetInputVariable dataSetInputVariable in OutputVariable.DataSetInputVariableList)
			{
				if (alias == dataSetInputVariable.DataSetVariableAlias)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The entry is removed before the check, so the entry being deleted cannot keep the
		/// interval method alive.
		/// </summary>
		private void DeleteAlias(DataSetInputVariable inputVariable)
		{
			OutputVariable.DataSetInputVariableList.Remove(inputVariable);

			if (OutputVariable.ApplyIntervalsMethod != ApplyIntervalsMethod.None && !HasAcrossAllIntervalsVariableAlias())
			{
				OutputVariable.ApplyIntervalsMethod = ApplyIntervalsMethod.None;
			}
		}

		/// <summary>
		/// A Variable entity whose id SystemVariableEnum classes as a system variable is searched
		/// as SystemVariable. The interval id goes into the slot chosen by UsesOutputIntervals, and
		/// the other slot must be null. For example, with the flag false and intervalId 7, only
		/// entries with IntervalId 7 and OutputIntervalId null match. Returns the first match, or
		/// null.
		/// </summary>
		private DataSetInputVariable FindInputVariable(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category,
			int? intervalId)
		{
			int? studyIntervalId = null;
			int? outputIntervalId = null;

			if (entityType == DataSetExportableEntityType.Variable)
			{
				entityType = SystemVariableEnum.IsSystemVariable(entityId) ? DataSetExportableEntityType.SystemVariable : DataSetExportableEntityType.Variable;
			}

			if (UsesOutputIntervals)
			{
				outputIntervalId = intervalId;
			}
			else
			{
				studyIntervalId = intervalId;
			}

			foreach (DataSetInputVariable inputVariable in OutputVariable.DataSetInputVariableList)
			{
				if (inputVariable.EntityId == entityId
					&& inputVariable.EntityType == entityType
					&& inputVariable.IntervalId == studyIntervalId
					&& inputVariable.Category == category
					&& inputVariable.OutputIntervalId == outputIntervalId)
				{
					return inputVariable;
				}
			}
			return null;
		}

		public bool DoesAliasExist(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId)
		{
			DataSetInputVariable dataSetInputVariable = FindInputVariable(entityId, entityType, category, intervalId);
			return dataSetInputVariable != null;
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if two aliases become equal after upper-casing.
		/// </summary>
		private IDictionary<string, VariableType> GetUpperCasedVariableAliasTypes()
		{
			var variableAliasTypes = new Dictionary<string, VariableType>();
			foreach (DataSetInputVariable inputVariable in OutputVariable.DataSetInputVariableList)
			{
				var upperCasedAlias = inputVariable.DataSetVariableAlias.ToUpper();
				variableAliasTypes.Add(upperCasedAlias, inputVariable.VariableType);
			}
			return variableAliasTypes;
		}

		/// <summary>
		/// Stops at the first stage that reports errors. A semicolon rejects the expression
		/// outright; next come the aliases in the expression, then those in the user-defined
		/// functions. Only when both are clean does the script evaluator run, adding at most one
		/// message.
		/// </summary>
		private static List<ValidationMessage> ValidateExpressionAndAliases(ScriptLanguage language,
			IDictionary<string, VariableType> variableAliasTypes, string expression, string userDefinedFunctions)
		{
			List<ValidationMessage> errors = new List<ValidationMessage>();
			if (expression.Contains(";"))
			{
				errors.Add(new ValidationMessage("ExpressionWithSemiColon"));
				return errors;
			}

			ValidateAliasesUsedInExpression(variableAliasTypes, expression, errors);
			if (errors.Count > 0)
			{
				return errors;
			}

			ValidateAliasesUsedInExpression(variableAliasTypes, userDefinedFunctions, errors);
			if (errors.Count > 0)
			{
				return errors;
			}

			ValidationMessage error = ScriptEvaluator.ValidateExpressionThatUsesVariableDeclarations(language, variableAliasTypes, expression, userDefinedFunctions);
			if (error != null)
			{
				errors.Add(error);
			}
			return errors;
		}

		/// <summary>
		/// Scans once and skips quoted text; each quote kind toggles only while the other kind is
		/// closed. A V or v followed by a digit starts an alias, digits are added until the next
		/// character is not a digit, and the finished alias is looked up. For example, "v12+1"
		/// yields "V12", while "'V5'" is skipped. Each unknown alias adds one InvalidAlias message.
		/// </summary>
		private static void ValidateAliasesUsedInExpression(IDictionary<string, VariableType> variableAliasTypes, string expression, List<ValidationMessage> errors)
		{
			bool foundAliasStarter = false;
			bool foundSingleQuotes = false;
			bool foundDoubleQuotes = false;
			string alias = string.Empty;
			for (int i = 0; i < expression.Length; i++)
			{
				if ((!foundDoubleQuotes) && expression[i] == '\'')
				{
					foundSingleQuotes = !foundSingleQuotes;
				}
				else if ((!foundSingleQuotes) && expression[i] == '"')
				{
					foundDoubleQuotes = !foundDoubleQuotes;
				}
				else if ((!foundAliasStarter) && (!foundSingleQuotes) && (!foundDoubleQuotes) && (char.ToUpper(expression[i]) == 'V'))
				{
					if ((i != expression.Length - 1) && (char.IsNumber(expression[i + 1])))
					{
						alias = "V";
						foundAliasStarter = true;
					}
				}
				else if (foundAliasStarter)
				{
					if ((i == (expression.Length - 1)) || (!char.IsNumber(expression[i + 1])))
					{
						foundAliasStarter = false;
						alias += expression[i];
						if (!variableAliasTypes.ContainsKey(alias))
						{
							errors.Add(new ValidationMessage("InvalidAlias", alias));
						}
					}
					else if (char.IsNumber(expression[i]))
					{
						alias += expression[i];
					}
				}
			}
		}
		#endregion
	}
}
