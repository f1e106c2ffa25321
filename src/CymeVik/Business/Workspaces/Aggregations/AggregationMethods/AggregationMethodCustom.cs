/*
 * Aggregates a list of string values into a formatted result by filling a template with
 * descriptive statistics. The item definition's template, when non-empty, overrides the template
 * the method was built with.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Utils;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
    public sealed class AggregationMethodCustom : IAggregationMethod
    {
        public string Template { get; }

        public AggregationMethodCustom(string template)
        {
            Template = template;
        }

        public AggregatedValue Aggregate(IList<string> input, int nonNullParentGroupValueCount, DataViewItemDefinition itemDefinition, VariableType variableType)
        {
            string effectiveTemplate = (string.IsNullOrEmpty(itemDefinition.Template)) ? Template : itemDefinition.Template;

            // Grouping is signalled to the template processor whenever the item defines at least
            // one group-by output variable; both decimal settings come from the item.
            var hasGroupings = itemDefinition.GroupByOutputVariableList.Count > 0;

            string results = DescriptiveStatisticsProcessor.ProcessTemplate(new GroupedDescriptiveStatistics(input, nonNullParentGroupValueCount),
                effectiveTemplate, variableType, hasGroupings, itemDefinition.DecimalPoints, itemDefinition.DecimalPoints2);
            return AggregatedValueCustom.Create(results);
        }

        public bool ShouldGroupByCategories(DataViewItemDefinition itemDefinition)
        {
            return ShouldGroupByCategories(string.IsNullOrEmpty(itemDefinition.Template) ? Template : itemDefinition.Template);
        }

        /// <summary>
        /// Matches a percent sign anywhere, or Count, n or Percent as whole words. "n (%)" matches,
        /// while "M (SD)" and "Mean" do not, since the word boundaries keep an n inside a word from
        /// counting. An empty template gives false, and a null one makes IsMatch throw.
        /// </summary>
        public static bool ShouldGroupByCategories(string effectiveTemplate)
        {
            var countOrPercentRegex = new Regex(@"(%|\b(Count|n|Percent)\b)");
            return countOrPercentRegex.IsMatch(effectiveTemplate);
        }
    }
}
