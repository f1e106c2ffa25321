#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Data.Dao.Randomization;
using CymeVik.Business.Documents;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Business.Portals;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.Dao.DataEntry;
using ProjectSubjectDAO = CymeVik.Business.Data.Dao.Subjects.ProjectSubjectDAO;
using ProjectSubject = CymeVik.Business.Subjects.ProjectSubject;
using Subject = CymeVik.Business.SubjectsNS.Subject;
using TreatmentGroupDAO = CymeVik.Business.Data.Dao.Randomization.TreatmentGroupDAO;
using VariableDAO = CymeVik.Business.Data.Dao.VariableGroups.VariableDAO;
using SubjectDAO = CymeVik.Business.Data.Dao.Subjects.SubjectDAO;
using EncounterDAO = CymeVik.Data.Dao.EncounterDAO;
#endregion

namespace CymeVik.Business.Services.Impl
{
    public class ProjectSubjectServices : IProjectSubjectServices
    {
        /// <summary>
        /// Adds the specified subject to the specified project.
        /// </summary>
        /// <param name="updatingUserId">The updating user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="WebApiException"></exception>
        public void Add(int updatingUserId, int projectId, int subjectId, int siteId, SqlContext context = null)
        {
            var p = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            // Work in a transaction since we are doing multiple DB changes
            using (var cxt = new SqlContext(context))
            {
                try
                {
                    // Status is read inside the transaction so the in-project check and the
                    // following insert or update see the same state.
                    var enrollmentStatus = GetEnrollmentStatus(p.ProjectId, subjectId, cxt);
                    if (IsInProject(enrollmentStatus))
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectAlreadyInProject.ToError());
                    }

                    // Screening takes priority: a screened project always starts a new subject in
                    // screening, even when it also randomizes, and enrollment or randomization
                    // happens later through UpdateParticipation.
                    if (p.AreSubjectsScreened)
                    {
                        Screen(updatingUserId, p, subjectId, siteId, cxt);
                    }
                    else if (p.UseRandomization)
                    {
                        Randomize(updatingUserId, p, subjectId, siteId, enrollmentStatus, cxt);
                    }
                    else
                    {
                        Enroll(updatingUserId, p, subjectId, siteId, enrollmentStatus, cxt);
                    }
                }
                catch (Exception ex)
                {
                    // All failures go through the context so the transaction is handled in one
                    // place before the error surfaces.
                    cxt.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Removes a subject from a project.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="changeReason">The change reason.</param>
        /// <exception cref="WebApiException"></exception>
        public void Delete(int userId, int projectId, int subjectId, string changeReason)
        {
            var p = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            var enrollmentStatus = GetEnrollmentStatus(p.ProjectId, subjectId);
            // Status is read before the change reason check; an empty reason is only rejected when
            // the project requires one.
            if (p.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            ProjectSubjectFacade.RemoveFromProject(userId, p, subjectId, enrollmentStatus, changeReason);
        }

        /// <summary>
        /// Finds the project subjects.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="query">The query.</param>
        /// <param name="sortBy">The sort by.</param>
        /// <param name="sortReversed">if set to <c>true</c> [sort reversed].</param>
        /// <param name="skip">The skip.</param>
        /// <param name="take">The take.</param>
        /// <param name="requiredRoleId">The required role id.</param>
        /// <param name="projectSiteRoles">The project site roles.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public PartialList<ProjectSubjectIdentity> FindProjectSubjects(
            int userId,
            int customerId,
            int? projectId,
            string query,
            string sortBy,
            bool sortReversed,
            int skip,
            int take,
            int? requiredRoleId,
            IList<UserRole> projectSiteRoles,
            SqlContext context)
        {
            return ProjectSubjectDAO.FindSubjects(userId, customerId, projectId, query, sortBy, sortReversed, skip,
                take, requiredRoleId, projectSiteRoles, context);
        }

        /// <summary>
        /// Gets the specified project subject.
        /// </summary>
        /// <param name="viewerUserId">The viewer user id.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="includeChildData">if set to <c>true</c> [include child data].</param>
        /// <param name="callerIsSubject">if set to <c>true</c> [caller is subject].</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public ProjectSubject Get(int? viewerUserId, int customerId, int projectId, int subjectId, bool includeChildData, bool callerIsSubject, SqlContext context)
        {
            ProjectSubject retVal;
            IList<SpecialVariable> specialVars;
            HashSet<int> varIdsUsedInExpressions = null;
            List<DataEntryVariableValue> values;

            // Opened with false as its second argument, unlike the other contexts in this class;
            // the values gathered here are post-processed after the block closes so that work
            // stays outside the query's transaction.
            using (var cxt = new SqlContext(context, false))
            {
                retVal = ProjectSubjectDAO.Get(projectId, subjectId, cxt);

                // A missing subject comes back as null rather than throwing, and callers that skip
                // child data get the bare row with no view recorded.
                if (retVal == null || !includeChildData)
                {
                    return retVal;
                }

                // Load associated data

                retVal.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, default(int?), subjectId, default(int?), default(int?), cxt);
                    
                if (retVal.TreatmentGroupId.HasValue)
                {
                    retVal.TreatmentGroup = TreatmentGroupDAO.Get(retVal.TreatmentGroupId.Value, cxt);
                }

                specialVars = VariableDAO.GetSpecialVariables(customerId, projectId, cxt);

                values = DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, cxt);
                var systemValues = DataEntryVariableValueDAO.GetSystemVariableValues(projectId, subjectId, null, cxt);
                values.AddRange(systemValues);

                // The expression variable ids are only needed for redaction, which only applies
                // when the caller is the subject; otherwise the set stays null.
                if (callerIsSubject)
                {
                    varIdsUsedInExpressions = DataEntryExpressionDAO.GetAllProjectVariableIdsUsedInExpressions(customerId, projectId, cxt);
                }

                // record a sparse subject view -> implies being viewed at project level.
                SubjectDAO.RecordSubjectView(cxt, viewerUserId, projectId, subjectId, SubjectViewType.SubjectVariableValues);
            }

