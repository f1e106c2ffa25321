/*
 * Computes every numeric-calculation variable by running its JavaScript expression and writes each
 * result back into that variable's VariableValue. RunCalculations first processes the
 * subject-level report variables and then each encounter's variables. Each dictionary gets its own
 * ReportVariableProvider, which scripts reach through gvv. Variable definitions are loaded by id
 * for the given user and cached, so later passes and later encounters reuse them.
 */
using System.Collections.Generic;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public sealed class NumericCalculationEvaluator
    {
        private readonly IDictionary<int, ReportVariable> _currentReportVariables;
        private readonly EncounterCollection _encounters;
        private readonly int _userId;
        /// <summary>
        /// Per-id cache of loaded definitions. The four-argument constructor replaces it with the
        /// caller's dictionary, so any loads made here are added to that dictionary.
        /// </summary>
        private readonly IDictionary<int, Variable> _variables = new Dictionary<int, Variable>();

        public NumericCalculationEvaluator
            (
            IDictionary<int, ReportVariable> currentReportVariables,
            EncounterCollection encounters,
            int userId
            )
        {
            _currentReportVariables = currentReportVariables;
            _encounters = encounters;
            this._userId = userId;
        }

        public NumericCalculationEvaluator
            (
            IDictionary<int, ReportVariable> currentReportVariables,
            EncounterCollection encounters,
            int userId,
            IDictionary<int, Variable> variables
            )
        {
            _currentReportVariables = currentReportVariables;
            _encounters = encounters;
            this._userId = userId;
            this._variables = variables;
        }

        public void RunCalculations()
        {
            // Each dictionary is evaluated on its own, so a gvv call inside an encounter's
            // expression sees only that encounter's variables.
            this.ProcessVariables(this._currentReportVariables);
            foreach (var encounter in this._encounters.Encounters)
            {
                this.ProcessVariables(((Encounter) encounter).Variables);
            }
        }

        private void ProcessVariables(IDictionary<int, ReportVariable> variables)
        {
            var provider = new ReportVariableProvider(variables);
            // Values are set in dictionary order, so the pass is repeated, at most once per calculation
            // and until a pass changes nothing, to let a calculation that reads a later calculation see
            // that value once it has been worked out.
            var calculationCount = 0;
            // The number of calculations caps the pass count. For example, three calculations
            // allow at most three passes, and with none the loop below never runs.
            foreach (var kv in variables)
            {
                if (kv.Value.value.VariableType == VariableType.NumericCalculation) calculationCount++;
            }
            for (var pass = 0; pass < calculationCount; pass++)
            {
                var changed = false;
                foreach (var kv in variables)
                {
                    var variableId = kv.Key;
                    var vv = kv.Value.value;
                    if (vv.VariableType == VariableType.NumericCalculation)
                    {
                        var v = this.GetVariable(variableId);
                        var value = EvaluateNumericCalculation(v, provider);
                        // A calculation C1 that reads a later C2 gets a stale value in pass 1.
                        // Pass 2 updates C1, and pass 3 sees no change and stops.
                        if (value != vv.ToString()) changed = true;
                        vv.SetValue(value);
                    }
                }
                if (!changed) break;
            }
        }

        private static string EvaluateNumericCalculation(Variable variable, ReportVariableProvider provider)
        {
            var expression = variable.ExecutableExpression;
            // Redirects gvv calls to the provider that is registered as "evaluator" below.
            // User-defined functions get the same rewrite, and a null stays null.
            expression = expression.Replace("gvv(", "evaluator.gvv(");
            var userDefinedFunctions = variable.ExecutableUserDefinedFunctions;
            userDefinedFunctions = userDefinedFunctions == null ?
                null : userDefinedFunctions.Replace("gvv(", "evaluator.gvv(");
            using (var javaScriptEvaluator = new ScriptEvaluator(
                ScriptLanguage.JavaScript, expression, userDefinedFunctions))
            {
                javaScriptEvaluator.AddObject("evaluator", provider);
                // A null script result is stored as an empty string.
                return javaScriptEvaluator.Evaluate() ?? "";
            }
        }

        private Variable GetVariable(int variableId)
        {
            if (this._variables.TryGetValue(variableId, out var variable)) return variable;
            // On a cache miss the definition is loaded through VariableManager for this user and
            // stored, so it is fetched only once per id.
            variable = VariableManager.SelectCurrentWithChildData(this._userId, variableId);
            this._variables[variableId] = variable;
            return variable;
        }
    }
}
