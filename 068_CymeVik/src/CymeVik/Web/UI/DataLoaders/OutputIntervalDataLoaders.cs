using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All output interval loaders for the presentation layer.
    /// </summary>
    public static class OutputIntervalDataLoaders
    {
        #region OutputIntervalList
        /// <summary>
        /// The output interval group list function.
        /// </summary>
        public static Function<int, OutputIntervalDataSet.OutputIntervalGroupDataTable> OutputIntervalGroupList =
            new Function<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(OutputIntervalManager.SelectGroupListData);
        #endregion

        #region OutputIntervalGroup
        /// <summary>
        /// The output interval group function.
        /// </summary>
        public static Function<int, int, OutputIntervalGroup> OutputIntervalGroup =
            new Function<int, int, OutputIntervalGroup>(OutputIntervalManager.SelectData);
        #endregion
    }
}