            /* Note: Don't want the following statements to be in the preceding using block because that will place them in the same transaction
               that was used to query the database.
            */

            retVal.VariableValues = values;

            // Must run before redaction so the death and discontinuation dates are taken from the
            // full value list, including system values.
            SetDeathAndDiscontinuationDateOnProjectSubject(retVal, specialVars, values);

            if (callerIsSubject)
            {
                // Mutates the same value list assigned to VariableValues above, so redaction is
                // visible on the returned object.
                DataEntryServiceUtils.RedactNonSubjectEnteredValues(retVal.VariableGroupStatuses, values, varIdsUsedInExpressions);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the list of subjects in the specified project.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="sqlContext">The SQL context.</param>
        /// <returns></returns>
        public IList<ProjectSubject> GetList(int projectId, SqlContext sqlContext)
        {
            return ProjectSubjectDAO.GetList(projectId, sqlContext);
        }

        /// <summary>
        /// Gets the enrollment status.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext context = null)
        {
            return SubjectDAO.GetEnrollmentStatus(projectId, subjectId, context);
        }

        /// <summary>
        /// Gets the project specific id autocomplete.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="projectSpecificId">The project specific id.</param>
        /// <returns></returns>
        public List<string> GetProjectSpecificIdAutocomplete(int userId, int projectId, string projectSpecificId)
        {
            return ProjectSubjectDAO.GetProjectSpecificIdAutocomplete(userId, projectId, projectSpecificId);
        }

        /// <summary>
        /// Gets the site id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public int? GetSiteId(int projectId, int subjectId, SqlContext context = null)
        {
            return CymeVik.Data.Dao.ProjectSubjectDAO.GetSiteIdFromProjectSubject(projectId, subjectId, context);
        }

        /// <summary>
        /// Gets the stratification factor values.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null)
        {
            return ProjectSubjectDAO.GetStratificationFactorValues(projectId, subjectId, context);
        }

        /// <summary>
        /// Gets the subject.
        /// </summary>
        /// <param name="updatingUserId">The updating user.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="includeUserInfo">if set to <c>true</c> [include user info].</param>
        /// <returns></returns>
        public Subject GetSubject(int updatingUserId, int projectId, int subjectId, bool includeUserInfo)
        {
            // need at least one role for project.
            var roleAssignments = new List<UserRoleAssignment>
            {
                new UserRoleAssignment(UserRole.SubjectManagement, -1, projectId: projectId, siteId: -1)
            };
            return SubjectFacade.SelectData(updatingUserId, subjectId, roleAssignments, includeUserInfo, false, null);
        }

        /// <summary>
        /// Gets the subject's projects.
        /// </summary>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="subjectAccessibleOnly">if set to <c>true</c> [subject accessible only].</param>
        /// <param name="sqlContext">The SQL context.</param>
        /// <returns></returns>
        public IList<ProjectSubjectSummary> GetSubjectsProjects(int subjectId, bool subjectAccessibleOnly, SqlContext sqlContext)
        {
            return ProjectSubjectDAO.GetSubjectsProjects(subjectId, subjectAccessibleOnly, sqlContext);
        }

        /// <summary>
        /// Gets the variable group completion statuses.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public IList<DataEntryVariableGroupStatus> GetVariableGroupStatuses(int projectId, int subjectId, SqlContext context)
        {
            return DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, default(int?), subjectId, default(int?), default(int?), context);
        }

