/*
 * Runs the JavaScript numeric calculations of a subject report and writes each result back into
 * its VariableValue. It works on the report-level values first, then on each encounter's values.
 * Scripts read values back through gvv, which is handed to the script engine as the evaluator
 * object. Variable definitions holding the expressions are loaded by id and cached for the life of
 * the evaluator.
 */
using System;
using System.Collections;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public sealed class SubjectReportNumericCalculationVariableEvaluator
    {
        public SubjectReportNumericCalculationVariableEvaluator(SubjectReportData dependantReportData, int userId)
        {
            _dependantReportData = dependantReportData;
            _userId = userId;
		}

        /// <summary>
        /// Gets a variable value, returns NaN or an empty string if no value
        /// </summary>
        public object gvv(int variableId)
        {
            // Reads from whichever dictionary ExecuteNumericCalculations is working on, so a
            // script only sees values of the same context: the report level or that one encounter.
            // An absent key gives null here, and so NaN.
            VariableValue value = (VariableValue)_currentVariableValues[variableId];
            if (value == null)
                return Double.NaN;

            // Numeric types answer NaN when empty, so arithmetic in the script carries NaN
            // through; other types answer an empty string. Value reads as empty for a value
            // flagged missing, so missing values take these branches too.
            if (value.VariableType.HasNumericValue())
            {
                if (StringUtils.IsEmpty(value.Value))
                    return Double.NaN;

                return value.NumericValue;
            }

            if (StringUtils.IsEmpty(value.Value))
                return String.Empty;

            return value.Value;
        }

        public void RunCalculations()
        {
            // The report-level values are calculated before any encounter's, and each calculation
            // step replaces the dictionary that gvv reads from.
            DoCurrentContextCalculations();
            DoEncounterCollectionCalculations();
        }

        private void DoCurrentContextCalculations()
        {
            // Apply the script at the report level and encounter level
            IDictionary dependentVariableValues = _dependantReportData.VariableValues;
            ExecuteNumericCalculations(dependentVariableValues);
        }

        private void DoEncounterCollectionCalculations()
        {
            EncounterCollection encounters = _dependantReportData.Encounters;
            foreach (Encounter encounter in encounters.Encounters)
            {
                IDictionary values = encounter.VariableValues;
                ExecuteNumericCalculations(values);
            }
        }

        private void ExecuteNumericCalculations(IDictionary dependentVariableValues)
        {
            _currentVariableValues = dependentVariableValues;

            // The pass is repeated, at most once per value and until a pass changes nothing, so a
            // calculation that reads another calculation sees its worked-out value whatever the
            // enumeration order.
            bool changed = true;
            // The bound ends the loop even if results keep changing; with three entries, for
            // example, there are at most three passes.
            for (int pass = 0; changed && pass < dependentVariableValues.Count; pass++)
            {
                changed = false;

                // For each, evaluate the Js.
                foreach (DictionaryEntry entry in dependentVariableValues)
                {
                    VariableValue value = (VariableValue)entry.Value;
                    if (value.VariableType == VariableType.NumericCalculation)
                    {
                        // We know we need to do the calc
                        int varid = (int)entry.Key;

                        CymeVik.Business.Variables.Variable variable = GetVariable(varid);
                        string js = variable.ExecutableExpression;
                        string udfs = variable.ExecutableUserDefinedFunctions;

                        // Every occurrence of the text gvv is rewritten, so a call such as gvv(12)
                        // becomes evaluator.gvv(12) and reaches the gvv method of this instance,
                        // registered below.
                        js = js.Replace("gvv", "evaluator.gvv"); // replace existing calls to gvv(...)
                        udfs = udfs == null ? null : udfs.Replace("gvv", "evaluator.gvv");

                        ScriptEvaluator eval = new ScriptEvaluator(ScriptLanguage.JavaScript, js, udfs);
                        eval.AddObject("evaluator", this);

                        string result = eval.Evaluate();
                        // The result is compared as a string with the stored value, so a
                        // recalculation that gives the same text does not force another pass.
                        if (result != value.Value)
                            changed = true;
                        value.Value = result;
                    }
                }
            }
        }

        private CymeVik.Business.Variables.Variable GetVariable(int variableId)
        {
            // Hashtable gives null for an absent key, which triggers one load per variable id; the
            // cache is shared by the report-level and encounter calculations.
            CymeVik.Business.Variables.Variable variable = (CymeVik.Business.Variables.Variable)_variables[variableId];
            if (variable == null)
            {
                variable = VariableManager.SelectCurrentWithChildData(_userId, variableId);
                _variables[variableId] = variable;
            }
            return variable;
        }

        private readonly SubjectReportData _dependantReportData;
        private readonly int _userId;
        private readonly IDictionary _variables = new Hashtable();
        private IDictionary _currentVariableValues;
	}
}
