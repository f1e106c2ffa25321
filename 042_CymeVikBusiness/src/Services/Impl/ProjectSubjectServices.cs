/*
 * Manages a subject's membership in a project: adding it as screened, randomized or enrolled,
 * moving it back to screened, deleting it, and loading or saving the project-subject record. Add
 * and UpdateParticipation read project settings from the cache service and open a SqlContext. They
 * then route on the AreSubjectsScreened and UseRandomization flags to Screen, Randomize, Enroll,
 * Unenroll or Unrandomize. Each of these re-checks the enrollment status and throws
 * WebApiException when a rule fails. Exceptions caught inside a context block are handed to
 * context.HandleException. Screen, Randomize and the new-row branch of Enroll end by considering a
 * welcome email.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Randomization;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Business.Portals;
using CymeVik.Business.SubjectsNS;
using CymeVik.Core.Value;
using Subject = CymeVik.Business.SubjectsNS.Subject;
using ProjectSubjectDAO = CymeVik.Business.Data.Dao.Subjects.ProjectSubjectDAO;
using CymeVik.Data;

namespace CymeVik.Business.Services.Impl
{
    public class ProjectSubjectServices : IProjectSubjectServices
    {
        /// <summary>
        /// Every step below shares the one context opened here. The final null is reached only when
        /// HandleException returns instead of rethrowing.
        /// </summary>
        public ProjectSubject Add(int userId, int projectId, int subjectId, int siteId)
        {
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // The status is read once here and passed to Screen. Enroll and Randomize read
                    // it again themselves in the same context.
                    EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId, context);
                    // Any status other than Unknown and Unmatched counts as in the project, so a
                    // subject already screened or enrolled is refused before any routing.
                    if (IsInProject(enrollmentStatus))
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectAlreadyInProject.ToError());
                    }

                    // Screened projects always start with Screen, even when they also randomize.
                    // Unscreened projects go straight to Randomize or Enroll. A screened subject
                    // moves forward later through UpdateParticipation, which requires
                    // PassedScreening.
                    if (project.AreSubjectsScreened)
                    {
                        Screen(userId, project, subjectId, siteId, enrollmentStatus, context);
                    }
                    else
                    {
                        if (project.UseRandomization)
                        {
                            Randomize(userId, project, subjectId, siteId, context);
                        }
                        else
                        {
                            Enroll(userId, project, subjectId, siteId, context);
                        }
                    }

                    // Reloads with child data through the same context, so the caller gets the row
                    // as written above.
                    return Get(project.CustomerId, projectId, subjectId, true, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }

                return null;
            }
        }

        /// <summary>
        /// No context is opened here. The status is read on its own and handed to the facade with
        /// the reason. A null or empty reason fails only when the project's UseChangeReason is set.
        /// </summary>
        public void Delete(int userId, int projectId, int subjectId, string changeReason)
        {
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId);

            if (project.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            ProjectSubjectFacade.RemoveFromProject(userId, project, subjectId, enrollmentStatus, changeReason);
        }

        /// <summary>
        /// The caller's context may be null; Save passes null when nothing changed. Returns null
        /// when no row exists, and returns the bare row without the four child reads when
        /// includeChildData is false.
        /// </summary>
        public ProjectSubject Get(int customerId, int projectId, int subjectId, bool includeChildData, SqlContext context)
        {
            ProjectSubject projectSubject;
            HashSet<int> modifiedVariableGroupIds;
            List<DataEntryVariableDefinition> dataEntryVariables;
            List<DataEntryVariableValue> variableValues;

            using (SqlContext localContext = new SqlContext(context))
            {
                projectSubject = ProjectSubjectDAO.Get(projectId, subjectId, localContext);
                if (projectSubject == null || !includeChildData)
                {
                    return projectSubject;
                }

                // Child data: group statuses, the treatment group when one is assigned, the
                // subject's variable definitions and its stored values.
                projectSubject.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus(projectId, subjectId, null, localContext);
                if (projectSubject.TreatmentGroupId != null)
                {
                    projectSubject.TreatmentGroup = TreatmentGroupDAO.Get(projectSubject.TreatmentGroupId.Value, localContext);
                }

                dataEntryVariables = DataEntryVariableDAO.GetVariablesForProjectSubject(customerId, projectId, subjectId, localContext);

                modifiedVariableGroupIds = new HashSet<int>();
                variableValues = DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, localContext);
            }

            // Runs after the context block has closed, so it works only on the lists already
            // loaded. The statuses list passed here is the same one the returned projectSubject
            // holds.
            DataEntryServiceUtils.ComposeVariableGroupStatuses(projectSubject.VariableGroupStatuses, variableValues, modifiedVariableGroupIds, dataEntryVariables, false);

            return projectSubject;
        }

        public IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null)
        {
            IList<SubjectStratificationFactorValue> subjectStratificationFactorValues = ProjectSubjectDAO.GetStratificationFactorValues(projectId, subjectId, context);
            return subjectStratificationFactorValues;
        }

        public IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatuses(int projectId, int subjectId)
        {
            return ProjectSubjectDAO.GetVariableGroupStatuses(projectId, subjectId);
        }

        /// <summary>
        /// With a null context the DAO call runs on its own, as in Delete. The Add and
        /// participation paths pass their open context so the read joins it.
        /// </summary>
        public EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext context = null)
        {
            return SubjectDAO.GetEnrollmentStatus(projectId, subjectId, context);
        }

        /// <summary>
        /// When IsModified is false, nothing is written and the stored state is returned, read
        /// without a context. Otherwise, variableGroupStatusOnly set to true skips the
        /// project-subject row and its change reason and writes only VariableGroupStatuses.
        /// </summary>
        public ProjectSubject Save(int lastUpdateUserId, int customerId, ProjectSubject projectSubject, bool variableGroupStatusOnly, string changeReason)
        {
            if (!projectSubject.IsModified)
            {
                return Get(customerId, projectSubject.ProjectId, projectSubject.SubjectId, true, null);
            }

            // Both writes and the reload share this context, so the returned object reflects what
            // was just saved.
            using (SqlContext context = new SqlContext(false))
            {
                try
                {
                    if (!variableGroupStatusOnly)
                    {
                        ProjectSubjectDAO.Save(lastUpdateUserId, projectSubject, changeReason, context);
                    }
                    DataEntryVariableGroupStatusDAO.Save(lastUpdateUserId, projectSubject.VariableGroupStatuses, context);

                    return Get(customerId, projectSubject.ProjectId, projectSubject.SubjectId, true, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
                return null;
            }
        }

        /// <summary>
        /// Here Screen means moving an enrolled subject back to screened: Unrandomize for
        /// randomized projects, Unenroll otherwise. Enroll moves a subject forward with the same
        /// Randomize-or-Enroll choice that Add makes. Other values throw, and the exception lands
        /// in HandleException.
        /// </summary>
        public void UpdateParticipation(int userId, int projectId, int subjectId, int siteId, ParticipationType participationType, string changeReason)
        {
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    switch (participationType)
                    {
                        // changeReason is used only by the backward moves, and siteId only by the
                        // forward ones.
                        case ParticipationType.Screen:
                            if (project.UseRandomization)
                            {
                                Unrandomize(userId, project, subjectId, changeReason);
                            }
                            else
                            {
                                Unenroll(userId, project, subjectId, changeReason);
                            }
                            break;
                        case ParticipationType.Enroll:
                            if (project.UseRandomization)
                            {
                                Randomize(userId, project, subjectId, siteId, context);
                            }
                            else
                            {
                                Enroll(userId, project, subjectId, siteId, context);
                            }
                            break;
                        default:
                            throw new Exception("Unsupported participationType: " + participationType);
                    }
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Builds the new row with the given status. A ProjectSpecificId is generated only when the
        /// project's template is non-empty. The facade gets the site, the sequence-by-site flag and
        /// the prefix list, and runs in the same context as the insert that follows. Without a
        /// template, ProjectSpecificId stays unset.
        /// </summary>
        private static void AddSubjectToProject(int updatingUserId, int projectId, int subjectId, int siteId, EnrollmentStatus enrollmentStatus, ProjectValue project, SqlContext context)
        {
            var projectSubject = new ProjectSubject
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                SiteId = siteId,
                EnrollmentStatus = enrollmentStatus
            };
            if (!string.IsNullOrEmpty(project.ProjectSpecificIdTemplate))
            {
                projectSubject.ProjectSpecificId = ProjectSubjectFacade.CreateUniqueProjectSpecificId(context, projectId, siteId, project.IsSubjectSequenceBySite, project.ProjectSpecificIdTemplate, project.TemplatePrefixList);
            }

            ProjectSubjectDAO.AddSubjectToProject(updatingUserId, projectSubject, context);
        }

        /// <summary>
        /// Status read, validation and write all use the caller's context. A subject already in the
        /// project, such as one at PassedScreening, has its existing row updated to Enrolled. Any
        /// other subject gets a new Enrolled row, and only that branch considers the welcome email.
        /// </summary>
        private void Enroll(int updatingUserId, ProjectValue project, int subjectId, int siteId, SqlContext context)
        {
            EnrollmentStatus currentEnrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId, context);
            bool isInProject = IsInProject(currentEnrollmentStatus);
            ValidateCanEnrollOrRandomizeSubject(project.ProjectId, siteId, project, currentEnrollmentStatus, isInProject, context);

            if (isInProject)
            {
                var projectSubject = new ProjectSubject
                {
                    ProjectId = project.ProjectId,
                    SubjectId = subjectId,
                    SiteId = siteId,
                    EnrollmentStatus = EnrollmentStatus.Enrolled
                };
                ProjectSubjectDAO.UpdateEnrollmentStatus(updatingUserId, projectSubject, null, context);
            }
            else
            {
                AddSubjectToProject(updatingUserId, project.ProjectId, subjectId, siteId, EnrollmentStatus.Enrolled, project, context);
                SendWelcomeEmailIfNecessary(context, project, subjectId, siteId);
            }
        }

        /// <summary>
        /// Unknown and Unmatched are the only statuses treated as outside the project. Screened,
        /// PassedScreening and Enrolled all count as in it.
        /// </summary>
        private static bool IsInProject(EnrollmentStatus enrollmentStatus)
        {
            return enrollmentStatus != EnrollmentStatus.Unknown && enrollmentStatus != EnrollmentStatus.Unmatched;
        }

        /// <summary>
        /// Edits the row through the dataset DAO in CymeVik.Data.Dao rather than the business DAO.
        /// Exactly one row is required; zero rows or several rows both throw SubjectNotInProject.
        /// The status becomes the given screening status and the change reason is stored.
        /// Enrollment date, treatment group and randomization id are cleared in a single update.
        /// </summary>
        private static void PerformUnenrollment(int updatingUserId, int projectId, int subjectId, string changeReason, EnrollmentStatus effectiveScreeningStatus, SqlContext context)
        {
            ProjectSubjectDataSet selectedSet = CymeVik.Data.Dao.ProjectSubjectDAO.SelectData(context, projectId, subjectId, false);
            if (selectedSet.ProjectSubject == null || selectedSet.ProjectSubject.Rows.Count != 1)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectNotInProject.ToError());
            }

            ProjectSubjectDataSet.ProjectSubjectRow row = selectedSet.ProjectSubject[0];

            row.SetIntValue(selectedSet.ProjectSubject.EnrollmentStatusIdColumn, (int) effectiveScreeningStatus);
            row.SetStringValue(selectedSet.ProjectSubject.ChangeReasonColumn, changeReason);
            row.SetDateTimeValue(selectedSet.ProjectSubject.EnrollmentDateColumn, null);
            row.SetIntValue(selectedSet.ProjectSubject.TreatmentGroupIdColumn, null);
            row.SetStringValue(selectedSet.ProjectSubject.RandomizationIdColumn, null);
            row.SetIntValue(selectedSet.ProjectSubject.LastUpdateUserIdColumn, updatingUserId);
            CymeVik.Data.Dao.ProjectSubjectDAO.UpdateData(row, context);
        }

        /// <summary>
        /// An unconfigured randomization fails first. With the minimization method in a screened
        /// project, any non-empty string from the stratification check is put into the error and
        /// stops the call. Then the same validation as Enroll runs and the facade randomizes. The
        /// welcome-email check follows whether or not the subject already had a row.
        /// </summary>
        private void Randomize(int updatingUserId, ProjectValue project, int subjectId, int siteId, SqlContext context)
        {
            if (!project.IsRandomizationConfigured)
            {
                throw new WebApiException(ErrorDefinition.Randomization.NotConfigured.ToError());
            }
            if (project.UseRandomization && project.AreSubjectsScreened && project.RandomizationMethod == RandomizationMethod.MinimizationCymeVik)
            {
                string unassignedFactors = ProjectSubjectDAO.GetStratificationFactorsWithoutValues(context, project.ProjectId, subjectId);
                if (!string.IsNullOrEmpty(unassignedFactors))
                {
                    throw new WebApiException(ErrorDefinition.Subject.StratificationFactorsWithNoData.ToError(unassignedFactors));
                }
            }

            EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId, context);
            bool isInProject = IsInProject(enrollmentStatus);
            ValidateCanEnrollOrRandomizeSubject(project.ProjectId, siteId, project, enrollmentStatus, isInProject, context);

            RandomizationFacade.RandomizeSubject(updatingUserId, subjectId, siteId, new ProjectRoles(project.ProjectId), project, context);
            SendWelcomeEmailIfNecessary(context, project, subjectId, siteId);
        }

        /// <summary>
        /// Reached only from Add, for screened projects. Randomization setup is checked first. The
        /// in-project check is then repeated with the status passed in. Project services next
        /// decide whether screening is allowed at this site, with isInProject false, and any error
        /// they return is thrown as is. A new row is inserted as Screened.
        /// </summary>
        private static void Screen(int updatingUserId, ProjectValue project, int subjectId, int siteId, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            if (project.UseRandomization && !project.IsRandomizationConfigured)
            {
                throw new WebApiException(ErrorDefinition.Randomization.NotConfigured.ToError());
            }
            if (IsInProject(enrollmentStatus))
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectAlreadyInProject.ToError());
            }

            CymeVikError error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(project.ProjectId, siteId, project.AreSubjectsScreened, false, context);
            if (error != null)
            {
                throw new WebApiException(error);
            }

            AddSubjectToProject(updatingUserId, project.ProjectId, subjectId, siteId, EnrollmentStatus.Screened, project, context);
            SendWelcomeEmailIfNecessary(context, project, subjectId, siteId);
        }

        /// <summary>
        /// Nothing is sent when the project has no subject or legacy portal, or when the subject
        /// has no user, an inactive user or an empty email address. Any exception from these calls
        /// is not caught here and reaches the caller's catch.
        /// </summary>
        private static void SendWelcomeEmailIfNecessary(SqlContext context, ProjectValue project, int subjectId, int siteId)
        {
            if (!project.HasSubjectPortalsOrLegacyPortal)
            {
                return;
            }

            Subject subject = SubjectFacade.SelectData(-1, subjectId, null, true, false, context);
            if (subject.User == null || !subject.User.IsActive || string.IsNullOrEmpty(subject.User.EmailAddress))
            {
                return;
            }

            IPortalServices portalServices = ServiceLocator<IPortalServices>.Instance;
            // The site's portal or a default is used. When no id comes back, the message is sent
            // with a null portal.
            int? portalId = portalServices.GetPortalIdForSiteOrDefault(project.ProjectId, siteId, context);
            Portal portal = null;
            if (portalId != null)
            {
                portal = portalServices.Get(portalId.Value, false, context);
            }

            ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(project.ProjectId, portal, subject, subject.User, null);
        }

        /// <summary>
        /// Valid only for screened projects without randomization. These guards run before the
        /// context opens, and their exceptions go to the caller's catch. The subject must currently
        /// be Enrolled.
        /// </summary>
        private void Unenroll(int updatingUserId, ProjectValue project, int subjectId, string changeReason)
        {
            if (project.UseRandomization)
            {
                throw new Exception("Project uses randomization so subject cannot be unenrolled");
            }
            if (!project.AreSubjectsScreened)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(6));
            }
            if (project.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId, context);
                    if (enrollmentStatus != EnrollmentStatus.Enrolled)
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectNotEnrolled.ToError());
                    }

                    // The effective screening status decides what the row reverts to. An Enrolled
                    // result is refused.
                    EnrollmentStatus effectiveScreeningStatus = EncounterDAO.GetEffectiveScreeningEnrollmentStatus(project.ProjectId, subjectId, context);
                    if (effectiveScreeningStatus == EnrollmentStatus.Enrolled)
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectEnrolledByExpression.ToError());
                    }

                    // A status outside the project falls back to Screened, so the row is never
                    // written with Unknown or Unmatched. For example, Unknown becomes Screened,
                    // while PassedScreening is kept.
                    if (!IsInProject(effectiveScreeningStatus))
                    {
                        effectiveScreeningStatus = EnrollmentStatus.Screened;
                    }

                    PerformUnenrollment(updatingUserId, project.ProjectId, subjectId, changeReason, effectiveScreeningStatus, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Reverses a randomization in a screened, randomized project. As in Unenroll, an
        /// expression-derived Enrolled status is refused, and the randomization layer must approve
        /// the change before the row is altered.
        /// </summary>
        private void Unrandomize(int updatingUserId, ProjectValue project, int subjectId, string changeReason)
        {
            // Same guards and status handling as Unenroll, but randomization must be in use.
            if (!project.UseRandomization)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(5));
            }
            if (!project.AreSubjectsScreened)
            {
                throw new WebApiException(ErrorDefinition.Project.ProjectNotConfiguredForFeature.ToError(6));
            }
            if (project.UseChangeReason && string.IsNullOrEmpty(changeReason))
            {
                throw new WebApiException(ErrorDefinition.General.ChangeReasonRequired.ToError());
            }

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    EnrollmentStatus enrollmentStatus = GetEnrollmentStatus(project.ProjectId, subjectId, context);
                    if (enrollmentStatus != EnrollmentStatus.Enrolled)
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectNotEnrolled.ToError());
                    }

                    EnrollmentStatus effectiveScreeningStatus = EncounterDAO.GetEffectiveScreeningEnrollmentStatus(project.ProjectId, subjectId, context);
                    if (effectiveScreeningStatus == EnrollmentStatus.Enrolled)
                    {
                        throw new WebApiException(ErrorDefinition.Subject.SubjectEnrolledByExpression.ToError());
                    }

                    if (!IsInProject(effectiveScreeningStatus))
                    {
                        effectiveScreeningStatus = EnrollmentStatus.Screened;
                    }

                    // Runs after the status checks and before the row changes. Every earlier step
                    // in this method only reads, so nothing has been written if this throws.
                    RandomizationFacade.ValidateSubjectCanBeUnrandomized(context, updatingUserId, project.ProjectId, subjectId);

                    PerformUnenrollment(updatingUserId, project.ProjectId, subjectId, changeReason, effectiveScreeningStatus, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// In screened projects only PassedScreening may move on; Screened, Enrolled and
        /// not-in-project statuses all fail. In unscreened projects the project services decide,
        /// told whether the subject is already in the project, and a returned error is thrown. Both
        /// callers pass project.ProjectId as projectId.
        /// </summary>
        private static void ValidateCanEnrollOrRandomizeSubject(int projectId, int siteId, ProjectValue project, EnrollmentStatus currentEnrollmentStatus, bool isInProject, SqlContext context)
        {
            if (project.AreSubjectsScreened)
            {
                if (currentEnrollmentStatus != EnrollmentStatus.PassedScreening)
                {
                    throw new WebApiException(ErrorDefinition.Subject.SubjectHasNotPassedScreening.ToError());
                }
            }
            else
            {
                CymeVikError error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(projectId, siteId, project.AreSubjectsScreened, isInProject, context);
                if (error != null)
                {
                    throw new WebApiException(error);
                }
            }
        }
    }
}