        /// <summary>
        /// Gets the variable group statuses with incomplete variables.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <returns></returns>
        public IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatusesWithIncompleteVariables(int projectId, int subjectId)
        {
            return ProjectSubjectDAO.GetVariableGroupStatuses(projectId, subjectId);
        }

        /// <summary>
        /// Determines whether [is subject in project] [the specified project id].
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="sqlContext">The SQL context.</param>
        /// <returns>
        ///   <c>true</c> if [is subject in project] [the specified project id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSubjectInProject(int projectId, int subjectId, SqlContext sqlContext)
        {
            return ProjectSubjectDAO.IsSubjectInProject(projectId, subjectId, sqlContext);
        }

        /// <summary>
        /// Signs the or un sign variable group statuses.
        /// </summary>
        /// <param name="lastUpdateUserId">The last update user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="changeReason">The change reason.</param>
        /// <param name="entities">The entities.</param>
        /// <param name="context">The context.</param>
        public void SignOrUnSignVariableGroupStatuses(
            int lastUpdateUserId,
            int projectId,
            int subjectId,
            string changeReason,
            IEnumerable<DataEntryVariableGroupStatus> entities,
            SqlContext context)
        {
            DataEntryVariableGroupStatusDAO.SignOrUnSign(
                lastUpdateUserId,
                projectId,
                subjectId,
                default(int?),
                changeReason,
                entities,
                context);
        }

