/*
 * Generates the JavaScript that sets up the variable panel's client-side calculations. The
 * constructor registers the displayed groups and the page's expressions. It queues each non-null
 * expression with a name and an optional variable id, and records in _variables every variable the
 * expression depends on. Before output, IncludeExternalDependentVariableGroups pulls in more
 * groups whose consolidated expression uses one of those variables, which can queue more
 * expressions. Build then turns the queue, plus each calculation variable in _variables, into
 * addCalculation calls and fills ScriptTemplate; GetExternalVariables returns the recorded
 * variables that no displayed group shows.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.VariablePanel
{
	public class VariablePanelInitializationScriptBuilder
	{
		/// <summary>
		/// Doubled braces are literal JavaScript braces under string.Format; {0} is the read-only
		/// flag, {1} the control ids, {2} the calculation calls and {3} the optional user-defined
		/// function script.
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

{3}
/******************************************************
 * END
 ******************************************************/
";
		/// <summary>
		/// The arguments are the variable id or null, the expression name, the executable
		/// expression, the comma-separated dependent ids and the missing-values flag.
		/// </summary>
		private const string AddCalculationJavaScript = "stx.VariablePanel.Calculator.addCalculation({0}, '{1}', '{2}', '{3}', {4});";
		private readonly IEnumerable<IVariableGroupExt> _allVariableGroups;
		private readonly IEnumerable<IVariableGroupExt> _displayVariableGroups;

		public IEnumerable<IVariableGroupExt> DisplayVariableGroups
		{
			get { return _displayVariableGroups; }
		}

		/// <summary>
		/// Holds the ids of groups already registered, so the external search never adds the same
		/// group twice.
		/// </summary>
		private readonly HashSet<int> _addedVariableGroups = new HashSet<int>();
		/// <summary>
		/// Holds the active variables of the displayed groups; they decide which variables count as
		/// external and supply the missing-values flag.
		/// </summary>
		private readonly List<IVariableExt> _displayVariable = new List<IVariableExt>();
		private readonly List<NameValue<VariableAssignmentExpression>> _expressionsOnCurrentPage = new List<NameValue<VariableAssignmentExpression>>();
		/// <summary>
		/// Holds every dependent variable of a queued expression, keyed by id so that repeats
		/// overwrite earlier entries.
		/// </summary>
		private readonly Dictionary<int, IVariableExt> _variables = new Dictionary<int, IVariableExt>();

		public VariablePanelInitializationScriptBuilder(IEnumerable<IVariableGroupExt> displayVariableGroups, IEnumerable<IVariableGroupExt> allVariableGroups, Dictionary<string, VariableExpression> expressionsOnCurrentPage)
		{
			_allVariableGroups = allVariableGroups;
			_displayVariableGroups = displayVariableGroups;

			foreach ( IVariableGroupExt variableGroup in _displayVariableGroups )
			{
				AddVariableGroup(variableGroup, true);
				_displayVariable.AddRange(variableGroup.Variables.Where(v => v.IsActive));
			}

			foreach ( var nameExpressionPair in expressionsOnCurrentPage )
				AddExpression(null, nameExpressionPair.Key, nameExpressionPair.Value);
		}

		public string Build(bool readOnly, bool includeUserDefinedFunctions, string variableControlIds)
		{
			var calculationBuilder = new StringBuilder();

			// This must run before GetCalculationCode, because it can queue more group
			// expressions.
			IncludeExternalDependentVariableGroups();
			calculationBuilder.Append(GetCalculationCode());

			string userDefinedFunctionJavaScript = "";
			if ( includeUserDefinedFunctions )
				userDefinedFunctionJavaScript = new VariableMetaDataJavaScriptBuilder().GetJavaScript(_displayVariableGroups);

			return string.Format(ScriptTemplate, readOnly.ToString().ToLower(), variableControlIds, StringUtils.Indent(1, calculationBuilder.ToString()), userDefinedFunctionJavaScript);
		}

		public IList<IVariableExt> GetExternalVariables()
		{
			IncludeExternalDependentVariableGroups();
			// ToDictionary throws if two displayed variables share an id.
			Dictionary<int, IVariableExt> variableIdDictionary = _displayVariable.ToDictionary(v => v.VariableId);
			List<IVariableExt> externalVariables = _variables.Values.Where(v => !variableIdDictionary.ContainsKey(v.VariableId)).ToList();
			return externalVariables;
		}

		private void AddExpression(int? variableId, string expressionName, VariableExpression expression)
		{
			if ( expression == null )
				return;

			var assignmentExpression = new VariableAssignmentExpression(variableId, expression);
			_expressionsOnCurrentPage.Add(new NameValue<VariableAssignmentExpression>(expressionName, assignmentExpression));
			// Adding to _variables here during IncludeExternalDependentVariableGroups changes the
			// collection that method is looping over, so it restarts after each group it adds.
			foreach ( var variable in expression.DependentVariables.Values )
				_variables[variable.VariableId] = variable;
		}

		private void AddVariableGroup(IVariableGroupExt variableGroup, bool includeVariables)
		{
			_addedVariableGroups.Add(variableGroup.VariableGroupId);

			VariableExpression expression = variableGroup.ConsolidatedVariableGroupExpression;
			if ( expression != null )
				AddExpression(null, variableGroup.VariableGroupName, expression);

			if ( includeVariables )
			{
				foreach ( var variable in variableGroup.Variables )
				{
					// Only active numeric calculation variables queue their own expression, under
					// their id and export name.
					if ( variable.VariableType == VariableType.NUMERIC_CALCULATION && variable.IsActive )
						AddExpression(variable.VariableId, variable.DataExportName, variable.VariableExpression);
				}
			}
		}

		private string GetCalculationCode()
		{
			var calculationBuilder = new StringBuilder();

			foreach ( var nameValue in _expressionsOnCurrentPage )
			{
				StringBuilder variableIds;
				string variableId;
				string expression;
				string calculationType;
				IVariableExt variable=null;

				VariableAssignmentExpression assignmentExpression = nameValue.Value;
				variableIds = GetDependentVariableIds(assignmentExpression.Expression);
				// Group and page expressions carry no variable id and emit a JavaScript null.
				variableId = assignmentExpression.VariableId.HasValue ? assignmentExpression.VariableId.ToString() : "null";
				expression = assignmentExpression.Expression.ExecutableExpression;
				// Stays false unless a displayed variable with this id supplies its own flag.
				calculationType = false.ToString().ToLower(CultureInfo.InvariantCulture);

				//if the expression is associated with a variable, we can check the variable
				//to see if we should return null when the expression has a missing dependent variable
				if ( assignmentExpression.VariableId != null )
				{
					variable = _displayVariable.FirstOrDefault(v => v.VariableId == assignmentExpression.VariableId.Value);
					if ( variable != null )
						calculationType = variable.IncludeMissingValuesForExpression.ToString().ToLower(CultureInfo.InvariantCulture);
				}

				calculationBuilder.AppendFormat(AddCalculationJavaScript, variableId, nameValue.Name.EscapeQuotes(), expression.EscapeQuotes(), variableIds, calculationType);
				calculationBuilder.AppendLine();
			}

			// Calculation variables reached only as dependencies are also emitted, each with its
			// own flag.
			var calculationVariables = _variables.Values.Where(v => v.VariableType == VariableType.NUMERIC_CALCULATION);
			foreach ( var variable in calculationVariables )
			{
				var expression = variable.VariableExpression;
				if ( expression != null )
				{
					StringBuilder variableIds = GetDependentVariableIds(expression);
					string calculationType = variable.IncludeMissingValuesForExpression.ToString().ToLower(CultureInfo.InvariantCulture);
					// Here single quotes are escaped with a backslash through Replace rather than
					// through EscapeQuotes.
					calculationBuilder.AppendFormat(AddCalculationJavaScript, variable.VariableId, variable.DataExportName.Replace("'", "\\'"), expression.ExecutableExpression.Replace("'", "\\'"), variableIds, calculationType);
					calculationBuilder.AppendLine();
				}
			}

			return calculationBuilder.ToString();
		}

		/// <summary>
		/// Joins the dependent ids with commas in dictionary order; for example, ids 4, 9 and 12
		/// give 4,9,12.
		/// </summary>
		private static StringBuilder GetDependentVariableIds(VariableExpression expression)
		{
			var variableIds = new StringBuilder();
			foreach ( Variable variable in expression.DependentVariables.Values )
			{
				if ( variableIds.Length > 0 )
					variableIds.Append(",");
				variableIds.Append(variable.VariableId);
			}
			return variableIds;
		}

		/// <summary>
		/// Repeats until a full pass adds nothing. A non-calculation variable whose group is not
		/// yet added pulls in that group only when the group's consolidated expression depends on
		/// that variable.
		/// </summary>
		private void IncludeExternalDependentVariableGroups()
		{
			foreach ( var variable in _variables.Values )
			{
				if ( variable.VariableType != VariableType.NUMERIC_CALCULATION )
				{
					int variableGroupId = variable.VariableGroupId;
					if ( !_addedVariableGroups.Contains(variableGroupId) )
					{
						// SingleOrDefault gives null when no group has this id.
						IVariableGroupExt variableGroup = _allVariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();

						if ( variableGroup != null && variableGroup.ConsolidatedVariableGroupExpression != null )
						{
							ICollection<IVariable> variablesInGroup = variableGroup.ConsolidatedVariableGroupExpression.DependentVariables.Values;
							int id = variable.VariableId;
							bool found = variablesInGroup.Any(v => v.VariableId == id);

							if ( found )
							{
								// Passing false queues only the group's consolidated expression,
								// not its calculation variables.
								AddVariableGroup(variableGroup, false);
								IncludeExternalDependentVariableGroups();
								return;
							}
						}
					}
				}
			}
		}
	}
}
