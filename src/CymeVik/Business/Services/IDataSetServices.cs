/*
 * Declares loading a data set and building export metadata and cross-tab export data from it. The
 * DataSet alias binds that name to CymeVik.Business.DataSets.DataSet.
 */
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services
{
    using DataSet = CymeVik.Business.DataSets.DataSet;
    public interface IDataSetServices
    {
        DataSet GetDataSet(int dataSetId, ProjectValue projectValue);

        /// <summary>
        /// An overload that takes four separate exportability flags instead of a ProjectValue.
        /// </summary>
        DataSet GetDataSet
            (int dataSetId,
             bool isReferenceIdExportable,
             bool isNameExportable,
             bool isProjectSpecificIdExportable,
             bool isScreenAndEnrollDateExportable);

        DataSetExportMetaData GetExportMetaData
            (int userId, 
            int dataSetId, 
            DataSetExportOptions dataSetExportOptions,
            Common.Core.Enums.UserRole role);

        /// <summary>
        /// Takes a DataSetExportMetaData, the type that GetExportMetaData returns; filterId is
        /// nullable.
        /// </summary>
        DataSetCrossTabData GetExportCrossTabData
            (int userId, 
            DataSetExportMetaData metaData, 
            int projectId, 
            IEnumerable<UserRoleAssignment> projectRoles, 
            int? filterId,
            Common.Core.Enums.UserRole role);

    }
}
