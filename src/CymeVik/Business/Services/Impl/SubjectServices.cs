/*
 * Serves subject operations mostly by handing calls straight to data-access classes and facades,
 * adding only the logic shown here. Search passes a fixed list of subject-related roles.
 * RemoveIdentifyingValuesIfNecessary blanks names and dates in search results according to each
 * result's project settings. Update hands off to UpdateData, which settles the reference id,
 * writes the subject, saves an optional data-entry document under the subject's user and then
 * writes the enrollment row. UpdateSubjectAndAddToProject validates the linked user, writes the
 * subject and its project link, then sends welcome and verification emails. Both update paths run
 * inside a transactional SqlContext and send failures to its HandleException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Randomization;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Documents;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Business.Portals;
using CymeVik.Business.Projects;
using CymeVik.Business.Randomization;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using SubjectDAO = CymeVik.Business.Data.Dao.Subjects.SubjectDAO;
using Subject = CymeVik.Business.SubjectsNS.Subject;
using ProjectValue = CymeVik.Core.Value.ProjectValue;
using ProjectSubjectDAO = CymeVik.Business.Data.Dao.Subjects.ProjectSubjectDAO;
using TreatmentGroupDAO = CymeVik.Business.Data.Dao.Randomization.TreatmentGroupDAO;
using CustomerValue = CymeVik.Business.Customers.CustomerValue;

namespace CymeVik.Business.Services.Impl
{
    public class SubjectServices : ISubjectServices
    {
        #region ISubjectServices Members

        public Subject CreateWithDefaultUser(int customerId,
            SqlContext context = null)
        {
            // The new subject and its default user are both stamped with user id 1; the user is built in
            // the caller's context when one is passed, so it joins that transaction.
            return new Subject(customerId, 1)
            {
                User = ServiceLocator<IUserServices>.Instance.CreateDefaultUser(customerId, updatingUserId: 1,
                    UserType.Subject, context)
            };
        }

        public void Delete(int updatingUserId, int subjectId)
        {
            // Fully qualified because the SubjectDAO alias at the top of the file points at the
            // business-layer class, while this call goes to the data-layer class of the same name.
            CymeVik.Data.Dao.SubjectDAO.Delete(updatingUserId, subjectId);
        }

        public PartialList<SubjectIdentity> FindSubjects(int userId, int customerId,
            string query, int? requiredRoleId,
            PagingParameters pagingParameters, SqlContext context)
        {
            // A fixed set of roles, handed to the DAO alongside requiredRoleId; it does not depend
            // on any argument, so adding or removing a role here changes the role list for every
            // call of this overload.
            var requiredUserRoles = new[]
            {
                UserRole.QueryManagement,
                UserRole.Randomize,
                UserRole.Signing,
                UserRole.SubjectAdministration,
                UserRole.SubjectManagement,
                UserRole.SubjectManagementReader,
                UserRole.SubjectManagementSecondary,
                UserRole.SubjectMessaging,
                UserRole.Unsigning,
                UserRole.ViewSubjectsTreatment
            };

            return SubjectDAO.FindSubjects(userId, customerId, query, requiredRoleId, requiredUserRoles,
                pagingParameters, context);
        }

        public List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters)
        {
            return SubjectDAO.FindSubjects(subjectSearchParameters);
        }

        public List<SubjectVariableGroupSummary> GetProjectVariableGroupSummariesForSubjectDataEntry(
            int customerId, int projectId, int subjectId)
        {
            return VariableGroupDAO.SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry(customerId, projectId, subjectId);
        }

        public Subject GetSubject(int subjectId, bool includeUserInfo, SqlContext context = null)
        {
            // Passes -1 as the updating user, no role list and false for including deleted
            // subjects, so this overload never asks for deleted subjects; the overload below lets
            // a caller supply a user, roles or deleted subjects.
            return SubjectFacade.SelectData(-1, subjectId, null, includeUserInfo, false, context);
        }

        public Subject GetSubject(int updatingUserId, int subjectId, bool includeUserInfo,
            bool includeDeletedSubjects,
            IList<UserRoleAssignment> roles = null, SqlContext context = null)
        {
            return SubjectFacade.SelectData(updatingUserId, subjectId, roles, includeUserInfo, includeDeletedSubjects, context);
        }

        public IList<ProjectIdSubjectId> GetProjectIdSubjectIdListFromProjectSpecificId(int userId, int? projectId,
            string projectSpecificId)
        {
            return SubjectDAO.GetProjectIdSubjectIdListFromProjectSpecificId(userId, projectId, projectSpecificId);
        }

        public int? GetSubjectIdFromRandomizationId(int projectId, string randomizationId)
        {
            return SubjectDAO.GetSubjectIdFromRandomizationId(projectId, randomizationId);
        }

        public int? GetSubjectIdFromReferenceId(int customerId, string referenceId, SqlContext sqlContext)
        {
            return SubjectDAO.GetSubjectIdFromReferenceId(customerId, referenceId, sqlContext);
        }

        public int? GetSubjectsCustomerId(int subjectId, SqlContext sqlContext)
        {
            return SubjectDAO.GetSubjectsCustomerId(subjectId, sqlContext);
        }

        public IDictionary<SubjectExportDataKey, string> GetExportData(int projectId, int? intervalId,
            SqlContext sqlContext)
        {
            return SubjectExportDAO.Get(projectId, intervalId,
                sqlContext);
        }

        public List<string> GetFirstNameAutocomplete(int userId, int customerId, int? projectId, string firstName)
        {
            return SubjectDAO.GetFirstNameAutocomplete(userId, customerId, projectId, firstName);
        }

        public List<string> GetLastNameAutocomplete(int userId, int customerId, int? projectId, string lastName)
        {
            return SubjectDAO.GetLastNameAutocomplete(userId, customerId, projectId, lastName);
        }

        public IList<ProjectSite> GetProjectSitesForSubjectId(int subjectId, SqlContext sqlContext)
        {
            return ProjectSubjectDAO.GetProjectSitesForSubjectId(subjectId, sqlContext);
        }

        public TreatmentGroup GetSubjectTreatment(int viewingUserId, int projectId, int subjectId,
            SqlContext context)
        {
            TreatmentGroup treatment = TreatmentGroupDAO.GetSubjectTreatmentGroup(projectId, subjectId, context);
            // A null result means no treatment group was found, and then nothing is recorded; the
            // recording call takes no SqlContext argument.
            if (treatment != null)
            {
                // if this succeeds in viewing the subject's treatment, record the view
                SubjectVariableDAO.RecordTreatmentNameView(viewingUserId, projectId, subjectId);
            }
            return treatment;
        }

        public List<string> GetReferenceIdAutocomplete(int userId, int customerId, int? projectId, string referenceId)
        {
            return SubjectDAO.GetReferenceIdAutocomplete(userId, customerId, projectId, referenceId);
        }

        public void RemoveIdentifyingValuesIfNecessary(bool showNamesForSubjectsNotInAnyProject,
            IEnumerable<SubjectSearchResult> results)
        {
            // Project settings come from the cache service, looked up once for each result that
            // has a project.
            var cacheServices = ServiceLocator<ICacheServices>.Instance;
            foreach (SubjectSearchResult result in results)
            {
                // Results with a project follow that project's two flags independently; for
                // example, a project that hides names but shows dates blanks FirstName and
                // LastName and keeps EnrollmentDate and ScreeningDate.
                if (result.ProjectId != null)
                {
                    ProjectValue project = cacheServices.GetProjectValue(result.ProjectId.Value);
                    if (!project.IsSubjectNameShown)
                    {
                        // Names are replaced with empty strings, not null, whereas hidden dates
                        // are set to null.
                        result.FirstName = "";
                        result.LastName = "";
                    }

                    if (!project.ShowScreeningAndEnrollmentDate)
                    {
                        result.EnrollmentDate = null;
                        result.ScreeningDate = null;
                    }
                }
                else
                {
                    // For results outside any project only the names are governed, by the caller's
                    // flag; their dates are left as they are.
                    if (!showNamesForSubjectsNotInAnyProject)
                    {
                        result.FirstName = "";
                        result.LastName = "";
                    }
                }
            }
        }

        public void Update(int updatingUserId, Subject subject, bool hasNameInformation, DataEntryDocument document = null,
            SqlContext context = null)
        {
            UpdateData(updatingUserId, subject, hasNameInformation, document, context);
        }

        public void UpdateSubjectAndAddToProject(Portal portal, Subject subject, ProjectValue projectValue)
        {
            var emailServices = ServiceLocator<IEmailServices>.Instance;
            User user = subject.User;
            // A new user is treated as having a changed email address; this one flag decides both
            // the isNew argument for validation and whether a verification email is sent. With no
            // user it is false.
            bool emailAddressChanged = user?.IsNew ?? false;
            if (user != null)
            {
                // Names are copied from the subject to the user before validation, so validation
                // sees the subject's current names.
                user.FirstName = subject.FirstName;
                user.MiddleInitial = subject.MiddleInitial;
                user.LastName = subject.LastName;
            }

            // One transactional context covers validation, the subject write and both emails,
            // since each of them is passed this context.
            using (var context = new SqlContext(useTransaction: true))
            {
                try
                {
                    if (user != null)
                    {
                        int projectId = projectValue.ProjectId;
                        IList<CymeVikError> errors = ServiceLocator<IUserServices>.Instance.Validate(user,
                            isNew: emailAddressChanged, projectId,
                            subjectNameRequired: projectValue.IsSubjectNameShown, context);

                        // Any validation error stops the update before the subject is written; the
                        // exception is thrown inside the try, so it reaches
                        // context.HandleException like any other failure.
                        if (errors.Count > 0)
                        {
                            throw new WebApiException(errors);
                        }
                    }

                    SubjectFacade.UpdateSubjectWithUserAndAddToProject(context, subject, portal.SiteId, projectValue);

                    // Emails go out only for an active user with a non-empty email address; the
                    // comparison with true also covers a null user, which yields null and so sends
                    // nothing.
                    if (user?.IsActive == true && !string.IsNullOrEmpty(user.EmailAddress))
                    {
                        emailServices.SendWelcomeMessage(projectValue, portal, subject, subject.User, context);

                        if (emailAddressChanged)
                        {
                            // The verification email is sent with no project, and only when the
                            // user was new.
                            emailServices.SendEmailAddressVerificationEmail(project: null, portal, user, context);
                        }
                    }
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        #endregion

        #region Private Helpers

        private static void UpdateData(int updatingUserId, Subject subject, bool hasNameInformation,
            DataEntryDocument document, SqlContext context)
        {
            // The updater is stamped on the subject before the facade write.
            subject.LastUpdateUserId = updatingUserId;
            bool generateReferenceId = false;
            // An empty reference id is accepted only when the customer settings allow
            // auto-generation; otherwise the method throws before any context or transaction is
            // opened. With a reference id present, generateReferenceId stays false.
            if (string.IsNullOrEmpty(subject.ReferenceId))
            {
                CustomerValue settings = CustomerCache.GetValue(subject.CustomerId);
                if (settings.CanAutoGenerateReferenceId)
                {
                    generateReferenceId = true;
                }
                else
                {
                    throw new Exception("Customer not configured to auto-generate Reference Id, there " +
                                        "Reference Id must not be null.");
                }
            }

            // Nests on the caller's context when one is passed and opens a transaction, so the
            // subject, document and enrollment writes share it.
            using (var localContext = new SqlContext(context, useTransaction: true))
            {
                try
                {
                    SubjectFacade.SubjectUpdate(localContext, subject, hasNameInformation, generateReferenceId);

                    // The document is handled only after the subject write, because its owner may
                    // have to be found or created from the subject's SubjectId.
                    if (document != null)
                    {
                        // The linked user's id is used when it is one the id manager treats as
                        // persisted; otherwise a subject user account is looked up or created
                        // inside localContext, so it shares the transaction.
                        if (subject.User != null && EntityIdManager.IsIdForPersistedEntity(subject.User.UserId))
                        {
                            document.UserId = subject.User.UserId;
                        }
                        else
                        {
                            // If the user doesn't exist, create a local user account
                            int id = ServiceLocator<IUserServices>
                                .Instance.GetSubjectsUserIdCreateInternalAccountIfNoneExists(
                                    subject.CustomerId, subject.SubjectId, localContext);

                            document.UserId = id;
                        }

                        SaveDocument(localContext, updatingUserId, subject.CustomerId, document);
                    }

                    // The enrollment row is tied to this subject and updater before it is written,
                    // using the project's cached settings.
                    if (subject.Enrollment != null)
                    {
                        ProjectSubjectLegacy projectSubject = subject.Enrollment.ProjectSubject;
                        projectSubject.SubjectId = subject.SubjectId;
                        projectSubject.LastUpdateUserId = updatingUserId;
                        var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectSubject.ProjectId);
                        ProjectSubjectFacade.UpdateData(localContext, projectSubject.DataSetRow,
                            projectValue);
                    }
                }
                catch (Exception e)
                {
                    localContext.HandleException(e);
                }
            }
        }

        private static void SaveDocument(SqlContext context, int updatingUserId, int customerId,
            DataEntryDocument document)
        {
            // some callers may not have any updates to save to the eCrf document
            if (document == null)
            {
                return;
            }

            // Saves under the supplied context, so the document write joins the caller's
            // transaction.
            ServiceLocator<IDocumentServices>.Instance.Save(updatingUserId, customerId, document, context);
        }

        #endregion
    }
}
