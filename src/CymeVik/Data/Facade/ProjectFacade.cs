/*
 * Loads a project together with its intervals, assigned sites, subject variables, medications and
 * email templates, and saves it back. The read uses one factory connection closed in a finally
 * block, then builds a Project from the six results. The save writes the project row first, copies
 * its id onto new child records, then saves sites, templates, subject variables and medications in
 * one context. For a new project, the saving user is also given every project role and, for each
 * assigned site, every project-site role.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Business.Batch;

namespace CymeVik.Data.Facade
{
    public static class ProjectFacade
    {
        public static Project SelectData(int userId, int customerId, int projectId, bool includeProjectStatusProperties)
        {
            ProjectDataSet.ProjectDataTable projectDataTable;
            IntervalDataSet.IntervalDataTable intervalList;
            SiteDataSet.SiteTableDataTable siteList;
            SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable subjectVariableInProjectList;
            MedicationDataSet.MedicationDataTable projectMedicationList;
            List<EmailTemplate> templateList;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                // includeProjectStatusProperties only reaches the project query; the other reads
                // always run.
                projectDataTable = ProjectDAO.SelectData(connection, projectId, includeProjectStatusProperties);
                intervalList = IntervalDAO.SelectProjectData(connection, projectId, true);
                siteList = ProjectSiteDAO.SelectSiteList(connection, projectId);
                subjectVariableInProjectList = SubjectVariableInProjectDAO.SelectListData(connection, projectId);
                projectMedicationList = ProjectMedicationDAO.SelectListWithHasDataFlag(connection, projectId);
                templateList = EmailTemplateDAO.GetEmailTemplateList(projectId, null, connection);
            }
            finally
            {
                connection.Close();
            }

            return new Project(userId, projectDataTable, intervalList, siteList, subjectVariableInProjectList, projectMedicationList, templateList);
        }

        public static void UpdateData(int userId, Project project)
        {
            // Whether the project is new is read before AlignProperties and the save, so the role
            // grant below follows the state the project had on entry.
            bool isNew = project.IsNewProject;

            project.AlignProperties();

            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // The project row is saved first, because UpdateAddedChildDataWithProjectId
                    // and the ProjectId casts below use the id the project holds after this call.
                    ProjectDAO.UpdateData(userId, context.Connection, context.Transaction, project.ProjectData);

                    // we need to have the project id for any child records that have been made
                    UpdateAddedChildDataWithProjectId(project);

                    ProjectSiteDAO.UpdateData(context.Connection, context.Transaction, (int)project.ProjectId, project.AssignedSitesTable);
                    EmailTemplateDAO.Update(project.WelcomeEmailTemplate, context);
                    EmailTemplateDAO.Update(project.EncounterDueEmailTemplate, context);

                    if (isNew)
                    {
                        // The User is built in memory only to collect role assignments. Its
                        // DataSet is then written by the two role DAOs in the same context.
                        User user = new User(userId, project.CustomerId, UserType.Normal) { UserId = userId };

                        GiveUserAllRolesInProject(user, project);

                        UserRoleProjectDAO.UpdateData(context.Connection, context.Transaction, user.DataSet);
                        UserRoleProjectSiteDAO.UpdateData(context.Connection, context.Transaction, user.DataSet);
                    }

                    SubjectVariableInProjectDAO.UpdateData(context.Connection, context.Transaction, project.SubjectVariableInProject);
                    ProjectMedicationDAO.UpdateData(context.Connection, context.Transaction, project.ProjectMedication);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Roles whose RoleType is neither Project nor ProjectSite are skipped. Each project role
        /// is set once, and each project-site role is set once per assigned site, so 2 such roles
        /// and 3 sites give 6 assignments.
        /// </summary>
        private static void GiveUserAllRolesInProject(User user, Project project)
        {
            foreach (UserRole role in UserRole.AllRoles)
            {
                if (role.RoleType == RoleType.Project)
                {
                    user.SetProjectRole(role, (int)project.ProjectId, true);
                }
                else if (role.RoleType == RoleType.ProjectSite)
                {
                    GiveUserProjectSiteRole(user, project, role);
                }
            }
        }

        private static void GiveUserProjectSiteRole(User user, Project project, UserRole role)
        {
            foreach (SiteDataSet.SiteTableRow site in project.AssignedSitesTable)
            {
                user.SetProjectSiteRole(role, (int)project.ProjectId, site.SiteId, true);
            }
        }

        /// <summary>
        /// Only Added subject variable rows get the project id. Each email template that is present
        /// gets it whatever its state, and a null template is skipped.
        /// </summary>
        private static void UpdateAddedChildDataWithProjectId(Project project)
        {
            int projectId = (int)project.ProjectId;

            foreach (SubjectVariableInProjectDataSet.SubjectVariableInProjectRow subjectVariableInProject in project.SubjectVariableInProject)
            {
                if (subjectVariableInProject.RowState == DataRowState.Added)
                {
                    subjectVariableInProject.ProjectId = projectId;
                }
            }

            if (project.WelcomeEmailTemplate != null)
            {
                project.WelcomeEmailTemplate.ProjectId = projectId;
            }

            if (project.EncounterDueEmailTemplate != null)
            {
                project.EncounterDueEmailTemplate.ProjectId = projectId;
            }
        }

    }
}
