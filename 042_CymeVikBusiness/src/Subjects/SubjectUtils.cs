/*
 * Decides from a login whether subject names may be shown for subjects outside every project. The
 * public method returns false at once when the login hides inaccessible universal variables.
 * Otherwise it checks the projects where the user holds subject management, primary or secondary,
 * for one whose cached project shows subject names.
 */
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;

namespace CymeVik.Business.Subjects
{
    public static class SubjectUtils
    {

        public static bool ShowNamesForSubjectsNotInAnyProject(LoginResult loginResult)
        {
            if (loginResult.HideInaccessibleUniversalVariables)
            {
                return false;
            }
            return DoesAnyProjectShowName(loginResult);
        }

        private static bool DoesAnyProjectShowName(LoginResult loginResult)
        {
            IList<ProjectValue> projects = GetProjectListByRole(loginResult, UserRoleEnum.SUBJECT_MANAGEMENT);

            // Returns true at the first project that shows names; with no qualifying projects the
            // result is false.
            foreach (var projectValue in projects)
            {
                var project = ProjectCache.GetValue(projectValue.ProjectId);
                if (project.IsSubjectNameShown)
                {
                    return true;
                }
            }
            return false;
        }

        private static IList<ProjectValue> GetProjectListByRole(LoginResult loginResult, UserRoleEnum role)
        {
            IList<ProjectValue> projects = new List<ProjectValue>();
            foreach (var project in loginResult.Projects.Values)
            {
                // A request for SUBJECT_MANAGEMENT also accepts SUBJECT_MANAGEMENT_SECONDARY, so a
                // project that has only the secondary role still qualifies; any other role must
                // match exactly.
                if ((role == UserRoleEnum.SUBJECT_MANAGEMENT &&
                     project.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY)) ||
                    project.HasRole(role))
                {
                    projects.Add(project);
                }
            }

            return projects;
        }

    }

    
}
