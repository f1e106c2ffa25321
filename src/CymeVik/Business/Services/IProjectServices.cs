using CymeVik.Business.Projects;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Project-level operations.
  /// </summary>
  public interface IProjectServices
  {
    /// <summary>
    /// Checks if a subject can be screened or enrolled in the given project.
    /// </summary>
    /// <param name="projectId">The project id to check.</param>
    /// <param name="siteId">Can be null, the site to validate.  If null, the check happens at the project level.</param>
    /// <param name="isForScreening">True to show the resulting error if they cannot screen a subject (projects with no site require a site to screen a subject)</param>
    /// <param name="isInProject">True to only return messages that deal with screening while the subject is already in a project</param>
    /// <param name="context">The SqlContext to operate under.</param>
    /// <returns>Null if the user can enroll/screen, a string message explaining the issue if they cannot.</returns>
    CymeVikError CanScreenOrEnrollSubject(int projectId, int? siteId, bool isForScreening, bool isInProject, SqlContext context = null);

    /// <summary>
    /// deleteSubjectsNotInOtherProjects also removes subjects who belong only to this project.
    /// Subjects who are shared with another project are kept.
    /// </summary>
    void Delete(int projectId, bool deleteSubjectsNotInOtherProjects);

    /// <summary>
    /// Gets a project by its id.
    /// </summary>
    /// <param name="projectId">The project id to search for.</param>
    Project Get(int projectId);

    /// <summary>
    /// Gets a project id by its code.
    /// </summary>
    /// <param name="projectCode">The project code to search for, case insensitive.</param>
    int? GetIdByCode(string projectCode);

    #region Data Dictionary

    /// <summary>
    /// Creates a data textfile for the entire project id.
    /// </summary>
    /// <param name="projectId">The project id to create the data dictionary for.</param>
    /// <param name="includeDoubleDataEntryColumn">True to include a double-data-entry column in the dictionary, false to omit it entirely.</param>
    Stream GetDataDictionary(int projectId, bool includeDoubleDataEntryColumn);

    #endregion

    /// <summary>
    /// For the given user, returns a list of projects and specific status data for each.
    /// </summary>
    /// <param name="userId">The user's id.</param>
    /// <param name="customerId">The user's customer -- this is a fail-safe to ensure the correct set of projects.</param>
    /// <param name="sqlContext">The SqlContext the call should act under.</param>
    IEnumerable<ProjectEnrollmentDetails> GetEnrollmentDetails(int userId, int customerId, SqlContext sqlContext);

    /// <summary>
    /// Returns an enrollment summary report across all customer projects. 
    /// Results can be filtered using the parameters provided.
    /// </summary>
    /// <param name="userId">The userId requesting this information.</param>
    /// <param name="customerId">The customerId of the selected customer (userId must be an Admin in the customerId).</param>
    /// <param name="includeDetails">If true, then results will be returned for each project; otherwise, only totals will be returned.</param>
    /// <param name="beginDate">Return projects with a start date greater than or equal to this date.  NULLABLE.</param>
    /// <param name="endDate">Return projects with an end date less than or equal to this date.  NULLABLE.</param>
    /// <param name="statusList">A list of project statuses to filter by.</param>
    /// <returns>An enrollment summary report.</returns>
    IEnumerable<ProjectSummaryReportDetails> GetEnrollmentSummaryReport(int userId, int customerId, bool includeDetails, DateTime? beginDate, DateTime? endDate, IEnumerable<ProjectStatus> statusList);

    /// <summary>
    /// Gets a value indicating if the given project has any subjects.
    /// </summary>
    /// <param name="projectId">The project to validate.</param>
    /// <param name="context">The Data Access Context to operate under.</param>
    /// <returns>True if it has one or more subjects, false otherwise.</returns>
    bool GetHasAnySubjects(int projectId, SqlContext context = null);

    /// <summary>
    /// Returns the ids of every project the customer owns.
    /// </summary>
    IEnumerable<int> GetProjectIds(int customerId);

    /// <summary>
    /// Loads several projects at once from a list of ids.
    /// </summary>
    IEnumerable<Project> GetProjectsByIds(IList<int> projectIds, SqlContext sqlContext = null);

    /// <summary>
    /// Used to keep project codes unique within one customer.
    /// </summary>
    bool IsCodeUsed(int customerId, string projectCode);

    /// <summary>
    /// Updates the given project.
    /// </summary>
    /// <param name="lastUpdateUserId">The update user id.</param>
    /// <param name="project">The project to save.</param>
    void Update(int lastUpdateUserId, ProjectsNS.Project project);
  }
}
