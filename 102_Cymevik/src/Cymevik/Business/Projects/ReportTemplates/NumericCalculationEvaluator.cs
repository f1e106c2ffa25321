/*
 * Fills in the value of each NumericCalculation variable by running that variable's VBScript
 * expression through ScriptEvaluator. RunCalculations processes the current values dictionary
 * first and then each encounter's VariableValues. It builds a VariableValueProvider over each
 * dictionary, so the gvv calls in that dictionary's expressions go to that provider. Variable
 * definitions are loaded on first use and cached by variable id.
 */
using System;
using System.Collections;

using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Projects.ReportTemplates
{
	/// <summary>
	/// If the variable type of a VariableValue is NumericCalculation, the NumericCalculationEvaluator
	/// executes the variable's expression and sets the final value. Use this class to
	/// evaluate expressions of variables in ReportTemplateVariables, but not for expressions
	/// used by the actual study data entry.
	/// </summary>
	public sealed class NumericCalculationEvaluator
	{
		private IDictionary _currentVariableValues;
		private EncounterCollection _encounters;
		private readonly int _userId;
		/// <summary>
		/// Cache of Variable objects by id. The four-argument constructor swaps in the caller's
		/// dictionary, which then fills up with the variables loaded here.
		/// </summary>
		private readonly IDictionary _variables = new Hashtable();

		public NumericCalculationEvaluator(
			IDictionary currentVariableValues,
			EncounterCollection encounters,
			int userId)
		{
			_currentVariableValues = currentVariableValues;
			_encounters = encounters;
			_userId = userId;
		}

		public NumericCalculationEvaluator(
			IDictionary currentVariableValues,
			EncounterCollection encounters,
			int userId,
			IDictionary variables)
		{
			_currentVariableValues = currentVariableValues;
			_encounters = encounters;
			_userId = userId;
			_variables = variables;
		}

		public void RunCalculations()
		{
			ProcessVariables(_currentVariableValues);

			foreach(Encounter encounter in _encounters.Encounters)
			{
				ProcessVariables(encounter.VariableValues);

			}
		}

		private void ProcessVariables(IDictionary variables)
		{
			VariableValueProvider valueProvider = new VariableValueProvider(variables);

			foreach(DictionaryEntry entry in variables)
			{
				int variableId = (int)entry.Key;
				VariableValue variableValue = (VariableValue)entry.Value;

				if(variableValue.VariableType == VariableType.NUMERIC_CALCULATION)
				{
					Variable variable = this.GetVariable(variableId);
					string result = EvaluateNumericCalculation(variable, valueProvider);

					// Only the VariableValue object changes, not the dictionary entry, so the
					// foreach enumeration stays valid.
					variableValue.Value = result;
				}
			}
		}

		private static string EvaluateNumericCalculation(Variable variable, VariableValueProvider valueProvider)
		{
			string expression = variable.ExecutableExpression;
			string userDefinedFunctions = variable.ExecutableUserDefinedFunctions;

			// Each gvv is prefixed with "evaluator.", the name under which valueProvider is added
			// below, so those calls reach the provider.
			expression = expression.Replace("gvv","evaluator.gvv");
			userDefinedFunctions = userDefinedFunctions == null ? null : userDefinedFunctions.Replace("gvv","evaluator.gvv");

			ScriptEvaluator evaluator = new ScriptEvaluator(ScriptLanguage.VBScript,expression,userDefinedFunctions);
			evaluator.AddObject("evaluator",valueProvider);

			string result = evaluator.Evaluate();

			return result;
		}

		private Variable GetVariable(int variableId)
		{
			Variable result = (Variable)this._variables[variableId];

			// Hashtable returns null for a missing key, which marks a cache miss.
			if(result == null)
			{
				result = VariableManager.SelectCurrentWithChildData(this._userId,variableId);
				this._variables[variableId] = result;
			}

			return result;
		}
	}
}
