using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class IntervalDataLoaders
    {
        public static Function<int, int, int, Interval> SetupDataForAdd = IntervalManager.SelectSetupDataForAdd;
        public static Function<int, int, int, Interval> SetupDataForUpdate = IntervalManager.SelectSetupDataForUpdate;
    }
}
