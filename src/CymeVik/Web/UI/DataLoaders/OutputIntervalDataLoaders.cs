/*
 * Wraps two OutputIntervalManager queries, a group list and a single group, as static Function
 * objects. The alias pins OutputIntervalManager to the Managers type, because an alias takes
 * precedence over names brought in by the namespace imports.
 */
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using OutputIntervalManager = CymeVik.Business.Managers.OutputIntervalManager;
using CymeVik.Common.Core.FunctionInvoker;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class OutputIntervalDataLoaders
    {
        public static Function<int, List<OutputIntervalGroup>> OutputIntervalGroupList = new Function<int, List<OutputIntervalGroup>>(
            OutputIntervalManager.SelectGroupListData
        );

        public static Function<int, int, OutputIntervalGroup> OutputIntervalGroup = new Function<int, int, OutputIntervalGroup>(
            OutputIntervalManager.SelectData
        );
    }
}
