/*
 * Reads data sets and prepares their export. A data set's system-variable exportability is
 * adjusted from project flags before it is returned. Export runs in two calls: GetExportMetaData
 * builds metadata from initialization data and options. GetExportCrossTabData then fills a
 * cross-tab from that metadata, using either the raw encounter query or the regular one.
 */
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services.Impl
{
    public class DataSetServices : IDataSetServices
    {
        /// <summary>
        /// Takes the four export permissions from the project value and delegates to the flag-based
        /// overload.
        /// </summary>
        public DataSet GetDataSet(int dataSetId, ProjectValue projectValue)
        {
            return GetDataSet(dataSetId, projectValue.IsReferenceIdExportAllowed, projectValue.IsSubjectNameExportAllowed,
                projectValue.IsProjectSpecificIdExportAllowed, projectValue.ShowScreeningAndEnrollmentDate);
        }

        public DataSet GetDataSet(int dataSetId, bool isReferenceIdExportable, bool isNameExportable,
            bool isProjectSpecificIdExportable, bool isScreenAndEnrollDateExportable)
        {
            var set = DataSetDAO.GetDataSet(dataSetId);
            DataSetUtils.AdjustIsExportablePropertyOnSystemVariables(set, isReferenceIdExportable, isNameExportable,
                isProjectSpecificIdExportable, isScreenAndEnrollDateExportable);
            return set;
        }

        public DataSetExportMetaData GetExportMetaData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions,
            SystemRole role)
        {
            // With no options, null is sent instead of a collapse choice, and the options are then
            // built from the data set's own settings.
            var collapseIntervals = dataSetExportOptions != null ? dataSetExportOptions.CollapseIntervals : (bool?)null;
            var initializationData = DataSetExportDAO.GetInitializationData(userId, dataSetId, collapseIntervals, role);
            if (dataSetExportOptions == null)
            {
                var set = initializationData.DataSet;
                // The collapse, categorical-display and column-naming choices come from the data
                // set loaded with the initialization data.
                dataSetExportOptions = new DataSetExportOptions(set.CollapseIntervals,
                    set.ShowCategoricalVariableValue, set.UseCodeForColumnName);
            }
            var metaData = DataSetExportMetaData.CreateInstance(dataSetId, dataSetExportOptions, initializationData);
            return metaData;
        }

        public DataSetCrossTabData GetExportCrossTabData(int userId, DataSetExportMetaData metaData,
            ProjectRoles projectRoles, int? filterId, SystemRole role)
        {
            // The cross-tab is created empty from the metadata and filled in place by one of the
            // two DAO calls.
            var crossTabData = DataSetCrossTabData.Create(metaData.DataSetId, projectRoles, metaData);
            // Only the regular export receives the system role; the raw encounter export is given
            // the user, the cross-tab and the filter.
            if (metaData.IsRawExport)
            {
                DataSetExportDAO.GetRawEncounterExportData(userId, crossTabData, filterId);
            }
            else
            {
                DataSetExportDAO.GetExportData(userId, crossTabData, filterId, role);
            }
            return crossTabData;
        }
    }
}
