using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// Data loader functions for data sets.
    /// </summary>
	public static class DataSetDataLoaders
	{
        #region DataSetList

        /// <summary>
		/// The data set list function.
		/// </summary>
		public static Function<int, List<DataSet>> DataSetList = new Function<int, List<DataSet>>(DataSetManager.GetDataSetList);

		#endregion

		#region DataSet

		/// <summary>
		/// The data set function.
		/// </summary>
		public static Function<int, bool, bool, bool, DataSet> DataSet = new Function<int, bool, bool, bool, DataSet>(DataSetManager.GetDataSet);

		#endregion

		#region Metadata

		/// <summary>
		/// The export metadata function.
		/// </summary>
		public static Function<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData> MetaData =
			new Function<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetManager.GetDataSetExportMetaData);

		/// <summary>
		/// The export metadata function for the workspace.
		/// </summary>
		public static Function<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData> MetaDataForWorkspace =
			new Function<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetManager.GetDataSetExportMetaDataForWorkspace);

		#endregion

        #region DataSetName

        /// <summary>
        /// The data set name function.
        /// </summary>
        public static Function<int, string> DataSetName = new Function<int, string>(DataSetManager.GetDataSetName);

        #endregion
	}
}
