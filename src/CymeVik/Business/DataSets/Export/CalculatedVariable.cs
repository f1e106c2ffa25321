/*
 * Computes one calculated column's value for a subject during export by running a script over the
 * values of its constituent variables. Evaluate gathers each constituent's value through the
 * supplied provider into a dictionary keyed by upper-cased alias, then passes it to a
 * ScriptEvaluator compiled once from the column's expression and user-defined functions. The
 * evaluator and the alias-to-type map are built lazily and reused; Dispose releases the evaluator.
 * For columns without interval handling the last subject's result is cached.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export
{
	/// <summary>
	/// A "Calculated Variable" is the UI element from the DataSetConfigurator that allows users to specify
	/// special grouping of variables.  The configurator UI called this "Combined Variable," therefore the
	/// original code of the Export refers to this thing as "CombinedVariable" in some of the code.  Better
	/// to call it a "calculated variable" because we use Functions and Expressions
	/// to form a 'calculated' result.
	/// </summary>
	public sealed class CalculatedVariable : IDisposable
	{
		private readonly ExportMetaDataColumnDataRecord _outputVariable;
		private readonly IEnumerable<ExportMetaDataCalculatedVariableRecord> _constituentVariables;
		private readonly bool _includeMissingValues;
		private ScriptEvaluator _evaluator;
		private IDictionary<string, VariableType> _variableTypesForConstituentVariables;
		private readonly bool _isNumericCalculationBased;
		/// <summary>
		/// Starts at int.MinValue so the first Evaluate call misses the cache for any ordinary
		/// subject id.
		/// </summary>
		private int _lastSubjectIdUsed = int.MinValue;
		private string _lastResult = string.Empty;

		public bool IsIntervalBasedCalculation { get; private set; }
		public bool IsForAllIntervals { get; private set; }
		public string DisplayName { get { return _outputVariable.DisplayName; } }
		public string DataExportName { get { return _outputVariable.DataExportName; } }

		public CalculatedVariable(ExportMetaDataColumnDataRecord columnData, IEnumerable<ExportMetaDataCalculatedVariableRecord> variables)
		{
			_outputVariable = columnData;
			_constituentVariables = variables;
			_includeMissingValues = columnData.IncludeMissingValues.GetValueOrDefault();
			this.IsForAllIntervals = columnData.ApplyIntervalsMethodId == (int)ApplyIntervalsMethod.DataSetIntervals;
			this.IsIntervalBasedCalculation = IsIntervalBased(columnData);
			_isNumericCalculationBased = columnData.OutputVariableTypeId == (int)OutputVariableType.NumericCalculationBased;
		}


		public string Evaluate(int subjectId, int intervalIdBeingProcessed, CrossTabValueProviderDelegate valueProvider)
		{
			if (!IsIntervalBasedCalculation)
			{
				// Only columns without interval handling reuse the cached result, because an
				// interval-based result also depends on intervalIdBeingProcessed. Only the most
				// recent subject is remembered: calls for subjects 7, 8, 7 evaluate three times.
				if (subjectId == _lastSubjectIdUsed)
					return _lastResult;
			}

			var values = CreateAliasValues(subjectId, intervalIdBeingProcessed, valueProvider);
			string result = GetScriptEvaluator().Evaluate(values, this.VariableTypesForConstituentVariables);
			_lastSubjectIdUsed = subjectId;
			_lastResult = result;
			return result;
		}

		public static bool IsIntervalBased(ExportMetaDataColumnDataRecord outputVariable)
		{
			if (outputVariable.ApplyIntervalsMethodId != (int)ApplyIntervalsMethod.DoNotApply)
				return true;

			return false;
		}


		private IDictionary<string, VariableType> VariableTypesForConstituentVariables
		{
			get
			{
				// Built once and then reused; keys are upper-cased like those in CreateAliasValues
				// so the two dictionaries line up.
				if (_variableTypesForConstituentVariables != null)
					return _variableTypesForConstituentVariables;
				_variableTypesForConstituentVariables = CreateVariableTypesDictionaryForConstituentVariables();
				return _variableTypesForConstituentVariables;
			}
		}

		private IDictionary<string, string> CreateAliasValues(int subjectId, int intervalIdBeingProcessed, CrossTabValueProviderDelegate valueProvider)
		{
			IDictionary<string, string> values = new Dictionary<string, string>();
			foreach (var variable in _constituentVariables)
			{
				// -1 means no interval; it is used for non-interval constituents and for interval
				// constituents without an IntervalId. In an interval-based calculation, a
				// constituent with IntervalId -1 follows the interval being processed instead,
				// e.g. 12.
				int intervalId = -1;
				if (variable.Category == VariableGroupCategory.Interval)
				{
					if (IsIntervalBasedCalculation && variable.IntervalId == -1)
					{
						intervalId = intervalIdBeingProcessed;
					}
					else
					{
						intervalId = variable.IntervalId ?? -1;
					}
				}

				// Both values are required even for constituents that are not fetched below; a
				// missing one aborts the whole evaluation.
				if (!variable.IsExportable.HasValue || !variable.EntityId.HasValue)
				{
					throw new Exception(string.Format("On the InputVariable, both IsExportable ({0}) and EntityId ({1}) must have a value", variable.IsExportable, variable.EntityId));
				}

				string value = null;
				// Numeric-calculation columns fetch every constituent; otherwise a non-exportable
				// constituent passes null to the script, the same as an empty value.
				if (_isNumericCalculationBased || variable.IsExportable.Value)
				{
					int entityId = variable.EntityId.Value;
					value = valueProvider(subjectId, entityId, variable.EntityType, variable.VariableType, intervalId, variable.Category, _includeMissingValues);
					if (string.IsNullOrEmpty(value))
					{
						value = null;
					}
				}

				// Dictionary.Add throws ArgumentException if two aliases differ only in case,
				// since both map to the same upper-cased key.
				values.Add(variable.VariableAlias.ToUpper(), value);
			}
			return values;
		}

		private IDictionary<string, VariableType> CreateVariableTypesDictionaryForConstituentVariables()
		{
			IDictionary<string, VariableType> variableTypesForConstituentVariables = new Dictionary<string, VariableType>();
			foreach (var variable in _constituentVariables)
			{
				string alias = variable.VariableAlias;
				VariableType variableType = variable.VariableType; 
				variableTypesForConstituentVariables.Add(alias.ToUpper(), variableType);
			}
			return variableTypesForConstituentVariables;
		}

		private ScriptEvaluator GetScriptEvaluator()
		{
			if (_evaluator == null)
			{
				string expression = GetExpressionFromOutputVariable(_outputVariable);
				string userDefinedFunctions = GetUserDefinedFunctionsFromOutputVariable(_outputVariable);
				try
				{
					// A missing ScriptLanguageId falls back to JavaScript. If construction throws,
					// _evaluator stays null, so the next call tries to build it again.
					_evaluator = new ScriptEvaluator((ScriptLanguage)(_outputVariable.ScriptLanguageId ?? (int)ScriptLanguage.JavaScript), expression, userDefinedFunctions);
				}
				catch (Exception e)
				{
					throw new Exception("Invalid Script for Output Variable: " + _outputVariable.DataExportName + " / " + _outputVariable.DisplayName + " ", e);
				}
			}
			return _evaluator;
		}

		private string GetExpressionFromOutputVariable(ExportMetaDataColumnDataRecord outputVariable)
		{
			// The expression and the user-defined functions go through the same
			// NumericCalculationUtils transform, chosen by _isNumericCalculationBased, so both are
			// prepared alike before compiling.
			string expression = outputVariable.Expression;
			if (_isNumericCalculationBased)
			{
				expression = NumericCalculationUtils.ModifyNumericExpressionForUseAsCalculatedVariable(expression);
			}
			else
			{
				expression = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(expression);
			}
			return expression;
		}

		private string GetUserDefinedFunctionsFromOutputVariable(ExportMetaDataColumnDataRecord outputVariable)
		{
			// No user-defined functions yields an empty string and skips the transform.
			if (string.IsNullOrEmpty(outputVariable.UserDefinedFunctions))
				return string.Empty;

			string userDefinedFunctions = outputVariable.UserDefinedFunctions;
			if (_isNumericCalculationBased)
			{
				userDefinedFunctions = NumericCalculationUtils.ModifyNumericExpressionForUseAsCalculatedVariable(userDefinedFunctions);
			}
			else
			{
				userDefinedFunctions = NumericCalculationUtils.UpperCaseCalculatedVariableAliases(userDefinedFunctions);
			}

			return userDefinedFunctions;
		}

		public void Dispose()
		{
			if (_evaluator != null)
			{
				_evaluator.Dispose();
				// Cleared so a second Dispose does nothing; a later Evaluate would build a fresh
				// evaluator.
				_evaluator = null;
			}
		}
	}
}
