/*
 * Adds a Percent statistic, also registered as %, to DescriptiveStatistics: the parsed values as a
 * share of groupCount, so 3 of 12 gives 25, and 0 when groupCount is 0.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Workspaces.Utils
{
    // ReSharper disable once InconsistentNaming
    public class GroupedDescriptiveStatistics : DescriptiveStatistics
    {
        private readonly int _groupCount;

        [AggregationMethod("%")]
        public double Percent
        {
            get
            {
                return _groupCount == 0 ? 0 : (double)Count / _groupCount * 100;
            }
        }

        public GroupedDescriptiveStatistics(IList<string> input, int groupCount) : base(input)
        {
            _groupCount = groupCount;
        }
    }
}
