/*
 * Builds the browser script that registers each calculation with the variable panel calculator.
 * Callers add expressions, known variable groups and variable values, then call Generate. Generate
 * walks each expression's dependent variables to collect their ids, note groups outside the known
 * ones, and emit one addCalculation call per expression. Those calls are wrapped in an
 * initializeCalculations function along with the read-only flag and the control ids of all
 * dependent variables, and the finished text is exposed through Script.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CymeVik.Web.UI.VariablePanel
{
    public class ExpressionGenerator
    {
        private const string AddCalculationJavaScript = "stx.VariablePanel.Calculator.addCalculation({0}, '{1}', '{2}', '{3}', {4});";

        /// <summary>
        /// Braces are doubled because the template goes through string.Format. Slot 0 is the
        /// read-only flag, slot 1 the delimited control ids, and slot 2 the indented addCalculation
        /// lines.
        /// </summary>
        private const string ScriptTemplate = @"
/******************************************************
 * VARIABLE PANEL CODE
 ******************************************************/
function initializeCalculations() {{
	READ_ONLY = {0};
	stx.VariablePanel.startTimer();
	stx.VariablePanel.setVariableControlIds('{1}');
	stx.VariablePanel.Calculator.reset();
{2}
	stx.VariablePanel.initialize();
}}
initializeCalculations();
/******************************************************
 * END
 ******************************************************/
";

        private readonly bool _readOnly;

        public IDictionary<string, IVariable> DependentVariables { get; private set; }

        public string Script { get; private set; }

        public IDictionary<int, IVariableGroupExt> VariableGroups { get; private set; }

        public IDictionary<int, string> VariableValues { get; private set; }

        private readonly List<VariableAssignmentExpression> _expressions = new List<VariableAssignmentExpression>();

        public ExpressionGenerator(bool readOnly)
        {
            _readOnly = readOnly;

            DependentVariables = new Dictionary<string, IVariable>();
            VariableValues = new Dictionary<int, string>();
            VariableGroups = new Dictionary<int, IVariableGroupExt>();
            ExternalVariableGroupIds = new List<int>();
        }

        public void AddExpressions(IEnumerable<VariableAssignmentExpression> expressions)
        {
            _expressions.AddRange(expressions);
        }

        public IEnumerable<Identity> VariableGroupIdentities
        {
            get { return VariableGroups.Values.Select(v => v.VariableGroupIdentity); }
        }

        public List<int> ExternalVariableGroupIds { get; private set; }

        public void AddVariableGroupIdentities(IEnumerable<IVariableGroupExt> variableGroups)
        {
            foreach (var variableGroup in variableGroups)
            {
                // Dictionary.Add throws when the same group id is added twice.
                VariableGroups.Add(variableGroup.VariableGroupId, variableGroup);
            }
        }

        public void AddVariableValue(int variableId, string value)
        {
            // A later value for the same id replaces the earlier one.
            VariableValues[variableId] = value;
        }

        public void AddVariableValues(IDictionary<int, string> values)
        {
            foreach (var keyValue in values)
            {
                VariableValues[keyValue.Key] = keyValue.Value;
            }
        }

        public void Generate()
        {
            // DependentVariables is rebuilt on each call. ExternalVariableGroupIds is not cleared,
            // so it grows across calls, though without duplicates.
            DependentVariables.Clear();

            var javaScripts = new StringBuilder();
            foreach (var expression in _expressions)
            {
                var variableIds = new List<int>();
                foreach (var keyValue in expression.Expression.DependentVariables)
                {
                    var variable = keyValue.Value;
                    variableIds.Add(variable.VariableId);

                    // A group counts as external when its id is positive and it was not registered
                    // through AddVariableGroupIdentities.
                    if (!ExternalVariableGroupIds.Contains(variable.VariableGroupId) && variable.VariableGroupId > 0 && !VariableGroups.ContainsKey(variable.VariableGroupId))
                    {
                        ExternalVariableGroupIds.Add(variable.VariableGroupId);
                    }

                    // When several expressions share a key, the last variable seen wins, so each
                    // key contributes one control id.
                    DependentVariables[keyValue.Key] = variable;
                }
                javaScripts.AppendLine(AddCalculation(expression, variableIds));
            }

            var variableControlIds = StringUtils.GetDelimitedString(DependentVariables.Values.Select(v => "vcid" + v.VariableId));

            // The flag is lowercased because True and False are not JavaScript literals.
            Script = string.Format(ScriptTemplate, _readOnly.ToString(CultureInfo.InvariantCulture).ToLower(), variableControlIds, StringUtils.Indent(1, javaScripts.ToString()));
        }

        public string GetVariableValue(int variableId)
        {
            string val;
            // Unknown ids give an empty string.
            return VariableValues.TryGetValue(variableId, out val) ? val : "";
        }

        private string AddCalculation(VariableAssignmentExpression expression, IEnumerable<int> variableIds)
        {
            // An expression without a variable id is passed as the JavaScript literal null rather
            // than a quoted value.
            var id = expression.VariableId.HasValue ? expression.VariableId.ToString() : "null";
            // Quotes are escaped because the unique id and code sit inside single-quoted
            // JavaScript strings in the call template.
            string escapedCode = JavaScriptUtils.EscapeQuotes(expression.Expression.ExecutableExpression);
            string commaSeparatedVariables = StringUtils.GetDelimitedString(variableIds);
            var includeMissingValues = expression.IncludeMissingValues.ToString(CultureInfo.InvariantCulture).ToLower();

            return string.Format(AddCalculationJavaScript, id, JavaScriptUtils.EscapeQuotes(expression.UniqueId), escapedCode, commaSeparatedVariables, includeMissingValues);
        }
    }
}