        /// <summary>
        /// Saves the specified project subject.
        /// </summary>
        /// <param name="lastUpdateUserId">The last update user id.</param>
        /// <param name="updateBySubject"></param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectSubject">The project subject.</param>
        /// <param name="allowIncomplete">if set to <c>true</c> [allow incomplete].</param>
        /// <param name="variableGroupIdToValidate">The variable group id to validate.</param>
        /// <param name="changeReason">The change reason.</param>
        /// <param name="variables">The variables.</param>
        /// <returns></returns>
        public IList<CymeVik.Common.Core.Errors.CymeVikError> Save(
            int lastUpdateUserId,
            bool updateBySubject,
            int customerId,
            ProjectSubject projectSubject,
            bool allowIncomplete,
            int? variableGroupIdToValidate,
            string changeReason,
            IList<DataEntryVariableDefinition> variables)
        {
            var isInsert = projectSubject.IsInsert;
            var projectId = projectSubject.ProjectId;
            var subjectId = projectSubject.SubjectId;

            // Validate Subject's entered data

            var errors = new List<CymeVik.Common.Core.Errors.CymeVikError>();

            // data has to be validated in the context of a project's variables list,
            // as of the latter, it may update an existing variable or add a new one: so,
            // validating in the context of a project variable list makes sense.
            
            using (var cxt = new SqlContext()) {
                // When the caller passes no definitions they are loaded here within the same
                // context; passing them avoids a second lookup.
                variables = variables ?? ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId, cxt);
                
                // ToDictionary throws on a duplicate VariableId, so the definition list must hold
                // each variable once.
                var variableMap = variables.ToDictionary(v => v.VariableId);
                var currentVarStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, default(int?), subjectId, default(int?), default(int?), cxt);
                // Only groups whose status already exists for the subject are validated; a null
                // variableGroupIdToValidate means all of them, and when the subject is the one
                // updating, only groups flagged SubjectDataEntered are validated, so staff-only
                // groups are skipped.
                var groupsToValidate = currentVarStatuses.Where(vg => (!variableGroupIdToValidate.HasValue || vg.VariableGroupId == variableGroupIdToValidate.Value) && (!updateBySubject || vg.SubjectDataEntered))
                    .Select(vg => vg.VariableGroupId)
                    .ToList();
                DataEntryServiceUtils.ValidateVariableValues(variableMap, projectSubject.VariableValues, groupsToValidate, errors);

                // Groups explicitly marked NotCollected are passed separately so the completeness
                // check can treat them differently from groups left empty.
                var unspecifiedVarGroupIds = projectSubject.VariableGroupStatuses.Where(s => s.DataCompletionStatus == DataCompletionStatus.NotCollected).Select(s => s.VariableGroupId).ToList();
                DataEntryServiceUtils.ValidateCompleteness(variables, projectSubject.VariableValues, groupsToValidate, unspecifiedVarGroupIds, allowIncomplete, errors);
                // Validation errors are returned, not thrown, and nothing is written when any
                // exist.
                if (errors.Any())
                {
                    return errors;
                }

                // Save the data

                var storedValues = isInsert ? new List<DataEntryVariableValue>() : DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, cxt);

                // include system variable values so that changes to the system variable results (via recalc/overloaded values)
                // can participate in the "save" 
                var systemVariableValues = DataEntryVariableValueDAO.GetSystemVariableValues(projectId, subjectId, default(int?), cxt);
                // Stored values now include system values, so DetermineChanges compares
                // recalculated or overridden system results too.
                storedValues.AddRange(systemVariableValues);

                // Only when the subject is saving their own data are expression variables looked
                // up; staff saves pass null.
                var varIdsUsedInExpressions = updateBySubject ? DataEntryExpressionDAO.GetAllProjectVariableIdsUsedInExpressions(customerId, projectId, cxt) : null;
                var changedData = DataEntryServiceUtils.DetermineChanges(projectSubject.VariableValues, storedValues, false, false, null, variableMap, groupsToValidate, varIdsUsedInExpressions);
                // System variable changes are moved onto the ProjectSubject itself here, so they
                // must be pulled out before ProjectSubjectDAO.Save writes that row.
                DataEntryServiceUtils.SetSystemVariablesOnProjectSubjectAndRemoveFromChanges(projectSubject, changedData);

