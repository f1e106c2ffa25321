using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
    /// <summary>
    /// Summarizes a method to aggregate numeric or non-numeric data..
    /// </summary>
    /// <remarks>
    /// Determines which values to use along with how to combine data elements. Values are combined depending on whether the data is
    /// numeric or not.
    /// </remarks>
    public interface IAggregationMethod
    {
        /// <summary>
        /// When not <see cref="string.Empty"/> it indicates that the aggregation should be a string via the StringMethod.
        /// </summary>
        string Template { get; }

        /// <summary>
        /// Combines the raw input into one value; nonNullParentGroupValueCount gives the count of
        /// non-null values in the parent group, for use as a base such as in a percentage.
        /// </summary>
        AggregatedValue Aggregate(IList<string> input, int nonNullParentGroupValueCount, DataViewItemDefinition itemDefinition, VariableType variableType);

        /// <summary>
        /// Tells whether data (that is not numeric) is to be aggregated by categories or is to be shown uniquely. It matters when reporting
        /// on tables that have column/row category parent groups. For instance, when counting values, if parent groups are by color (red, 
        /// green and blue), then <see cref="ShouldGroupByCategories"/> would return true if counting red, green and blue and would return 
        /// false if displaying each (non-numeric) value variation. Modelled after <see cref="IFormattable"/>'s
        /// <see cref="ToString(String, IFormatProvider)"/> where the string parameter's values are intended as own method's behavior.
        /// </summary>
        bool ShouldGroupByCategories(DataViewItemDefinition itemDefinition);
    }
}
