using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Subject membership in projects, together with per-project data entry.
  /// </summary>
  public interface IProjectSubjectServices
  {
    /// <summary>
    /// Places a subject in a project at a site. The optional context lets this run in the caller's
    /// transaction.
    /// </summary>
    void Add(int updatingUserId, int projectId, int subjectId, int siteId, SqlContext context = null);
    /// <summary>
    /// Removes a subject from a project, with a change reason recorded.
    /// </summary>
    void Delete(int userId, int projectId, int subjectId, string changeReason);

    /// <summary>
    /// Finds subjects in a project or the entire customer for the given parameters.  A query is required, followed by optional following
    /// sortBy and paging parameters.  NOTE: The first letter of the last name and first name will always be returned for all results in order
    /// to display them in the Subject Picker, as well as the the SubjectId (used as a primary key).  The application will then be
    /// able to request the remaining information about the subject.
    /// </summary>
    /// <param name="userId">The user id executing the call (used to determine which subjects the user can see, i.e. site users).</param>
    /// <param name="customerId">The customer id owning the project(s) to search in.</param>
    /// <param name="projectId">The project id to search in, can be null if the search is global within a customer account.</param>
    /// <param name="query">The query terms.  ^, % and * are available operators (see the website includes for documentation).</param>
    /// <param name="sortBy">Optional field to sort the results by (ProjectSpecificId, FirstName, LastName, ReferenceId, SnailMail, Email, (LastName + ', ' + FirstName), PhoneNumberHome/PhoneNumberMobile/PhoneNumberWork, Gender)</param>
    /// <param name="sortReversed">True to sort the results in reverse order (descending) instead of ascending</param>
    /// <param name="skip">The skip (useful for returning paged intervals)</param>
    /// <param name="take">The number of items to retrieve in this query</param>
    /// <param name="requiredRoleId">The role id that the user must have in order to be included in the search result.  Typically, this is DataEntry or SiteStaff, which will find only those subjects the user can enter data for.</param>
    /// <param name="projectSiteRoles">The project roles. (Currently only required for Managers)</param>
    /// <param name="context">The context to work under.  Pass in NULL to use the Shared context.</param>
    /// <returns>A list of subject identities.</returns>
    PartialList<ProjectSubjectIdentity> FindProjectSubjects(int userId, int customerId, int? projectId, string query, string sortBy, bool sortReversed, int skip, int take, int? requiredRoleId, IList<UserRole> projectSiteRoles, SqlContext context = null);

    /// <summary>
    /// Gets a project subject.
    /// </summary>
    /// <param name="viewerUserId">The viewing user id - used when loading related data.  Can be null to bypass security validation checks.</param>
    /// <param name="customerId">The viewers customer id - used only to validate the viewing user (see above).</param>
    /// <param name="projectId">The project id to use in searching for the subject.  Non-null.</param>
    /// <param name="subjectId">The subject id.  Non-null.</param>
    /// <param name="includeChildData">True to load the child entities (encounters, query status list, etc.).</param>
    /// <param name="context">The context to run the query under.  Pass in NULL to run the query in shared mode.</param>
    /// <returns>A project subject entity.</returns>
    ProjectSubject Get(int? viewerUserId, int customerId, int projectId, int subjectId, bool includeChildData, bool callerIsSubject, SqlContext context = null);

    /// <summary>
    /// Gets a list of all subjects screened or enrolled in the given project.
    /// </summary>
    /// <param name="projectId">The project to search for.</param>
    /// <param name="sqlContext">The SqlContext context for the call.</param>
    /// <returns>A list or emtpy list of subjects.</returns>
    IList<ProjectSubject> GetList(int projectId, SqlContext sqlContext);
    /// <summary>
    /// Optional context; when it is left null the call runs in shared mode.
    /// </summary>
    EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext context = null);
    
    /// <summary>
    /// Variable group statuses across the whole subject in the project, not limited to one
    /// encounter.
    /// </summary>
    IList<DataEntryVariableGroupStatus> GetVariableGroupStatuses(int projectId, int subjectId, SqlContext context);

    /// <summary>
    /// Gets the site of a given subject in a project
    /// </summary>
    /// <param name="projectId">The project the subject is in.</param>
    /// <param name="subjectId">The subject to look up.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>Null or a site id.</returns>
    int? GetSiteId(int projectId, int subjectId, SqlContext context = null);

    /// <summary>
    /// Gets the stratification factor values for the given subject.
    /// </summary>
    /// <param name="projectId">The project the subject is in.</param>
    /// <param name="subjectId">The subject id to look up the values for.</param>
    /// <param name="context">The context to work under.</param>
    IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null);

    /// <summary>
    /// Gets a subject.
    /// </summary>
    /// <param name="updatingUserId">The user context.  This is used to detect if the user has sufficient privilege to get subject data (i.e. if a physician sends in their own user id as the updatingUserId,
    /// then they have access to see the subject).</param>
    /// <param name="projectId">The project id that the subject must be screened into.</param>
    /// <param name="subjectId">The subject id.</param>
    /// <param name="includeUserInfo">True to include some user information like email, username, etc.  Use sparingly, this is an extra call and only needed when looking in the management area.</param>
    /// <returns>Null or a subject.</returns>
    SubjectsNS.Subject GetSubject(int updatingUserId, int projectId, int subjectId, bool includeUserInfo);

    /// <summary>
    /// Gets a subject with all the information about their variable group statuses that have incomplete variables.
    /// </summary>
    IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatusesWithIncompleteVariables(int projectId, int subjectId);

    /// <summary>
    /// Returns the project specific ids for a subject that prefix matches the passed in search term.
    /// </summary>
    /// <param name="userId">The user id.  Used to determine if the user has permission to view other user data.</param>
    /// <param name="projectId">The project that the autocompletion search should be done in.  If null, the search is across all of the customer's projects.</param>
    /// <param name="projectSpecificId">The term to find prefix matches for.</param>
    /// <returns>Empty or populated list of the PSID values that match.</returns>
    List<string> GetProjectSpecificIdAutocomplete(int userId, int projectId, string projectSpecificId);

    /// <summary>
    /// Gets a value indicating if the given project has the given subject.
    /// </summary>
    /// <param name="projectId">The project to search in.</param>
    /// <param name="subjectId">The subject to search for.</param>
    /// <param name="sqlContext">The data access context to operate in.  Shared mode is used if this value is null.</param>
    bool IsSubjectInProject(int projectId, int subjectId, SqlContext sqlContext);

    /// <summary>
    /// Gets a list of projects the subject is associated with.
    /// This is useful for finding a subject that doesn't have an enrolled projects (i.e. they have been invited or are a screened subject)
    /// </summary>
    /// <param name="subjectId">The subject id to get the list for.</param>
    /// <param name="subjectAccessibleOnly">Set to true to filter out invitation_screening projects where both no past and no future sites are currently one of the subject's valid sites.</param>
    /// <param name="sqlContext">The SqlContext to work under, or null to work under Shared mode.</param>
    /// <returns>A list of projects the subject is in.</returns>
    IList<ProjectSubjectSummary> GetSubjectsProjects(int subjectId, bool subjectAccessibleOnly, SqlContext sqlContext = null);

    /// <summary>
    /// Project-level counterpart of the encounter Save. It returns errors and takes a change
    /// reason.
    /// </summary>
    IList<CymeVikError> Save(int lastUpdateUserId, bool updateBySubject, int customerId, ProjectSubject projectSubject, bool allowIncomplete, int? variableGroupIdToValidate, string changeReason, IList<DataEntryVariableDefinition> variables);
    
    /// <summary>
    /// Project-level counterpart of the encounter sign and unsign call.
    /// </summary>
    void SignOrUnSignVariableGroupStatuses(int lastUpdateUserId, int projectId, int subjectId, string changeReason, IEnumerable<DataEntryVariableGroupStatus> entities, SqlContext context);

    /// <summary>
    /// ParticipationType chooses the participation change to apply. Each change carries a change
    /// reason.
    /// </summary>
    void UpdateParticipation(int userId, int projectId, int subjectId, int siteId, ParticipationType action, string changeReason);
  }
}
