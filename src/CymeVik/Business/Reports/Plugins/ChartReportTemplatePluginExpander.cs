/*
 * Expands each stx-chart tag into a server-side script block that builds a TimeSeriesChart and
 * registers one group for each left and each right variable. It then loops over a collection, adds
 * a point for each variable on each item, and writes the chart's script to Output. Left groups
 * take ids 1 to n and right groups continue from n + 1. The item script repeats the same
 * numbering, so each point lands in its own variable's group.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports.Plugins
{
    public class ChartReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public ChartReportTemplatePluginExpander() : base("stx-chart")
        {
        }

        /// <summary>
        /// Needs the alias, collection, width and height attributes, because the dictionary indexer
        /// throws KeyNotFoundException for a missing key. Any axis setting that is absent becomes
        /// the script literal null.
        /// </summary>
        protected override string ExpandTag(Dictionary<string, string> attributes)
        {
            var leftVariables = GetVariables("left-variables", attributes);
            var rightVariables = GetVariables("right-variables", attributes);

            string alias = attributes["alias"];
            string expression = attributes["collection"];
            string expressionExpression = GetAttribute<string>("collection-expression", "", attributes);
            string userDefinedFunctions = GetAttribute<string>("collection-udf", "", attributes);

            string collectionScript = GetCollectionScript(expression, expressionExpression,
                userDefinedFunctions);

            string x = "new TimeSeriesChart({0}, {1}, {2}, {3}, {4}, {5});".FormatMe(
                GetAttribute<string>("left-axis-mode", "null", attributes),
                GetAttribute<string>("left-axis-min", "null", attributes),
                GetAttribute<string>("left-axis-max", "null", attributes),
                GetAttribute<string>("right-axis-mode", "null", attributes),
                GetAttribute<string>("right-axis-min", "null", attributes),
                GetAttribute<string>("right-axis-max", "null", attributes));
            return "<%var chart = " + x +
                   "chart.options.width = '" + attributes["width"] +
                   "';chart.options.height = '" + attributes["height"] + "';" +
                   GetChartGroupsScript(leftVariables, true) +
                   GetChartGroupsScript(rightVariables, false, leftVariables.Length) +
                   "var chartVariableIndexCollection = " + collectionScript + "; " +
                   "for (var chartVariableIndex = 0; chartVariableIndex < chartVariableIndexCollection.length; " +
                   "chartVariableIndex++) {var " + alias + "; " +
                   AssignCollectionItemScript(alias, "chartVariableIndexCollection", "chartVariableIndex") +
                   GetChartItemsScript(alias, leftVariables) +
                   GetChartItemsScript(alias, rightVariables, leftVariables.Length) +
                   "}Output.Write(chart.getScript());%>";
        }

        /// <summary>
        /// A missing or blank attribute yields an empty array. Otherwise the value is split on
        /// commas without trimming the parts, so "a, b" gives "a" and " b".
        /// </summary>
        private static string[] GetVariables(string leftVariables, Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey(leftVariables)) return new string[0];

            string variables = attributes[leftVariables].Trim();
            if (string.IsNullOrEmpty(variables)) return new string[0];

            return variables.Split(',');
        }

        /// <summary>
        /// Names each group from the last dot-separated part of its variable. With startingId 2 and
        /// left false, the variable "enc.weight" emits chart.addGroup(3, weight.definition.name,
        /// null, false).
        /// </summary>
        internal static string GetChartGroupsScript(string[] variables, bool left,
            int startingId = 0)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < variables.Length; i++)
            {
                string[] parts = variables[i].Split('.');
                string variableName = parts[parts.Length - 1];
                sb.AppendFormat("chart.addGroup({0}, {1}.definition.name, null, {2});", i + 1 + startingId,
                    variableName,
                    left ? "true" : "false");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses the full variable text, unlike the group names, and skips points whose displayValue
        /// is null. For alias e and variable v at id 1 it emits if (!v.displayValue.IsNull)
        /// chart.addItem(1, e.EncounterDate, v.displayValue.value);.
        /// </summary>
        internal static string GetChartItemsScript(string alias, string[] variables, int startingId = 0)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < variables.Length; i++)
            {
                string variableName = variables[i];
                sb.AppendFormat(
                    "if (!{2}.displayValue.IsNull) chart.addItem({0}, {1}.EncounterDate, {2}.displayValue.value);", i + 1 + startingId,
                    alias, variableName);
            }
            return sb.ToString();
        }
    }
}
