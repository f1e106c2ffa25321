/*
 * Counts the entries that are neither null nor empty, so ["1", "", "x", null] gives 2; IsCount is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
	public sealed class AggregationMethodCount : IAggregationMethod
	{
		public double? Aggregate(IList<string> input)
		{
			return input.Where(s => !string.IsNullOrEmpty(s))
				.Count();
		}

		public bool IsCount { get { return true; } }
	}
}
