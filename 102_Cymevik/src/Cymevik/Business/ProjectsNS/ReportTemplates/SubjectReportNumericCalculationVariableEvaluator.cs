/*
 * Computes the numeric-calculation variables of a subject report by running each variable's stored
 * VBScript expression and writing the result back into its VariableValue. RunCalculations handles
 * the report's own variable values first and then each encounter's. For each set it points
 * _currentVariableValues at that dictionary, so gvv, which the scripts call back into, reads
 * values from the same context being calculated. Variable definitions are loaded once per id for
 * the given user and cached across all contexts.
 */
using System.Collections;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public sealed class SubjectReportNumericCalculationVariableEvaluator
    {
        readonly SubjectReportData _dependantReportData;
        /// <summary>
        /// Cache of Variable definitions keyed by variable id, filled lazily by GetVariable and
        /// kept for the evaluator's lifetime.
        /// </summary>
        readonly IDictionary _variables = new Hashtable();
        readonly int _userId;

        public SubjectReportNumericCalculationVariableEvaluator(SubjectReportData dependantReportData, int userId)
        {
            _dependantReportData = dependantReportData;
            _userId = userId;
        }

        /// <summary>
        /// Context that gvv reads from, set by ExecuteNumericCalculations before any script runs.
        /// </summary>
        IDictionary _currentVariableValues;

        /// <summary>
        /// Called from the evaluated scripts. A missing id or an empty numeric value yields NaN,
        /// and an empty non-numeric value yields string.Empty, so scripts get a typed value instead
        /// of null.
        /// </summary>
        public object gvv(int variableId)
        {
            VariableValue variableValue = (VariableValue)_currentVariableValues[variableId];
            if (variableValue == null)
            {
                return double.NaN;
            }
            if (variableValue.VariableType.HasNumericValue())
            {
                return StringUtils.IsEmpty(variableValue.Value) ? double.NaN : variableValue.NumericValue;
            }
            return StringUtils.IsEmpty(variableValue.Value) ? string.Empty : variableValue.Value;
        }

        public void RunCalculations()
        {
            DoCurrentContextCalculations();
            DoEncounterCollectionCalculations();
        }

        void DoCurrentContextCalculations()
        {
            IDictionary variableValues = _dependantReportData.VariableValues;
            ExecuteNumericCalculations(variableValues);
        }

        void DoEncounterCollectionCalculations()
        {
            EncounterCollection encounterCollection = _dependantReportData.Encounters;
            foreach (Encounter encounter in encounterCollection.Encounters)
            {
                IDictionary variableValues = encounter.VariableValues;
                ExecuteNumericCalculations(variableValues);
            }
        }

        void ExecuteNumericCalculations(IDictionary dependentVariableValues)
        {
            // Must be set before evaluation, because gvv inside the script resolves ids against
            // this dictionary.
            _currentVariableValues = dependentVariableValues;
            foreach (DictionaryEntry entry in dependentVariableValues)
            {
                var variableValue = (VariableValue)entry.Value;
                if (variableValue.VariableType == VariableType.NumericCalculation)
                {
                    int variableId = (int)entry.Key;
                    Variable variable = GetVariable(variableId);
                    string exec = variable.ExecutableExpression;
                    string funcs = variable.ExecutableUserDefinedFunctions;
                    // Scripts call gvv bare, so each call is rewritten to go through the object
                    // registered below as "evaluator".
                    exec = exec.Replace("gvv", "evaluator.gvv");
                    funcs = funcs == null ? null : funcs.Replace("gvv", "evaluator.gvv");
                    var eval = new ScriptEvaluator(ScriptLanguage.VBScript, exec, funcs);
                    eval.AddObject("evaluator", this);
                    string value = eval.Evaluate();
                    // Writes to the VariableValue object rather than to the dictionary, so the
                    // enumeration stays valid.
                    variableValue.Value = value;
                }
            }
        }

        Variable GetVariable(int variableId)
        {
            var variable = (Variable)_variables[variableId];
            if (variable == null)
            {
                // A null result is not stored, so a later lookup for that id queries again.
                variable = VariableManager.SelectCurrentWithChildData(_userId, variableId);
                _variables[variableId] = variable;
            }
            return variable;
        }
    }
}
