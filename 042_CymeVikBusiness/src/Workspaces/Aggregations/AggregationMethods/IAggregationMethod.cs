using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using System.Data.Common;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Constants.Tables;
using CymeVik.Common.Data.Linq;
namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods {
    /// <summary>
    /// Turns the raw string values of one cell into a single number.
    /// </summary>
    public interface IAggregationMethod
    {
        /// <summary>
        /// Determines if the output of the aggregation equals a count.
        /// </summary>
        bool IsCount { get; }
        /// <summary>
        /// Aggregates a set of input strings and returns a double.
        /// </summary>
        double? Aggregate(IList<string> input);

    }

}
