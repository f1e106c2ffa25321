/*
 * Aggregates string values to their minimum, leaving parsing and statistics to
 * DescriptiveStatistics; IsCount is false.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
	public sealed class AggregationMethodMin : IAggregationMethod
	{
		public double? Aggregate(IList<string> input)
		{
			return new DescriptiveStatistics(input).Min;
		}

		public bool IsCount { get { return false; } }
	}
}
