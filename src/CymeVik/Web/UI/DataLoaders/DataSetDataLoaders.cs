/*
 * Exposes DataSetManager's data set queries as static Function delegates so callers can invoke
 * them by field.
 */
#region

using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;

#endregion

namespace CymeVik.Web.UI.DataLoaders
{
    public static class DataSetDataLoaders
    {
        public static Function<int, List<DataSet>> DataSetList = DataSetManager.GetDataSetList;

        /// <summary>
        /// Takes an id plus four flags, all passed unchanged to DataSetManager.GetDataSet.
        /// </summary>
        public static Function<int, bool, bool, bool, bool, DataSet> DataSet =
            DataSetManager.GetDataSet;

        public static Function<int, string> DataSetName = DataSetManager.GetDataSetName;
        public static Function<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData> MetaData =
            DataSetManager.GetDataSetExportMetaData;

        /// <summary>
        /// Same signature as MetaData but bound to the workspace variant of the manager method, so
        /// callers choose the variant by field, not by argument.
        /// </summary>
        public static Function<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>
            MetaDataForWorkspace = DataSetManager.GetDataSetExportMetaDataForWorkspace;
    }
}
