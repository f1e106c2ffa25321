using CymeVik.Business.DataSetNS;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
	/// <summary>
	/// Data loader functions for filters.
	/// </summary>
	public static class FilterDataLoaders
	{
        #region FilterListAllInProject

        /// <summary>
        /// The function for the list of all filters in a project.
        /// </summary>
        public static Function<int, FilterDataSet.FilterDataTable> FilterListAllInProject =
            new Function<int, FilterDataSet.FilterDataTable>(FilterManager.SelectAllInProjectListData);

        #endregion

		#region Filter

		/// <summary>
		/// The filter function.
		/// </summary>
		public static Function<int, int, bool, bool, Filter> Filter =
			new Function<int, int, bool, bool, Filter>(FilterManager.SelectData);
		#endregion
	}
}
