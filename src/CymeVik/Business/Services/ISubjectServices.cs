using CymeVik.Business.Documents;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Business.Intervals;
using CymeVik.Business.Portals;
using CymeVik.Business.Projects;
using CymeVik.Business.Randomization;
using CymeVik.Business.Reports;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using System.Collections.Generic;
using Subject = CymeVik.Business.SubjectsNS.Subject;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Subject records at customer level.
  /// </summary>
  public interface ISubjectServices
  {
    /// <summary>
    /// Creates a subject with the default user created.  NOTE: Does NOT save the subject to the database.
    /// </summary>
    /// <param name="customerId">The customer id.</param>
    /// <param name="context">The database connection to operate under.</param>
    /// <returns>A subject object ready to save.</returns>
    Subject CreateWithDefaultUser(int customerId, SqlContext context = null);

    /// <summary>
    /// Records the user who deletes the subject.
    /// </summary>
    void Delete(int updatingUserId, int subjectId);

    /// <summary>
    /// Finds subjects in the customer for the given parameters.  A query is required, followed by optional paging parameters.  NOTE: The first letter of the last name and first name will always be returned for all results in order
    /// to display them in the Subject Picker, as well as the the SubjectId (used as a primary key).  The application will then be
    /// able to request the remaining information about the subject.
    /// </summary>
    /// <param name="userId">The user id executing the call (used to determine which subjects the user can see, i.e. site users).</param>
    /// <param name="customerId">The customer id owning the project(s) to search in.</param>
    /// <param name="query">The query terms.</param>
    /// <param name="requiredRoleId">The role id that the user must have in order to be included in the search result.  Typically, this is DataEntry or SiteStaff, which will find only those subjects the user can enter data for.</param>
    /// <param name="pagingParameters">The optional paging parameters.</param>
    /// <param name="context">The context to work under.  Pass in NULL to use the Shared context.</param>
    /// <returns>A list of subject identities.</returns>
    PartialList<SubjectIdentity> FindSubjects(int userId, int customerId, string query, int? requiredRoleId, PagingParameters pagingParameters, SqlContext context = null);

    /// <summary>
    /// Searches for a set of subjects to display for Universal Subject Search or the Subject Picker.
    /// NOTE: This system default search requires a query starting with one A-Z letter.  This allows us to prevent returning all subjects (prefix match --> alphanumeric index)
    /// NOTE: Look at FindProjectSubjects and FindSubjects as they are the updated way moving forward.  This is the classic Subject Picker and the universal search.
    /// </summary>
    /// <param name="subjectSearchParameters">The subject search parameters, any combination of the names, ids, dates, sites and roles.</param>
    List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters);

    /// <summary>
    /// Gets the structured/list type data (variable values) for a full/limited given subject for the given project and optional interval.
    /// This is used for data exports (Interval/Subject data export and online reports).
    /// </summary>
    /// <param name="projectId">The project id the subject is in.</param>
    /// <param name="intervalId">The interval id, or NULL to use the limited intereval.</param>
    /// <param name="sqlContext">The Sql Context to run the query under.</param>
    /// <returns>A structured/list set of data by subject id, data structure decsriptor id and specific field number.</returns>
    IDictionary<SubjectExportDataKey, string> GetExportData(int projectId, int? intervalId, SqlContext sqlContext);

    /// <summary>
    /// Prefix autocomplete on first names. A null projectId searches across the customer.
    /// </summary>
    List<string> GetFirstNameAutocomplete(int userId, int customerId, int? projectId, string firstName);

    /// <summary>
    /// Prefix autocomplete on last names. A null projectId searches across the customer.
    /// </summary>
    List<string> GetLastNameAutocomplete(int userId, int customerId, int? projectId, string lastName);

    /// <summary>
    /// Gets the project sites for a subject ID
    /// </summary>
    /// <param name="subjectId">The subject Id</param>
    /// <param name="sqlContext">The SqlContext to operate under</param>
    /// <returns>A list of sites or an empty list if none exist</returns>
    IList<ProjectSite> GetProjectSitesForSubjectId(int subjectId, SqlContext sqlContext = null);

    /// <summary>
    /// Gets the projectIds and subjectIds (project link records) from the Project Specific Id.  Based on the user's permission,
    /// they may be limited in the results that return.
    /// </summary>
    /// <param name="userId">The user id executing the call -- used to determine if there are site limitations.</param>
    /// <param name="projectId">The project id to return results for, all of the customer's projects are searched if not project is passed in.</param>
    /// <param name="projectSpecificId">The PSID for the project.</param>
    IList<ProjectIdSubjectId> GetProjectIdSubjectIdListFromProjectSpecificId(int userId, int? projectId, string projectSpecificId);

    /// <summary>
    /// Summaries of variable groups for data entry by the subject.
    /// </summary>
    List<SubjectVariableGroupSummary> GetProjectVariableGroupSummariesForSubjectDataEntry(int customerId, int projectId, int subjectId);

    /// <summary>
    /// Gets a list of reference id values for a given search parameter.  
    /// If the user is limited to sites, the list will be filtered to sites they are allowed to view.
    /// </summary>
    /// <param name="userId">The executing user (can be the pseudo user id for Subject Portal)</param>
    /// <param name="customerId">The current customer</param>
    /// <param name="projectId">The current project (can be null, in which case we search across the customer's projects)</param>
    /// <param name="referenceId">The reference id to search for (by prefix)</param>
    /// <returns>Null or a populated list of subject ids</returns>
    List<string> GetReferenceIdAutocomplete(int userId, int customerId, int? projectId, string referenceId);

    /// <summary>
    /// Gets a subject.  This always loads up the subject's PersonalInformationData.
    /// </summary>
    /// <param name="subjectId">The subject id.</param>
    /// <param name="includeUserInfo">True to include some user information likeususername, email, etc.  Use sparingly, this is an extra call and only needed when looking in the management area.  If false, the user id is also returned, though.</param>
    /// <param name="context">The Sql Context to work under.  Pass NULL for Shared context.</param>
    /// <returns>Null or a subject.</returns>
    Subject GetSubject(int subjectId, bool includeUserInfo, SqlContext context = null);

    /// <summary>
    /// includeDeletedSubjects can return subjects that were deleted. roles may be passed in to
    /// avoid looking them up again.
    /// </summary>
    Subject GetSubject(int updatingUserId, int subjectId, bool includeUserInfo, bool includeDeletedSubjects, IList<UserRoleAssignment> roles = null, SqlContext context = null);

    /// <summary>
    /// Gets the subject id for a given randomization id in a project
    /// </summary>
    /// <param name="projectId">The project id to validate the randomization id against.</param>
    /// <param name="randomizationId">The randomization id to get the subject id for</param>
    int? GetSubjectIdFromRandomizationId(int projectId, string randomizationId);

    /// <summary>
    /// Gets the subject id from a reference id.  This Id must be unique
    /// </summary>
    /// <param name="customerId">The customer</param>
    /// <param name="referenceId">The reference id</param>
    /// <param name="sqlContext">The SqlContext to working under</param>
    /// <returns>Null or a subject id</returns>
    int? GetSubjectIdFromReferenceId(int customerId, string referenceId, SqlContext sqlContext);

    /// <summary>
    /// Gets the customer id that a subject belongs to.
    /// </summary>
    /// <param name="subjectId">The subject Id</param>
    /// <returns>The customer Id, or NULL if the subject does not exist.</returns>
    int? GetSubjectsCustomerId(int subjectId, SqlContext sqlContext);

    /// <summary>
    /// Gets the subject's project's treatment group.
    /// </summary>
    /// <param name="viewingUserId">The viewing user id -- can be null to skip validation.</param>
    /// <param name="projectId">The project id.</param>
    /// <param name="subjectId">The subject id.</param>
    /// <param name="context">The context to query under.</param>
    /// <returns>A randomization treatment group.</returns>
    TreatmentGroup GetSubjectTreatment(int viewingUserId, int projectId, int subjectId, SqlContext context = null);

    /// <summary>
    /// Removes the first/last name of the subject search results if the user preference is showing subject names is turned off and the result is not from the user's project search or from the user's no-longer-in-the-project search.
    /// </summary>
    /// <param name="showNamesForSubjectsNotInAnyProject">True to show names for subjects not in any projects, false to hide them.</param>
    /// <param name="results">The results to operate on.</param>
    void RemoveIdentifyingValuesIfNecessary(bool showNamesForSubjectsNotInAnyProject, IEnumerable<SubjectSearchResult> results);

    /// <summary>
    /// Updates a subject that is already in the database.  NOTE: If the subject doesn't exist in the database, none of the child entities will
    /// be saved, unless they have their own unique logic.
    /// </summary>
    /// <param name="updatingUserId">The id of the user making the update, used to record the changes in the database.</param>
    /// <param name="subject">The subject to save.</param>
    /// <param name="hasNameInformation">True to treat this as an update over existing user name data, even if user information is empty.</param>
    /// <param name="document">The document to save against (for data export revisions).</param>
    /// <param name="context">The context to operate under.</param>
    void Update(int updatingUserId, Subject subject, bool hasNameInformation, DataEntryDocument document = null, SqlContext context = null);

    /// <summary>
    /// Updates the subject and adds them to the project, using the given portal.
    /// </summary>
    void UpdateSubjectAndAddToProject(Portal portal, Subject subject, ProjectValue projectValue);
  }
}