                try
                {
                    ProjectSubjectDAO.Save(lastUpdateUserId, projectSubject, changeReason, cxt);

                    // Uses the statuses read before the save plus the groups that actually
                    // changed, so a group's status only moves when its data did or when this is an
                    // insert.
                    var varGroupStatusUpdates = DataEntryServiceUtils.SynchVariableGroupStatusesAndGetChanges(
                        isInsert,
                        projectSubject.VariableGroupStatuses,
                        currentVarStatuses,
                        changedData.ChangedVariableGroupIds);
                    DataEntryVariableGroupStatusDAO.Save(
                        projectId,
                        subjectId,
                        default(int?),
                        default(int?),
                        varGroupStatusUpdates,
                        cxt);

                    // Hidden values are flushed before the changed values are written, so a value
                    // saved in this call is not removed by the flush.
                    DataEntryVariableValueDAO.FlushHiddenVariables(projectId, subjectId, default(int?), default(int?), cxt);

                    DataEntryVariableValueDAO.Save(
                        lastUpdateUserId,
                        projectId,
                        subjectId,
                        default(int?),
                        changedData.ChangedValues,
                        default(int?),
                        default(int?),
                        variableMap,
                        changeReason,
                        cxt
                        );

                    DataEntryVariableValueDAO.SaveSystemVariableValues(lastUpdateUserId, customerId, projectId, subjectId, default(int?), changedData, cxt);
                    
                    // Completion status is recomputed last, after statuses and values are written,
                    // so it reflects the saved data.
                    ProjectSubjectDAO.UpdateDataCompletionStatus(projectId, subjectId, cxt);

                    // Save any attached document
                    SaveDocuments(cxt, lastUpdateUserId, customerId, projectId, subjectId, changedData.ChangedValues);
                }
                catch (Exception ex)
                {
                    cxt.HandleException(ex);
                }
            }

            // Remove deleted values from return values
            projectSubject.VariableValues = projectSubject.VariableValues.Where(v => v.Value != null || !v.Enabled || v.Hidden).ToList();

            return errors;
        }

        /// <summary>
        /// Updates the participation.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="participationType">Participation type - Enroll, Screen, or Unenroll.</param>
        /// <param name="changeReason">The change reason.</param>
        /// <exception cref="System.Exception">Unsupported participationType: " + participationType</exception>
        public void UpdateParticipation(int userId, int projectId, int subjectId, int siteId, ParticipationType participationType, string changeReason)
        {
            var p = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            // Work in a transaction since we are doing multiple DB changes
            using (var cxt = new SqlContext())
            {
                var enrollmentStatus = GetEnrollmentStatus(p.ProjectId, subjectId, cxt);
                try {                    
                    switch (participationType)
                    {
                        case ParticipationType.Enroll:
                            if (p.UseRandomization)
                            {
                                Randomize(userId, p, subjectId, siteId, enrollmentStatus, cxt);
                            }
                            else
                            {
                                Enroll(userId, p, subjectId, siteId, enrollmentStatus, cxt);
                            }

                            break;

                        // Screen here means moving an enrolled subject back to screening, so it
                        // maps to Unrandomize or Unenroll rather than to Screen.
                        case ParticipationType.Screen:
                            if (p.UseRandomization)
                            {
                                Unrandomize(userId, p, subjectId, changeReason, enrollmentStatus, cxt);
                            }
                            else
                            {
                                Unenroll(userId, p, subjectId, changeReason, enrollmentStatus, cxt);
                            }

                            break;
                        default:
                            throw new Exception("Unsupported participationType: " + participationType);
                    }
                }
                catch (Exception ex)
                {
                    cxt.HandleException(ex);
                }
            }
        }

        internal static void SetDeathAndDiscontinuationDateOnProjectSubject(ProjectSubject projectSubject, IList<SpecialVariable> specialVariables, List<DataEntryVariableValue> variableValues)
        {
            // SingleOrDefault throws if more than one death date special variable is configured;
            // several discontinuation date variables are allowed and the first matching value
            // wins.
            var deathDateVariableId = specialVariables.SingleOrDefault(sv => sv.SpecialVariableTypeId == (int)SpecialVariableType.DeathDate)?.VariableIdentity;
            var deathDateValue = !deathDateVariableId.HasValue ? null : variableValues.FirstOrDefault(v => v.VariableId == deathDateVariableId.Value);

            var discontinuationDateVariables = specialVariables.Where(sv => sv.SpecialVariableTypeId == (int)SpecialVariableType.Discontinuation);
            // Death date is matched on VariableIdentity and discontinuation on VariableId.
            var discontinuationValue = variableValues.FirstOrDefault(v => discontinuationDateVariables.Any(dd => v.VariableId == dd.VariableId));

            // Existing dates on the subject are left untouched when no value is found; they are
            // never cleared here.
            if (deathDateValue != null && deathDateValue.Value != null)
            {
                projectSubject.DeathDate = deathDateValue.Value;
            }

            if (discontinuationValue != null && discontinuationValue.Value != null)
            {
                projectSubject.DiscontinuationDate = discontinuationValue.Value;
            }
        }

        private static void AddSubjectToProject(int updatingUserId, int projectId, int subjectId, int siteId, EnrollmentStatus enrollmentStatus, ProjectValue project, SqlContext context)
        {
            var projectSubject = new ProjectSubject
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                SiteId = siteId,
                EnrollmentStatus = enrollmentStatus,
            };

            // A project specific id is only generated when a template is set; otherwise the
            // subject is added without one.
            if (!string.IsNullOrEmpty(project.ProjectSpecificIdTemplate))
            {
                projectSubject.ProjectSpecificId = ProjectSubjectFacade.CreateUniqueProjectSpecificId(
                    context,
                    projectId,
                    siteId,
                    project.IsSubjectSequenceBySite,
                    project.ProjectSpecificIdTemplate,
                    project.TemplatePrefixList);
            }

            ProjectSubjectDAO.AddSubjectToProject(updatingUserId, projectSubject, context);
        }

        private static void Enroll(int updatingUserId, ProjectValue project, int subjectId, int siteId, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            var isInProject = IsInProject(enrollmentStatus);
            ValidateCanEnrollOrRandomizeSubject(project.ProjectId, siteId, project, enrollmentStatus, isInProject, context);

            // A subject already in the project, for example after passing screening, has its
            // status updated in place; only a new subject gets a row, a generated id and the
            // welcome e-mail.
            if (isInProject)
            {
                ProjectSubjectDAO.UpdateEnrollmentStatus(updatingUserId, project.ProjectId, subjectId, EnrollmentStatus.Enrolled, null, context);
            }
            else
            {
                AddSubjectToProject(updatingUserId, project.ProjectId, subjectId, siteId, EnrollmentStatus.Enrolled, project, context);
                
                // fire off the "Welcome to the Project" email.
                SendWelcomeEmailIfNecessary(project, subjectId, siteId, context);
            }
        }

        private static bool IsInProject(EnrollmentStatus enrollmentStatus)
        {
            // NotSet and NotInProject both mean no project row exists for the subject.
            return enrollmentStatus != EnrollmentStatus.NotSet && enrollmentStatus != EnrollmentStatus.NotInProject;
        }

        private static void SaveDocuments(
            SqlContext context,
            int userId,
            int customerId,
            int projectId,
            int subjectId,
            IEnumerable<DataEntryVariableValue> values)
        {
            foreach (var v in values)
            {
                // Only new or changed documents and signatures are saved; deleted ones are
                // skipped.
                if (v.VariableType.IsDocumentOrSignature() && v.ValueModified && !v.Delete)
                {
                    var d = v.Document;
                    d.ProjectSubjectProjectId = projectId;
                    d.ProjectSubjectSubjectId = subjectId;
                    d.SubjectSubjectId = subjectId;
                    d.VariableId = v.VariableId;
                    ServiceLocator<IDocumentServices>.Instance.Save(userId, customerId, d, context);
                }
            }
        }

        private static void PerformUnenrollment(int updatingUserId, int projectId, int subjectId, string changeReason, EnrollmentStatus effectiveScreeningStatus, SqlContext context)
        {
            var ds = CymeVik.Data.Dao.ProjectSubjectDAO.SelectData(context, projectId, subjectId, false);
            // The null-conditional makes a missing table count as not in the project, and more
            // than one row is rejected too.
            if (ds.ProjectSubject?.Rows.Count != 1)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectNotInProject.ToError());
            }

            var row = ds.ProjectSubject[0];

            // Unenrolling resets the subject to its screening status and clears enrollment date,
            // treatment group and randomization id, so a later enrollment starts fresh.
            DataSetUtils.SetIntValue(row, ds.ProjectSubject.EnrollmentStatusIdColumn, (int?)effectiveScreeningStatus);
            DataSetUtils.SetStringValue(row, ds.ProjectSubject.ChangeReasonColumn, changeReason);
            DataSetUtils.SetDateTimeValue(row, ds.ProjectSubject.EnrollmentDateColumn, null);
            DataSetUtils.SetIntValue(row, ds.ProjectSubject.TreatmentGroupIdColumn, null);
            DataSetUtils.SetStringValue(row, ds.ProjectSubject.RandomizationIdColumn, null);
            DataSetUtils.SetIntValue(row, ds.ProjectSubject.LastUpdateUserIdColumn, updatingUserId);

            CymeVik.Data.Dao.ProjectSubjectDAO.UpdateData(row, context);
        }

        private void Randomize(int updatingUserId, ProjectValue project, int subjectId,  int siteId, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            // Make sure project is configured to randomize
            if (!project.IsRandomizationConfigured)
            {
                throw new WebApiException(ErrorDefinition.Randomization.NotConfigured.ToError());
            }

            // The project is already known to randomize on reaching this point, but stratification
            // data is only demanded for screened permuted block projects, since only those collect
            // it during screening.
            if (project.UseRandomization && project.AreSubjectsScreened && project.RandomizationMethod == RandomizationMethod.PermutedBlock)
            {
                // make sure all stratification fields have a result
                var fields = ProjectSubjectDAO.GetStratificationFactorsWithoutValues(context, project.ProjectId, subjectId);
                // A non-empty result lists the factors that lack data, and is shown in the error.
                if (!string.IsNullOrEmpty(fields))
                {
                    throw new WebApiException(ErrorDefinition.Subject.StratificationFactorsWithNoData.ToError(fields));
                }
            }

            var isInProject = IsInProject(enrollmentStatus);
            ValidateCanEnrollOrRandomizeSubject(project.ProjectId, siteId, project, enrollmentStatus, isInProject, context);

            var roleAssignments = new List<UserRoleAssignment>
                {
                    new UserRoleAssignment(UserRole.SubjectManagement, project.CustomerId, projectId: project.ProjectId, siteId: siteId)
                };

            RandomizationFacade.RandomizeSubject(updatingUserId, subjectId, siteId, roleAssignments, project, context);

            // fire off the "Welcome to the Project" email.
            SendWelcomeEmailIfNecessary(project, subjectId, siteId, context);
        }

        private static void Screen(int updatingUserId, ProjectValue project, int subjectId, int siteId, SqlContext context)
        {
            if (project.UseRandomization && !project.IsRandomizationConfigured)
            {
                throw new WebApiException(ErrorDefinition.Randomization.NotConfigured.ToError());
            }

            // make sure enrolling is OK
            var errorObject = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(project.ProjectId, siteId, true, false, context);
            if (errorObject != null)
            {
                throw new WebApiException(errorObject);
            }

            AddSubjectToProject(updatingUserId, project.ProjectId, subjectId, siteId, EnrollmentStatus.InScreening, project, context);

            // fire off the "Welcome to the Project" email.
            SendWelcomeEmailIfNecessary(project, subjectId, siteId, context);
        }

        private static void SendWelcomeEmailIfNecessary(ProjectValue project, int subjectId, int siteId, SqlContext context)
        {
            if (project.HasPortalOrSubjectAccessible)
            {
                var dataSet = SubjectFacade.SelectData(-1, subjectId, null, true, false, context);
                // Only active users with an e-mail address get the message; a subject with no user
                // account is skipped.
                if ((dataSet.User?.IsActive ?? false) && !string.IsNullOrEmpty(dataSet.User.EmailAddress)) // not an account?
                {
                    var ps = ServiceLocator<IPortalServices>.Instance;
                    var portalId = ps.GetPortalIdForSiteOrDefault(project.ProjectId, siteId, context);
                    Portal portal = null;
                    // Without a site or default portal the message is still sent, with a null
                    // portal.
                    if (portalId.HasValue)
                    {
                        portal = ps.Get(portalId.Value, false, context);
                    }
                    ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(project, portal, dataSet, dataSet.User, context);
                }
            }
        }

        private void Unenroll(int updatingUserId, ProjectValue project, int subjectId, string changeReason, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            if (project.UseRandomization)
            {
                // Randomized projects must go through Unrandomize so the randomization is
                // validated before being cleared.
                throw new WebApiException(ErrorDefinition.General.UnexpectedError.ToError("Project uses randomization so subject cannot be unenrolled"));
            }

            if (!project.AreSubjectsScreened)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(6)); // Screening
            }

            if (project.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            if (enrollmentStatus != EnrollmentStatus.Enrolled)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectNotEnrolled.ToError());
            }

            var effectiveScreeningStatus = EncounterDAO.GetEffectiveScreeningEnrollmentStatus(project.ProjectId, subjectId, context);
            // If encounter data still evaluates the subject as enrolled, manual unenrollment would
            // be overridden, so it is refused.
            if (effectiveScreeningStatus == EnrollmentStatus.Enrolled)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectEnrolledByExpression.ToError());
            }

            // When screening data gives no in-project status, the subject falls back to
            // InScreening so it stays in the project.
            if (!IsInProject(effectiveScreeningStatus))
            {
                effectiveScreeningStatus = EnrollmentStatus.InScreening;
            }

            PerformUnenrollment(updatingUserId, project.ProjectId, subjectId, changeReason, effectiveScreeningStatus, context);
        }

        private void Unrandomize(int updatingUserId, ProjectValue project, int subjectId, string changeReason, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            if (!project.UseRandomization)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(5)); // Randomization
            }

            if (!project.AreSubjectsScreened)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(6)); // Screening
            }

            if (project.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            if (enrollmentStatus != EnrollmentStatus.Enrolled)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectNotEnrolled.ToError());
            }

            var effectiveScreeningStatus = EncounterDAO.GetEffectiveScreeningEnrollmentStatus(project.ProjectId, subjectId, context);
            // As in Unenroll, an expression-derived Enrolled status is refused, since it would
            // leave an enrolled subject with no randomization.
            if (effectiveScreeningStatus == EnrollmentStatus.Enrolled)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectEnrolledByExpression.ToError());
            }

            if (!IsInProject(effectiveScreeningStatus))
            {
                effectiveScreeningStatus = EnrollmentStatus.InScreening;
            }

            // Runs after all local checks and before any change, so a refusal leaves the subject's
            // row untouched.
            RandomizationFacade.ValidateSubjectCanBeUnrandomized(context, updatingUserId, project.ProjectId, subjectId);

            PerformUnenrollment(updatingUserId, project.ProjectId, subjectId, changeReason, effectiveScreeningStatus, context);
        }

        private static void ValidateCanEnrollOrRandomizeSubject(int projectId, int siteId, ProjectValue project, EnrollmentStatus currentEnrollmentStatus, bool isInProject, SqlContext context)
        {
            if (project.AreSubjectsScreened)
            {
                // Make sure that screening is complete before allowing enrollment
                if (currentEnrollmentStatus != EnrollmentStatus.PassedScreening)
                {
                    throw new WebApiException(ErrorDefinition.Subject.SubjectHasNotPassedScreening.ToError());
                }
            }
            else
            {
                // Let app code determine if enrolling would cause a data state problem
                // or a data threshold violation
                var errorObject = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(projectId, siteId, false, isInProject, context);
                if (errorObject != null)
                {
                    throw new WebApiException(errorObject);
                }
            }
        }
    }
}
