/*
 * Aggregates string values to their average, leaving parsing and statistics to
 * DescriptiveStatistics; IsCount is false.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
	public sealed class AggregationMethodAverage : IAggregationMethod
	{
		public double? Aggregate(IList<string> input)
		{
			return new DescriptiveStatistics(input).Average;
		}

		public bool IsCount { get { return false; } }
	}
}
