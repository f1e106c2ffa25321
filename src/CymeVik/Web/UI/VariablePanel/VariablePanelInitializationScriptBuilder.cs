/*
 * Generates the client-side script that registers a variable panel page's calculations with
 * stx.VariablePanel.Calculator. The constructor collects expressions from the displayed groups and
 * from the page's named expressions. For each displayed group that means its consolidated
 * expression plus its active numeric-calculation variables. Every variable those expressions
 * depend on is recorded as well. Build and GetExternalVariables first pull in further groups, once
 * only: either all remaining groups or just those whose consolidated expressions reference a
 * dependent variable. Build then turns the collected expressions and the numeric-calculation
 * dependencies into addCalculation calls inside ScriptTemplate, and _addedVariableGroups keeps
 * each group from being added twice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Security;
using JavaScriptUtils = CymeVik.Common.Core.Utils.JavaScriptUtils;

namespace CymeVik.Web.UI.VariablePanel
{
    public class VariablePanelInitializationScriptBuilder
    {
        #region Constants

        /// <summary>
        /// Filled by string.Format, so literal braces are doubled. {0} is the lower-case read-only
        /// flag, {1} the control ids inside quotes, {2} the indented calculation calls and {3} the
        /// optional user-defined function script, which runs after initializeCalculations.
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
        /// Takes the variable id or null, the name, the expression text, comma-separated dependent
        /// ids and the include-missing-values flag. Example: id 12, name BMI and dependencies 3 and
        /// 4 give addCalculation(12, 'BMI', '&lt;expr&gt;', '3,4', false).
        /// </summary>
        private const string AddCalculationJavaScript =
            "stx.VariablePanel.Calculator.addCalculation({0}, '{1}', '{2}', '{3}', {4});";

        #endregion

        #region Private Fields

        private readonly IEnumerable<IVariableGroupExt> _allVariableGroups;
        private readonly IEnumerable<IVariableGroupExt> _displayVariableGroups;
        /// <summary>
        /// Ids of groups already added. This keeps a group's expression from being emitted twice
        /// and lets the dependency search skip the group.
        /// </summary>
        private readonly HashSet<int> _addedVariableGroups = new HashSet<int>();
        /// <summary>
        /// Holds only the active variables of displayed groups. It separates external variables
        /// from displayed ones and supplies include-missing-values flags.
        /// </summary>
        private readonly List<IVariableExt> _displayVariable = new List<IVariableExt>();
        /// <summary>
        /// Kept in insertion order, which is the order the addCalculation calls are written.
        /// </summary>
        private readonly List<NameValue<VariableAssignmentExpression>> _expressionsOnCurrentPage
            = new List<NameValue<VariableAssignmentExpression>>();
        /// <summary>
        /// Keyed by VariableId, so a variable referenced by several expressions is stored once, and
        /// the last instance seen replaces earlier ones.
        /// </summary>
        private readonly Dictionary<int, IVariableExt> _dependentVariables = new Dictionary<int, IVariableExt>();
        /// <summary>
        /// Makes sure external groups are resolved only once, even when both Build and
        /// GetExternalVariables are called.
        /// </summary>
        private bool _hasPopulatedExternalDependentVariableGroups;

        #endregion

        #region Properties

        private bool IncludeAllDependencies { get; set; }

        public IEnumerable<IVariableGroupExt> DisplayVariableGroups
        {
            get { return _displayVariableGroups; }
        }

        #endregion

        #region Constructor(s)
        public VariablePanelInitializationScriptBuilder(IEnumerable<IVariableGroupExt> displayVariableGroups,
            IEnumerable<IVariableGroupExt> allVariableGroups,
            Dictionary<string, VariableExpression> expressionsOnCurrentPage, bool includeAllDependencies)
        {
            _allVariableGroups = allVariableGroups;
            _displayVariableGroups = displayVariableGroups;
            IncludeAllDependencies = includeAllDependencies;

            // Displayed groups also contribute their numeric calculations. Page expressions are
            // added afterwards with no variable id, so their calls follow the group calls.
            foreach (IVariableGroupExt variableGroup in _displayVariableGroups)
            {
                AddVariableGroup(variableGroup, true);
                _displayVariable.AddRange(variableGroup.Variables.Where(v => v.IsActive));
            }

            foreach (KeyValuePair<String, VariableExpression> expression in expressionsOnCurrentPage)
            {
                AddExpression(null, expression.Key, expression.Value);
            }
        }

        #endregion

        #region Methods

        [SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "vpmodel.AddCalculation(System.String,System.String,System.String,System.String)")]
        public string Build(
            bool readOnly, bool includeUserDefinedFunctions, string variableControlIds)
        {
            StringBuilder sb1 = new StringBuilder();

            // Must run before GetCalculationCode so that dependencies brought in by external
            // groups are emitted as calculations.
            PopulateExternalDependentVariableGroups();

            sb1.Append(GetCalculationCode());

            string udfScript = "";
            // When this is false, {3} in the template stays empty.
            if (includeUserDefinedFunctions)
            {
                udfScript = new VariableMetaDataJavaScriptBuilder()
                    .GetJavaScript(_displayVariableGroups);
            }

            return string.Format(CultureInfo.InvariantCulture,
                ScriptTemplate, readOnly.ToString().ToLower(),
                variableControlIds, StringUtils.Indent(1, sb1.ToString()),
                udfScript);
        }

        private void PopulateExternalDependentVariableGroups()
        {
            if (_hasPopulatedExternalDependentVariableGroups)
            {
                return;
            }

            // When all dependencies are requested, every group not yet added contributes its
            // consolidated expression, but not its numeric calculations.
            if (IncludeAllDependencies)
            {
                foreach (IVariableGroupExt variableGroup in _allVariableGroups)
                {
                    if (_addedVariableGroups.Contains(variableGroup.VariableGroupId))
                    {
                        continue;
                    }
                    AddVariableGroup(variableGroup, false);
                }
            }
            else
            {
                IncludeExternalDependentVariableGroups();
            }

            _hasPopulatedExternalDependentVariableGroups = true;
        }

        public IList<IVariableExt> GetExternalVariables()
        {
            PopulateExternalDependentVariableGroups();
            // ToDictionary throws if two displayed variables share a VariableId, so ids must be
            // unique across the displayed groups.
            var variableIdDictionary = _displayVariable.ToDictionary(v => v.VariableId);
            // External variables are dependencies that are not active variables of a displayed
            // group.
            return _dependentVariables.Values.Where(v => !variableIdDictionary.ContainsKey(v.VariableId)).ToList();
        }

        private void AddExpression(int? variableId, String expressionName, VariableExpression expression)
        {
            // A null expression is ignored, so a group or variable without an expression adds
            // nothing.
            if (expression == null)
                return;

            VariableAssignmentExpression assignmentExpression =
                new VariableAssignmentExpression(variableId, expression);
            _expressionsOnCurrentPage.Add(new NameValue<VariableAssignmentExpression>(expressionName, assignmentExpression));

            foreach (IVariableExt variable in expression.DependentVariables.Values)
            {
                _dependentVariables[variable.VariableId] = variable;
            }
        }

        private void AddVariableGroup(IVariableGroupExt variableGroup,
            bool includeNumericCalculations)
        {
            // The group is marked as added before its expression is processed, so the recursive
            // dependency search never selects it again.
            _addedVariableGroups.Add(variableGroup.VariableGroupId);

            VariableExpression expression = variableGroup.ConsolidatedVariableGroupExpression;
            if (expression != null)
            {
                AddExpression(null, variableGroup.VariableGroupName, expression);
            }

            // Only displayed groups pass true. Groups pulled in as dependencies contribute just
            // their consolidated expression.
            if (includeNumericCalculations)
            {
                foreach (IVariableExt variable in variableGroup.Variables)
                {
                    if (!Equals(variable.VariableType, VariableType.NumericCalculation)
                        || !variable.IsActive)
                    {
                        continue;
                    }
                    AddExpression(variable.VariableId, variable.Code, variable.VariableExpression);
                }
            }
        }

        private string GetCalculationCode()
        {
            StringBuilder result = new StringBuilder();

            // "Non calculation" variables are handled by adding variable
            // groups and their dependent variables.
            foreach (NameValue<VariableAssignmentExpression> assignmentExpression in _expressionsOnCurrentPage)
            {
                VariableAssignmentExpression expression = assignmentExpression.Value;
                StringBuilder dependentIds = GetDependentVariableIds(expression.Expression);
                string variableId =
                    expression.VariableId.HasValue ? expression.VariableId.ToString() : "null";
                string expressionText = expression.Expression.ExecutableExpression;
                string includeMissingValuesText = false.ToString().ToLower(CultureInfo.InvariantCulture);
                // The flag defaults to false. It is read from the variable only when the
                // expression belongs to an active displayed variable, so group and page
                // expressions, which have no variable id, always get false.
                if (expression.VariableId.HasValue)
                {
                    IVariableExt ext = _displayVariable.FirstOrDefault(v => v.VariableId == expression.VariableId.Value);
                    if (ext != null)
                    {
                        includeMissingValuesText = ext.IncludeMissingValuesForExpression.ToString().ToLower(CultureInfo.InvariantCulture);
                    }
                }

                result.AppendFormat(AddCalculationJavaScript, variableId, JavaScriptUtils.EscapeQuotes(assignmentExpression.Name),
                    JavaScriptUtils.EscapeQuotes(expressionText), dependentIds, includeMissingValuesText);
                result.AppendLine();
            }

            // We may have variables with expressions in groups with expressions using variables that aren't on the current
            // panel page.  Add calculations so that we can recalculate the result.
            foreach (var dependentVariable in _dependentVariables.Values.Where(v => Equals(v.VariableType, VariableType.NumericCalculation)))
            {
                // IncludeExternalDependentVariableGroups skips numeric-calculation dependencies,
                // so each one is registered here under its own id and code. Those without an
                // expression are skipped.
                VariableExpression expression = dependentVariable.VariableExpression;
                if (expression == null)
                {
                    continue;
                }
                StringBuilder dependentIds = GetDependentVariableIds(expression);
                string includeMissingValuesText = dependentVariable.IncludeMissingValuesForExpression.ToString().ToLower(CultureInfo.InvariantCulture);
                result.AppendFormat(AddCalculationJavaScript, dependentVariable.VariableId, JavaScriptUtils.EscapeQuotes(dependentVariable.Code),
                    expression.ExecutableExpression.Replace("'", @"\'"), dependentIds, includeMissingValuesText);
                result.AppendLine();
            }

            return result.ToString();

        }

        /// <summary>
        /// Joins the ids with commas and no trailing separator. An expression with no dependencies
        /// yields an empty builder, which is written as ''.
        /// </summary>
        private static StringBuilder GetDependentVariableIds(VariableExpression expression)
        {
            StringBuilder dependentIds = new StringBuilder();
            foreach (Variable variable in expression.DependentVariables.Values)
            {
                if (dependentIds.Length > 0)
                {
                    dependentIds.Append(",");
                }
                dependentIds.Append(variable.VariableId);
            }
            return dependentIds;
        }

        /// <summary>
        /// For each non-calculation dependent variable, adds the group whose consolidated
        /// expression references it. Adding a group can add entries to _dependentVariables, which
        /// would invalidate the running enumeration. So after each addition the method recurses to
        /// rescan from the start and then returns. It ends once a full pass adds nothing, and each
        /// group is added at most once.
        /// </summary>
        private void IncludeExternalDependentVariableGroups()
        {
            foreach (IVariableExt externalDependentVariable in _dependentVariables.Values)
            {
                if (Equals(externalDependentVariable.VariableType, VariableType.NumericCalculation))
                {
                    continue;
                }

                int variableGroupId = externalDependentVariable.VariableGroupId;
                if (_addedVariableGroups.Contains(variableGroupId))
                {
                    continue;
                }

                var variableGroup =
                    _allVariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();
                if (variableGroup == null || variableGroup.ConsolidatedVariableGroupExpression == null)
                {
                    continue;
                }

                var dependentVariables = variableGroup.ConsolidatedVariableGroupExpression.DependentVariables.Values;
                int variableId = externalDependentVariable.VariableId;
                // The variable's own group is pulled in only if that group's consolidated
                // expression actually depends on this variable.
                if (!dependentVariables.Any(v => v.VariableId == variableId))
                {
                    continue;
                }

                AddVariableGroup(variableGroup, false);
                IncludeExternalDependentVariableGroups();
                return;
            }
        }

        #endregion
    }
}
