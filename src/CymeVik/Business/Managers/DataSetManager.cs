/*
 * A static facade over the data set DAOs that copies, deletes, loads, lists and saves data sets,
 * and builds export metadata and cross-tab export data. Export runs in two stages that must happen
 * in order. GetDataSetExportMetaData first loads initialization data and creates the metadata.
 * GetExportCrossTabData then creates a cross-tab from that metadata and lets DataSetExportDAO fill
 * it. The workspace variant and the convenience cross-tab overload both reuse the metadata step
 * rather than querying on their own.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Managers
{
    using DataSet = CymeVik.Business.DataSets.DataSet;

    /// <summary>
    /// Manages DataSet-related tasks.
    /// </summary>
    public static class DataSetManager
    {
        /// <summary>
        /// Returns whatever int DataSetDAO.Copy produces; workspaceId may be null and is passed
        /// through unchanged.
        /// </summary>
        public static int Copy(int dataSetIdToCopy, int? workspaceId)
        {
           return DataSetDAO.Copy(dataSetIdToCopy, workspaceId);
        }

        public static void Delete(int dataSetId)
        {
            DataSetDAO.Delete(dataSetId, (SqlContext)null);
        }

        [Obsolete("Use ServiceLocator<IDataSetServices>.Instance.GetDataSet()")]
        public static DataSet GetDataSet(int dataSetId, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable, bool isScreenAndEnrollDateExportable)
        {
            // Loads the data set first, then rewrites the IsExportable flags of its system
            // variables from the four flags, so callers receive the adjusted object rather than
            // the stored settings.
            var result = DataSetDAO.GetDataSet(dataSetId);
            DataSetUtils.AdjustIsExportablePropertyOnSystemVariables(result, isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable, isScreenAndEnrollDateExportable);
            return result;
        }

        public static List<DataSet> GetDataSetList(int projectId)
        {
            return DataSetDAO.GetDataSetList(projectId);
        }

        public static string GetDataSetName(int dataSetId)
        {
            return DataSetDAO.GetDataSetName(dataSetId);
        }

        /// <summary>
        /// Saves a DataSet.
        /// </summary>
        public static void Save(DataSet dataSet)
        {
            // The DAO writes first and the object's post-save step runs after; if the DAO call
            // throws, PostSaveProcessing never runs.
            DataSetDAO.Save(dataSet, null);
            dataSet.PostSaveProcessing();
        }

        public static DataSetExportMetaData GetDataSetExportMetaDataForWorkspace(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, UserRole role)
        {
            var metaData = GetDataSetExportMetaData(userId, dataSetId, dataSetExportOptions, role);
            // Set after the metadata is built, so it overrides whatever value CreateInstance gave
            // it; this is the only difference from GetDataSetExportMetaData.
            metaData.DoesIncludeEncounterInformation = true;
            return metaData;
        }

        [Obsolete("Use ServiceLocator<IDataSetServices>.Instance.GetExportMetaData()")]
        public static DataSetExportMetaData GetDataSetExportMetaData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, UserRole role)
        {
            // CollapseIntervals is the only export option read at this stage; the full options
            // object goes to CreateInstance afterwards together with the loaded data.
            ExportMetaDataInitializationData exportMetaDataInitializationData = DataSetExportDAO.GetInitializationData(userId, dataSetId, dataSetExportOptions.CollapseIntervals, role);
            return DataSetExportMetaData.CreateInstance(dataSetId, dataSetExportOptions, exportMetaDataInitializationData);
        }

        public static List<UsingEntityWithParent> GetDataSetOutputVariableWhereUsed(int dataSetOutputVariableId)
        {
            return DataSetDAO.GetDataSetOutputVariableWhereUsed(dataSetOutputVariableId);
        }

        public static DataSetCrossTabData GetExportCrossTabData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, int projectId, IList<UserRoleAssignment> projectRoles, UserRole role)
        {
            var metaData = GetDataSetExportMetaData(userId, dataSetId, dataSetExportOptions, role);
            // Builds fresh metadata, uses the data set's own FilterId as the filter, then
            // delegates to the overload that takes metadata.
            return GetExportCrossTabData(userId, metaData, projectId, (IEnumerable<UserRoleAssignment>)projectRoles, metaData.DataSet.FilterId, role);
        }

        [Obsolete("Use ServiceLocator<IDataSetServices>.Instance.GetExportCrossTabData()")]
        public static DataSetCrossTabData GetExportCrossTabData(int userId, DataSetExportMetaData metaData, int projectId, IEnumerable<UserRoleAssignment> projectRoles, int? filterId, UserRole role)
        {
            DataSetCrossTabData crossTabData = DataSetCrossTabData.Create(metaData.DataSetId, projectId, projectRoles, metaData);

            // Raw exports go through the encounter query, which receives no role; all other
            // exports pass the role to GetExportData.
            if (metaData.IsRawExport)
            {
                DataSetExportDAO.GetRawEncounterExportData(userId, crossTabData, filterId);
            }
            else
            {
                DataSetExportDAO.GetExportData(userId, crossTabData, filterId, role);
            }
            // No result is taken from the DAO calls; the same crossTabData instance created above
            // is returned.
            return crossTabData;
        }

        /// <summary>
        /// Given a DataSetId returns the Project Id that the DataSet is contained in.
        /// </summary>
        public static int GetProjectIdFromDataSet(int dataSetId)
        {
            return DataSetDAO.GetProjectIdFromDataSet(dataSetId);
        }
    }
}
