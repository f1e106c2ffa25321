/*
 * Removes subjects from projects and saves project-subject rows, each inside a SqlContext whose
 * exceptions go to HandleException. In projects that use randomization, removing an enrolled
 * subject first runs the unrandomization check in the same context. Saving can fill in a
 * project-specific id built from a template and the next subject sequence, retrying until the id
 * is not already in use.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class ProjectSubjectFacade
    {
        #region Remove From Project

        public static void RemoveFromProject(int userId, ProjectValue project, int subjectId, EnrollmentStatus enrollmentStatus, string changeReason)
        {
            // An empty change reason becomes null, so the DAO never receives an empty string from
            // here.
            if (string.IsNullOrEmpty(changeReason)) changeReason = null;

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // if removing an enrolled subject from a project that uses randomization,
                    // then unrandomize them first
                    if (project.UseRandomization && enrollmentStatus == EnrollmentStatus.Enrolled)
                    {
                        // Here the enrollment status comes from the caller, not the database; the
                        // check runs only when it is Enrolled and the project uses randomization.
                        RandomizationFacade.ValidateSubjectCanBeUnrandomized(context, userId, project.ProjectId, subjectId);
                    }

                    // This overload always passes a null import start time and false for rollback.
                    ProjectSubjectDAO.RemoveFromProject(context, userId, project.ProjectId, subjectId, changeReason, null, false);
                }
                catch (Exception x)
                {
                    context.HandleException(x);
                }
            }
        }

        public static void RemoveFromProject(int userId, int projectId, int subjectId, string changeReason, DateTime? importStartTime, bool rollback)
        {
            if (string.IsNullOrEmpty(changeReason))
            {
                changeReason = null;
            }

            bool useRandomization = ProjectValueCache.GetValue(projectId).UseRandomization;

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // Get enrollment status of subject in the project; this will tell us if they
                    // have been randomized or not.
                    bool isRandomized = false;
                    if (useRandomization)
                    {
                        // The status is read only when the project uses randomization. Only the
                        // first ProjectSubject row is used, and only Enrolled counts as
                        // randomized.
                        ProjectSubjectDataSet dataSet = ProjectSubjectDAO.SelectData(context, projectId, subjectId, false);
                        ProjectSubjectDataSet.ProjectSubjectRow projectSubject = dataSet.ProjectSubject[0];
                        isRandomized = projectSubject.EnrollmentStatusId == (int)EnrollmentStatus.Enrolled;
                    }

                    // if removing an enrolled subject from a project that uses randomization,
                    // then unrandomize them first
                    if (useRandomization && isRandomized)
                    {
                        RandomizationFacade.ValidateSubjectCanBeUnrandomized(context, userId, projectId, subjectId);
                    }

                    ProjectSubjectDAO.RemoveFromProject(context, userId, projectId, subjectId, changeReason, importStartTime, rollback);
                }
                catch (Exception x)
                {
                    context.HandleException(x);
                }
            }
        }

        #endregion

        #region Update Data

        public static void UpdateData(ProjectSubjectDataSet.ProjectSubjectRow projectSubject)
        {
            // Project settings come from the cache by the row's ProjectId, before the context
            // opens, and are handed to the overload below.
            ProjectValue project = ProjectValueCache.GetValue(projectSubject.ProjectId);

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    UpdateData(context, projectSubject, project);
                }
                catch (Exception x)
                {
                    context.HandleException(x);
                }
            }
        }

        public static void UpdateData(SqlContext context, ProjectSubjectDataSet.ProjectSubjectRow projectSubject, ProjectValue project)
        {
            // A generated id replaces ProjectSpecificId only when
            // ShouldAutoGenerateProjectSpecificId says so; otherwise the row is saved with the id
            // it has. Sequence and existence checks use the caller's context, the same one as the
            // save.
            if (ProjectSubjectManager.ShouldAutoGenerateProjectSpecificId(projectSubject, project))
            {
                string projSpecificId = CreateUniqueProjectSpecificId(context, project.ProjectId, projectSubject.SiteId, project.IsSubjectSequenceBySite, project.ProjectSpecificIdTemplate, project.TemplatePrefixList);
                projectSubject.ProjectSpecificId = projSpecificId;
            }

            ProjectSubjectDAO.UpdateData(projectSubject, context);
        }

        /// <summary>Queries the database to see what the 'next' subject sequence number should be, and will create a unique project specific id using it.</summary>
        public static string CreateUniqueProjectSpecificId(SqlContext context, int projectId, int siteId, bool isBySite, string template, string templatePrefixList)
        {
            bool containsSiteCode = IdGenerationUtils.ContainsSiteCodeTag(template);

            // The site code is looked up once, before the loop, and only when the template
            // contains the site code tag; otherwise CreateSubjectId receives null.
            string siteCode = containsSiteCode ? SiteDAO.GetSiteCodeById(context, siteId) : null;

            string projSpecificIdToUse;
            bool projectSpecificIdExists;

            do // loop until we find unique ProjectSpecificId
            {
                // Each pass asks for a new sequence number with siteId and isBySite passed through
                // and builds a candidate id. If the project already has that id, the loop asks
                // again.
                int nextSeq = ProjectDAO.GetNextSubjectSequence(context, projectId, siteId, isBySite);

                projSpecificIdToUse = IdGenerationUtils.CreateSubjectId(template, nextSeq, templatePrefixList, siteCode);
                projectSpecificIdExists = ProjectSubjectDAO.DoesProjectSpecificIdExist(context, projectId, projSpecificIdToUse);
            } while (projectSpecificIdExists);

            return projSpecificIdToUse;
        }

        #endregion
    }
}
