/*
 * Extension methods that format a Task for display in task lists. The task's name and description
 * are replaced by a fixed marker unless the current principal's project ids for its customer
 * include the task's project. GetTooltip combines these results into multi-line text.
 */
using System;
using System.Web;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Tasks;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Security;

namespace App_Code.Utils
{
    public static class TaskUtils
    {
         /// <summary>
         /// Returned in place of the name or description when the project access check fails.
         /// </summary>
         private const string NotAuthorizedValue = "XXXXXXXXXXXXXXXXX";
        
        /// <summary>
        /// Picks a prefixed label from the task's type and the list type. A project task always
        /// gives "P: project", and a subject task in a non-subject list gives "S: " plus a link to
        /// the subject overview. Workspace tasks give "W: workspace" outside workspace lists and
        /// "P: project" inside them; every other case returns an empty string.
        /// </summary>
        public static string GetExtraInfo(this Task task, TaskType taskType)
        {
            if (task.Type == TaskType.Project)
            {
                var project = ProjectCache.GetValue(task.ProjectId);
                return string.Format("P: {0}", HttpUtility.HtmlEncode(project.ProjectName));
            }
            else if (task.Type == TaskType.Subject && taskType != TaskType.Subject)
            {
                var project = ProjectCache.GetValue(task.ProjectId);
                // SubjectId.Value is read directly here, so a subject task is expected to carry a
                // subject id.
                var pageLink = PageLinks.Subjects.OverviewWithProject.UrlCreator(task.SubjectId.Value).Create();
                return string.Format("S: <a href='{0}'>{1} ({2})</a>", HttpUtility.HtmlAttributeEncode(pageLink), HttpUtility.HtmlEncode(task.ReferenceId), HttpUtility.HtmlEncode(project.ProjectName));
            }               
            else if(task.Type == TaskType.Workspace && taskType != TaskType.Workspace)
            {
                return string.Format("W: {0}", HttpUtility.HtmlEncode(task.WorkspaceName));
            }
            else if (task.Type == TaskType.Workspace && taskType == TaskType.Workspace)
            {
                return string.Format("P: {0}", HttpUtility.HtmlEncode(task.ProjectName));
            }
            return "";            
        }

        public static string GetDueDateForDisplay(this Task task)
        {
            // Whole-day tasks show only the short date; others use the "g" format (short date and
            // time), both by the current culture.
            if (task.IsForEntireDay)
            {
                var dueDate = task.DueDate;
                return dueDate.ToShortDateString();
            }
            else
            {
                return task.DueDate.ToString("g");
            }
        }

        public static string GetSecureName(this Task task, bool useShortString)
        {            
            var principal = CymeVikPrincipal.Current;
            if (!principal.SecurityContext.GetProjectIds(principal.Session.CustomerId).Contains(task.ProjectId))
            {
                return NotAuthorizedValue;
            }
            else
            {
                if (useShortString)
                {
                    return EntityUtils.ShortenedName(task.Name);
                }
                else
                {
                    return task.Name;
                }
            }
        }

        public static string GetSecureDescription(this Task task, bool useShortString)
        {
            var principal = CymeVikPrincipal.Current;
            if (!principal.SecurityContext.GetProjectIds(principal.Session.CustomerId).Contains(task.ProjectId))
            {
                return NotAuthorizedValue;
            }
            else
            {
                if (useShortString)
                {
                    return EntityUtils.ShortenedDescriptionLong(task.Description);
                }
                else
                {
                    return task.Description;
                }
            }
        }

        public static string GetTooltip(this Task task)
        {
            // Plain text with CRLF line breaks; the name and description go through the same
            // project check as in the list views.
            return string.Format("{0}\r\n\r\nDescription: \r\n{1}\r\n\r\nDue: {2}\r\nAssigned To: {3}\r\nPriority: {4}\r\nStatus: {5}", GetSecureName(task, false), GetSecureDescription(task, false), GetDueDateForDisplay(task), task.User.DisplayName, task.Priority, task.Status);
        }
    }
}
