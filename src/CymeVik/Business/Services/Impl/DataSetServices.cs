using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Value;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
  using DataSet = CymeVik.Business.DataSets.DataSet;
  /// <summary>
  /// Provides methods for working with data sets.
  /// </summary>
  public class DataSetServices : IDataSetServices
  {

    #region GetDataSet

    /// <summary>
    /// Gets a specific data set
    /// </summary>
    /// <param name="dataSetId">The data set ID.</param>
    /// <param name="projectValue">The project information.</param>
    /// <returns>
    /// The data set (with questionnaires and variables and related data), or null if the data set does not exist.
    /// </returns>
    public DataSet GetDataSet(int dataSetId, ProjectValue projectValue)
    {
      // The project's own access flags decide which system variables stay exportable; this
      // overload only unpacks them in the order the detailed overload expects.
      return GetDataSet(dataSetId, projectValue.IsReferenceIdExportAllowed, projectValue.IsSubjectNameExportAllowed, projectValue.IsProjectSpecificIdExportAllowed, projectValue.ShowScreeningAndEnrollmentDate);
    }

    /// <summary>
    /// Gets a specific data set
    /// </summary>
    /// <param name="dataSetId">The data set ID.</param>
    /// <param name="isReferenceIdExportable">If TRUE the Subject's Reference ID field is exportable.  
    /// This should set to true if the project allows Terms access or Enhanced access
    /// and the user has one of the following roles on the project: Role.TermsOfService, Role.Coordinator or Role.Administrator.</param>
    /// <param name="isNameExportable">If TRUE the Subject's Name field is exportable.  
    /// This should set to true if the project allows Terms access or Enhanced access
    /// and the user has one of the following roles on the project: Role.TermsOfService, Role.Coordinator or Role.Administrator.</param>
    /// <param name="isProjectSpecificIdExportable">If TRUE the Subject's Project-specific ID is exportable. 
    /// This is will always be true except for cases where custom code exists.</param>
    /// <param name="isScreenAndEnrollDateExportable">If TRUE the screening and enrollment dates are exportable. 
    /// This should be set to true when the SubjectScreeningAndEnrollmentDatesAccess on the Project is set to true.</param>
    /// <returns>The data set (with questionnaires and variables and related data),
    /// or null if the data set does not exist.</returns>
    public DataSet GetDataSet(int dataSetId,
      bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable, bool isScreenAndEnrollDateExportable)
    {
      // The adjustment below runs on whatever the DAO returns, so a missing data set reaches it as
      // null.
      DataSet dataSet = DataSetDAO.GetDataSet(dataSetId);
      // Exportability of reference ID, name, project-specific ID and screening/enrollment dates is
      // set here per call, so the same data set can export different columns for different
      // callers.
      DataSetUtils.AdjustIsExportablePropertyOnSystemVariables(dataSet, isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable, isScreenAndEnrollDateExportable);
      return dataSet;
    }

    #endregion

    #region GetExportMetaData

    /// <summary>
    /// Retrieves the meta data used for a data set export.
    /// </summary>
    /// <param name="userId">The user ID.</param>
    /// <param name="dataSetId">The data set ID.</param>
    /// <param name="dataSetExportOptions">The options to be applied to the export. If null default options will be determined.</param>
    /// <param name="role">The role the user has for this data set: Owner, Viewer or previously immutable</param>
    /// <returns>The meta data.</returns>
    public DataSetExportMetaData GetExportMetaData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, UserRole role)
    {
      // Null options pass a null collapse flag to the DAO, leaving it to use the data set's own
      // setting.
      bool? collapseIntervals = dataSetExportOptions?.CollapseIntervals;
      ExportMetaDataInitializationData initData = DataSetExportDAO.GetInitializationData(userId, dataSetId, collapseIntervals, role);
      // Default options are built only after loading, because they come from the data set's stored
      // CollapseIntervals, ShowCategoricalVariableValue and UseCodeForColumnName values.
      if (dataSetExportOptions == null)
      {
        DataSet dataSet = initData.DataSet;
        dataSetExportOptions = new DataSetExportOptions(dataSet.CollapseIntervals, dataSet.ShowCategoricalVariableValue, dataSet.UseCodeForColumnName);
      }

      return DataSetExportMetaData.CreateInstance(dataSetId, dataSetExportOptions, initData);
    }

    #endregion

    #region GetExportCrossTabData

    /// <summary>
    /// Gets the cross tab data for a data set.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="metaData">The data set meta data.</param>
    /// <param name="projectId">The identifier of the project associated with this export.</param>
    /// <param name="projectRoles">The roles the user has on this project.</param>
    /// <param name="filterId">The filter (subset) ID to apply. May be null.</param>
    /// <param name="role">The role the user has for this data set: Owner, Viewer or previously immutable</param>
    /// <returns>The cross tab data</returns>
    public DataSetCrossTabData GetExportCrossTabData(int userId, DataSetExportMetaData metaData, int projectId, IEnumerable<UserRoleAssignment> projectRoles, int? filterId, UserRole role)
    {
      // The cross tab is created empty from the metadata, and the DAO calls below fill it in
      // place.
      DataSetCrossTabData crossTabData = DataSetCrossTabData.Create(metaData.DataSetId, projectId, projectRoles, metaData);

      // Raw exports read encounter-level data and do not take the data set role, unlike the
      // regular export.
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

    #endregion
  }
}
