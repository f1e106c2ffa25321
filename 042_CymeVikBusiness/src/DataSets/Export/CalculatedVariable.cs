/*
 * Computes one calculated export column for a subject. The constructor reads flags from the column
 * record, rewrites the expression and the user-defined functions, and builds a ScriptEvaluator
 * from them. Evaluate asks the caller's value provider for each constituent variable's value and
 * keys the values by upper-cased alias. It passes them, with a lazily built alias-to-type map, to
 * the evaluator. For calculations that are not interval based, the last subject's result is
 * cached, so consecutive calls for the same subject reuse it.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ExpressionEvaluation;

namespace CymeVik.Business.DataSets.Export
{
	public sealed class CalculatedVariable
	{
		private readonly ExportMetaDataColumnDataRecord _outputVariable;
		private readonly IEnumerable<ExportMetaDataCalculatedVariableRecord> _constituantVariables;
		private readonly ScriptEvaluator _evaluator;
		private readonly bool _includeMissingValues;
		private IDictionary<string, VariableType> _variableTypesForConstituantVariables;
		private readonly bool _isForAllIntervals;
		private readonly bool _isIntervalBasedCalculation;
		private readonly bool _isNumericCalculationBased;

		/// <summary>
		/// Sentinel so the first Evaluate is not served from the cache; this assumes no real
		/// subject id equals int.MinValue.
		/// </summary>
		private int _lastSubjectIdUsed = int.MinValue;
		private string _lastResult = string.Empty;

		public CalculatedVariable(ExportMetaDataColumnDataRecord columnData, IEnumerable<ExportMetaDataCalculatedVariableRecord> variables)
		{
			_outputVariable = columnData;
			_constituantVariables = variables;
			// IncludeMissingValues and ScriptLanguageId must hold values here, because .Value on
			// an empty nullable throws.
			_includeMissingValues = columnData.IncludeMissingValues.Value;
			_isForAllIntervals = (columnData.ApplyIntervalsMethodId == (int)ApplyIntervalsMethod.ALL_INTERVALS);
			// Any method other than NONE counts as interval based, so ALL_INTERVALS also sets this
			// flag.
			_isIntervalBasedCalculation = IsIntervalBased(columnData);

			// This flag must be set before the two Get...FromOutputVariable calls below, because
			// both read it to choose how to rewrite their text.
			_isNumericCalculationBased = columnData.OutputVariableTypeId == (int)VariableType.NUMERIC_CALCULATION;

			string expression = GetExpressionFromOutputVariable(columnData);
			string userDefinedFunctions = GetUserDefinedFunctionsFromOutputVariable(columnData);
			_evaluator = new ScriptEvaluator((ScriptLanguage)columnData.ScriptLanguageId.Value, expression, userDefinedFunctions);
		}

		public bool IsIntervalBasedCalculation
		{
			get { return _isIntervalBasedCalculation; }
		}

		public bool IsForAllIntervals
		{
			get { return _isForAllIntervals; }
		}

		public string Evaluate(int subjectId, int intervalIdBeingProcessed, CrossTabValueProviderDelegate valueProvider)
		{
			// OPTIMIZATION
			if (!_isIntervalBasedCalculation && subjectId == _lastSubjectIdUsed)
			{
				return _lastResult;
			}

			IDictionary<string, string> aliasValues = CreateAliasValues(subjectId, intervalIdBeingProcessed, valueProvider);
			string result = _evaluator.Evaluate(aliasValues, VariableTypesForConstituantVariables);

			_lastSubjectIdUsed = subjectId;
			_lastResult = result;

			return result;
		}


		public static bool IsIntervalBased(ExportMetaDataColumnDataRecord outputVariable)
		{
			if (outputVariable.ApplyIntervalsMethodId != (int)ApplyIntervalsMethod.NONE)
			{
				return true;
			}

			return false;
		}

		public string DisplayName
		{
			get { return _outputVariable.DisplayName; }
		}

		public string DataExportName
		{
			get { return _outputVariable.DataExportName; }
		}

		/// <summary>
		/// Built once on first use and reused afterwards, since the constituent set never changes
		/// after construction.
		/// </summary>
		private IDictionary<string, VariableType> VariableTypesForConstituantVariables
		{
			get
			{
				if (_variableTypesForConstituantVariables != null)
				{
					return _variableTypesForConstituantVariables;
				}
				_variableTypesForConstituantVariables = CreateVariableTypesDictionaryForConstituantVariables();
				return _variableTypesForConstituantVariables;
			}
		}

		private IDictionary<string, string> CreateAliasValues(int subjectId, int intervalIdBeingProcessed, CrossTabValueProviderDelegate valueProvider)
		{
			IDictionary<string, string> aliasValues = new Dictionary<string, string>();

			foreach (ExportMetaDataCalculatedVariableRecord v in _constituantVariables)
			{
				int entityId = v.EntityId.Value;
				// -1 stands for "no interval" and is passed for constituents whose category is not
				// ByInterval.
				int intervalId = -1;

				if (v.Category == VariableGroupCategory.ByInterval)
				{
					// In an interval-based calculation, a constituent whose IntervalId is -1
					// follows the interval being processed. Otherwise its own fixed IntervalId is
					// used, which must be non-null.
					if (_isIntervalBasedCalculation && v.IntervalId == -1)
					{
						intervalId = intervalIdBeingProcessed;
					}
					else
					{
						intervalId = v.IntervalId.Value;
					}
				}

				string aliasValue = valueProvider(subjectId, entityId, v.EntityType, v.VariableType, intervalId, v.Category, _includeMissingValues);
				// Empty provider values are passed to the evaluator as null rather than as empty
				// strings.
				if (StringUtils.IsEmpty(aliasValue)) aliasValue = null;

				// Keys are upper-cased to match the alias rewriting done on the expression. Add
				// throws if two aliases differ only in case, such as "Age" and "AGE".
				aliasValues.Add(v.VariableAlias.ToUpper(), aliasValue);
			}

			return aliasValues;
		}

		private IDictionary<string, VariableType> CreateVariableTypesDictionaryForConstituantVariables()
		{
			IDictionary<string, VariableType> types = new Dictionary<string, VariableType>();

			foreach (ExportMetaDataCalculatedVariableRecord v in _constituantVariables)
			{
				string alias = v.VariableAlias;
				VariableType type = v.VariableType;
				types.Add(alias.ToUpper(), type);
			}

			return types;
		}

		private string GetExpressionFromOutputVariable(ExportMetaDataColumnDataRecord outputVariable)
		{
			string expression = outputVariable.Expression;

			// Numeric calculations get their own rewrite; every other type only has its aliases
			// upper-cased to match the alias-value keys.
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
			// A null or empty function text becomes an empty string before it reaches the
			// evaluator.
			if (string.IsNullOrEmpty(outputVariable.UserDefinedFunctions)) return string.Empty;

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
	}
}
