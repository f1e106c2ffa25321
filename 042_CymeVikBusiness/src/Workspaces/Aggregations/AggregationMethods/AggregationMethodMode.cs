/*
 * Aggregates string values to their mode, leaving parsing and statistics to DescriptiveStatistics;
 * IsCount is false.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
	public sealed class AggregationMethodMode : IAggregationMethod
	{
		public double? Aggregate(IList<string> input)
		{
			return new DescriptiveStatistics(input).Mode;
		}

		public bool IsCount { get { return false; } }
	}
}
