/*
 * Turns variable assignment expressions into the variable panel's client-side start-up script.
 * Callers queue expressions with AddExpressions and register the page's variable groups with
 * AddVariableGroupIdentities. Generate then emits one Calculator.addCalculation call per
 * expression and gathers their dependent variables. It lists a dependency's group in
 * ExternalVariableGroupIds when that group is not yet in VariableGroups, so groups must be
 * registered before Generate runs. VariableValues is a separate id-to-value store read through
 * GetVariableValue.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.VariablePanel
{
	public class ExpressionGenerator
	{
		/// <summary>
		/// The expression text sits inside single quotes, so the unique id and the expression are
		/// escaped before they fill slots {1} and {2}.
		/// </summary>
		private const string AddCalculationJavaScript = "stx.VariablePanel.Calculator.addCalculation({0}, '{1}', '{2}', '{3}', {4});";
		/// <summary>
		/// Doubled braces are literal braces for string.Format; {0} becomes true or false for
		/// READ_ONLY, {1} the control id list and {2} the indented addCalculation lines that run
		/// between reset and initialize.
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

		readonly bool _readOnly;
		readonly List<VariableAssignmentExpression> _expressions = new List<VariableAssignmentExpression>();

		public IDictionary<string, IVariable> DependentVariables { get; private set; }
		public string Script { get; private set; }
		public IDictionary<int, IVariableGroupExt> VariableGroups { get; private set; }
		public IDictionary<int, string> VariableValues { get; private set; }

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
			get
			{
				return VariableGroups.Values.Select(v => v.VariableGroupIdentity);
			}
		}

		public List<int> ExternalVariableGroupIds { get; private set; }

		public void AddVariableGroupIdentities(IEnumerable<IVariableGroupExt> variableGroups)
		{
			foreach(var variableGroup in variableGroups)
			{
				// Dictionary.Add throws on a repeated VariableGroupId, so each group can be
				// registered only once.
				VariableGroups.Add(variableGroup.VariableGroupId, variableGroup);
			}
		}

		public void AddVariableValue(int variableId, string value)
		{
			VariableValues[variableId] = value;
		}

		public void AddVariableValues(IDictionary<int, string> values)
		{
			foreach(var kvp in values)
			{
				VariableValues[kvp.Key] = kvp.Value;
			}
		}

		public void Generate()
		{
			DependentVariables.Clear();

			StringBuilder sb = new StringBuilder();

			foreach (var expression in _expressions)
			{
				var variableIds = new List<int>();
				foreach (var d in expression.Expression.DependentVariables)
				{
					var variable = d.Value;
					variableIds.Add(variable.VariableId);
					//if the variable group is not in the base <VariableGroupIdentities>
					//add it to the supiplement <ExternalVariableGroupIds>
					if (!ExternalVariableGroupIds.Contains(variable.VariableGroupId) &&  variable.VariableGroupId > 0 && !VariableGroups.ContainsKey(variable.VariableGroupId))
						ExternalVariableGroupIds.Add(variable.VariableGroupId);

					// Keyed by the dependency key, so a key used by several expressions is stored
					// once, the last one winning, and appears once in the control id list.
					DependentVariables[d.Key] = variable;
				}

				sb.AppendLine(AddCalculation(expression, variableIds));
			}

			// For dependencies with ids 12 and 40 this yields vcid12,vcid40, the control ids
			// handed to setVariableControlIds.
			var deps = StringUtils.GetDelimitedString(DependentVariables.Values.Select(v => "vcid" + v.VariableId), ",");

			Script = string.Format(ScriptTemplate, _readOnly.ToString(CultureInfo.InvariantCulture).ToLower(), deps, StringUtils.Indent(1, sb.ToString()));
		}

		public string GetVariableValue(int variableId)
		{
			string value;
			if(VariableValues.TryGetValue(variableId, out value))
			{
				return value;
			}
			// An unknown id yields an empty string rather than null.
			return "";
		}

		private string AddCalculation(VariableAssignmentExpression expression, IEnumerable<int> variableIds)
		{
			// Example: VariableId 7, UniqueId bmi, expression a/b, dependencies 3 and 4, missing
			// values excluded gives addCalculation(7, 'bmi', 'a/b', '3,4', false); with no
			// VariableId the first argument is the literal null.
			var vid = !expression.VariableId.HasValue ? "null" : expression.VariableId.ToString();
			var uniqueId = JavaScriptUtils.EscapeQuotes(expression.UniqueId);
			var jsExpression = JavaScriptUtils.EscapeQuotes(expression.Expression.ExecutableExpression);
			var ids = StringUtils.GetDelimitedString(variableIds, ",");
			var includeMissing = expression.IncludeMissingValues.ToString(CultureInfo.InvariantCulture).ToLower();
			return string.Format(AddCalculationJavaScript, vid, uniqueId, jsExpression, ids, includeMissing);
		}
	}
}
