/*
 * Replaces each stx-chart tag with one script block. The block builds a TimeSeriesChart, registers
 * one group per left or right variable, and loops over the tag's collection adding a point per
 * variable for each item. The block then writes the chart's script to Output. The collection comes
 * from GetCollectionScript, and the item is bound to the alias through AssignCollectionItemScript,
 * both from the base expander.
 */
using System.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports.Plugins
{
    public class ChartReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public ChartReportTemplatePluginExpander()
            : base("stx-chart")
        {
        }

        /// <summary>
        /// The alias, collection, width and height attributes must be present, or the dictionary
        /// indexer throws. Absent axis settings become the literal text null in the generated
        /// constructor call. Right-hand group and item ids start after the left ones, so left
        /// "a.x,a.y" and right "a.z" give ids 1, 2 and 3. The loop variable name is fixed, so it
        /// does not depend on the unique-id counter.
        /// </summary>
        protected override string ExpandTag(System.Collections.Generic.Dictionary<string, string> attributes)
        {
            var leftVariables = GetVariables("left-variables", attributes);
            var rightVariables = GetVariables("right-variables", attributes);
            var alias = attributes["alias"];

            var collection = attributes["collection"];
            var collectionExpression = GetAttribute("collection-expression", "", attributes);
            var collectionUdf = GetAttribute("collection-udf", "", attributes);
            var collectionScript = GetCollectionScript(collection, collectionExpression, collectionUdf);


            var chartInit = StringUtils.FormatMe("new TimeSeriesChart({0}, {1}, {2}, {3}, {4}, {5});",
                GetAttribute("left-axis-mode", "null", attributes),
                GetAttribute("left-axis-min", "null", attributes),
                GetAttribute("left-axis-max", "null", attributes),
                GetAttribute("right-axis-mode", "null", attributes),
                GetAttribute("right-axis-min", "null", attributes),
                GetAttribute("right-axis-max", "null", attributes));


            var template = 
                "<%var chart = " + chartInit +
                "chart.options.width = '" + attributes["width"] + "';" +
                "chart.options.height = '" + attributes["height"] + "';" +
                GetChartGroupsScript(leftVariables, true) +
                GetChartGroupsScript(rightVariables, false, leftVariables.Length) +
                "var chartVariableIndexCollection = " + collectionScript + "; " +
                "for (var chartVariableIndex = 0; chartVariableIndex < chartVariableIndexCollection.length; chartVariableIndex++) {" +
                "var " + alias + "; " + 
                AssignCollectionItemScript(alias, "chartVariableIndexCollection", "chartVariableIndex") +
                GetChartItemsScript(alias, leftVariables) +
                GetChartItemsScript(alias, rightVariables, leftVariables.Length) +
                "}" +
                "Output.Write(chart.getScript());" +
                "%>";

            return template;
        }

        /// <summary>
        /// The first parameter is the attribute key to read. A missing key, or a value that is
        /// blank after trimming, yields an empty array. Otherwise the value is split on commas, and
        /// the individual entries are not trimmed.
        /// </summary>
        private static string[] GetVariables(string leftVariables, System.Collections.Generic.Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey(leftVariables))
            {
                return new string[0];
            }
            var names = attributes[leftVariables].Trim();
            if (string.IsNullOrEmpty(names))
            {
                return new string[0];
            }
            return names.Split(',');
        }

        /// <summary>
        /// The text after the last dot becomes the category alias, so "e.weight" registers a group
        /// titled by weight.definition.name. The left flag decides which axis the group uses.
        /// </summary>
        internal static string GetChartGroupsScript(string[] variables, bool left, int startingId = 0)
        {
            var result = new StringBuilder();
            for (int i = 0; i < variables.Length; i++)
            {
                string v = variables[i];
                var parts = v.Split('.');
                var categoryAlias = parts[parts.Length - 1];
                result.AppendFormat("chart.addGroup({0}, {1}.definition.name, null, {2});", i + 1 + startingId, categoryAlias, left ? "true" : "false");
            }
            return result.ToString();
        }

        /// <summary>
        /// Points are added only when the variable's displayValue is not null. For alias e,
        /// variable e.weight and id 1, this emits: if (!e.weight.displayValue.IsNull)
        /// chart.addItem(1, e.EncounterDate, e.weight.displayValue.value);
        /// </summary>
        internal static string GetChartItemsScript(string alias, string[] variables, int startingId = 0)
        {
            var result = new StringBuilder();
            for (int i = 0; i < variables.Length; i++)
            {
                string v = variables[i];
                result.AppendFormat("if (!{2}.displayValue.IsNull) chart.addItem({0}, {1}.EncounterDate, {2}.displayValue.value);", i + 1 + startingId, alias, v);
            }
            return result.ToString();
        }
    }
}
