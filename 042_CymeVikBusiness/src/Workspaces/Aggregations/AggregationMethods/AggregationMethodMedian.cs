/*
 * Aggregates string values to their median, leaving parsing and statistics to
 * DescriptiveStatistics; IsCount is false.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
	public sealed class AggregationMethodMedian : IAggregationMethod
	{
		public double? Aggregate(IList<string> input)
		{
			return new DescriptiveStatistics(input).Median;
		}

		public bool IsCount { get { return false; } }
	}
}
