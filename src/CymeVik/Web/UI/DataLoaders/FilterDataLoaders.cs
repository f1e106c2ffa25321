/*
 * Exposes FilterManager's project filter list and single filter queries as static Function
 * delegates.
 */
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class FilterDataLoaders
    {
        public static Function<int, FilterDataSet.FilterDataTable> FilterListAllInProject = FilterManager.SelectAllInProjectListData;
        public static Function<int, int, bool, bool, Filter> Filter = FilterManager.SelectData;
    }
}
