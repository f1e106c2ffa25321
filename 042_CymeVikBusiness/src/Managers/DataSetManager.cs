/*
 * Exposes dataset operations as static methods that mostly pass their arguments straight to
 * DataSetDAO or DataSetExportDAO and return the result. A few methods add steps around those
 * calls. Loading a dataset also sets the export flags on its system variables, and saving it runs
 * post-save processing. Export metadata is built from initialization data fetched by user, dataset
 * and role. Cross-tab export data is then produced from that metadata, using either the raw
 * encounter query or the regular export query.
 */
#region using statements

using System.Collections.Generic;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.Context.Model;
using CymeVik.Business.DataSets.Export.DataOptions.SectionOptions.Commands;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

#endregion

namespace CymeVik.Business.Managers
{
    public static class DataSetManager
    {
        /// <summary>
        ///   Copies a dataset defined by dataSetIdToCopy
        /// </summary>
        /// <param name="dataSetIdToCopy"> Id of the dataset we want to copy at </param>
        /// <returns> Returns the id of the new dataset </returns>
        public static int Copy(int dataSetIdToCopy, int? workspaceId)
        {
            // The nullable workspaceId is passed through unchanged, and the id the DAO reports for
            // the new dataset is returned as is.
            return DataSetDAO.Copy(dataSetIdToCopy, workspaceId);
        }

        public static void Delete(int dataSetId)
        {
            DataSetDAO.Delete(dataSetId);
        }

        public static DataSet GetDataSet(int dataSetId, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable)
        {
            DataSet dataSet = DataSetDAO.GetDataSet(dataSetId);
            // The three flags are applied to the freshly loaded dataset, so callers never receive
            // it with the stored exportable settings on its system variables.
            DataSetUtils.AdjustIsExportablePropertyOnSystemVariables(dataSet, isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable);
            return dataSet;
        }

        public static List<DataSet> GetDataSetList(int projectId)
        {
            return DataSetDAO.GetDataSetList(projectId);
        }

        public static string GetDataSetName(int dataSetId)
        {
            return DataSetDAO.GetDataSetName(dataSetId);
        }

        public static void Save(DataSet dataSet)
        {
            DataSetDAO.Save(dataSet);
            // Post-save processing runs only after the DAO save returns; if the save throws, it is
            // skipped.
            dataSet.PostSaveProcessing();
        }

        public static DataSetExportMetaData GetDataSetExportMetaDataForWorkspace(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, UserRoleEnum role)
        {
            DataSetExportMetaData dataSetExportMetaData = GetDataSetExportMetaData(userId, dataSetId, dataSetExportOptions, role);
            // This flag is set after Initialize has run, so initialization cannot overwrite it for
            // workspace exports.
            dataSetExportMetaData.DoesIncludeEncounterInformation = true;
            return dataSetExportMetaData;
        }

        public static DataSetExportMetaData GetDataSetExportMetaData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, UserRoleEnum role)
        {
            // AreIntervalsCollapsed is the only export option given to the DAO; the full options
            // object goes to CreateInstance, and Initialize then needs both.
            ExportMetaDataInitializationData exportMetaDataInitializationData = DataSetExportDAO.GetInitializationData(userId, dataSetId, dataSetExportOptions.AreIntervalsCollapsed, role);
            DataSetExportMetaData dataSetExportMetaData = DataSetExportMetaData.CreateInstance(dataSetId, dataSetExportOptions);
            dataSetExportMetaData.Initialize(exportMetaDataInitializationData);
            return dataSetExportMetaData;
        }

        public static List<UsingEntityWithParent> GetDataSetOutputVariableWhereUsed(int dataSetOutputVariableId)
        {
            return DataSetDAO.GetDataSetOutputVariableWhereUsed(dataSetOutputVariableId);
        }

        public static DataSetCrossTabData GetExportCrossTabData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions,
                                                                ProjectValue projectRoles, UserRoleEnum role)
        {
            DataSetExportMetaData dataSetExportMetaData = GetDataSetExportMetaData(userId, dataSetId, dataSetExportOptions, role);
            // This overload takes the filter from the loaded dataset's FilterId, whereas the other
            // overload lets the caller supply any filter id, including null.
            DataSetCrossTabData dataSetCrossTabData = GetExportCrossTabData(userId, dataSetExportMetaData, projectRoles,
                                                                            dataSetExportMetaData.DataSet.FilterId, role);
            return dataSetCrossTabData;
        }

        public static DataSetCrossTabData GetExportCrossTabData(int userId, DataSetExportMetaData metaData,
                                                                ProjectValue projectRoles, int? filterId, UserRoleEnum role)
        {
            var crossTabData = DataSetCrossTabData.Create(metaData.DataSetId, projectRoles, metaData);

            if (metaData.IsRawExport)
            {
                // The raw encounter path takes no role argument, unlike the regular export query
                // below.
                DataSetExportDAO.GetRawEncounterExportData(userId, crossTabData, filterId);
            }
            else
            {
                DataSetExportDAO.GetExportData(userId, crossTabData, filterId, role);
            }

            // The object created above, after being handed to one of the DAO calls, is what gets
            // returned.
            return crossTabData;
        }

        public static int GetProjectIdFromDataSet(int dataSetId)
        {
            return DataSetDAO.GetProjectIdFromDataSet(dataSetId);
        }
    }
}
