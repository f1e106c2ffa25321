namespace CymeVik.Web.UI.App_Code.Utils {
    using System;
    using System.Web;
    using CymeVik.Business.ProjectsNS;
    using CymeVik.Business.Tasks;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Core.Caches;
    using CymeVik.Web.UI.Core;
    using CymeVik.Web.UI.Navigation.Pages;
    using CymeVik.Web.UI.Utils;

    /// <summary>
    /// Static class for providing additional utility methods for tasks.
    /// </summary>
    public static class TaskUtils {

        /// <summary>
        /// Shown instead of a task's name or description when the user has no roles in the task's
        /// project.
        /// </summary>
        private const string NotAuthorizedValue = "XXXXXXXXXXXXXXXXX";
        /// <summary>
        /// Gets a string detailing to whom and what entity the task relates.
        /// </summary>
        /// <param name="task">The task to get info from.</param>
        /// <param name="taskType">The type of the task - to remove redundancy from the produced string.</param>
        /// <returns>The task's entity(s).</returns>
        public static string GetExtraInfo(this Task task, TaskType taskType) {
            // Project-wide tasks always show the project; subject and workspace tasks get a prefix
            // only when the list is not already of that type, so the type isn't repeated.
            if (task.Type == TaskType.UniversallyScheduled) {
                // Project Task
                var projectValue = ProjectValueCache.GetValue(task.ProjectId);
                return string.Format("P: {0}", HttpUtility.HtmlEncode(projectValue.ProjectName));
            } else if (task.Type == TaskType.Subject && taskType != TaskType.Subject) {
                // Subject Task
                var projectValue = ProjectValueCache.GetValue(task.ProjectId);
                // SubjectId must have a value for subject tasks, otherwise .Value throws.
                var url = MvcPageLinks.SubjectOverview.GetUrl(task.CustomerId, task.ProjectId, task.SubjectId.Value);

                return string.Format("S: <a href='{0}'>{1} ({2})</a>",
                    HttpUtility.HtmlAttributeEncode(url),
                    HttpUtility.HtmlEncode(task.ReferenceId),
                    HttpUtility.HtmlEncode(projectValue.ProjectName));
            }
            else if (task.Type == TaskType.Workspace && taskType != TaskType.Workspace) {
                // Workspace Task
                return string.Format("W: {0}", HttpUtility.HtmlEncode(task.WorkspaceName));
            }
            else if (task.Type == TaskType.Workspace && taskType == TaskType.Workspace) {
                // Workspace Task
                return string.Format("P: {0}", HttpUtility.HtmlEncode(task.ProjectName));
            }
                // Any other combination yields an empty string.
                return "";
        }

        /// <summary>
        /// Returns the due date of the task, which
        /// is either the short date or the general date depending 
        /// on if the value is for the entire day.
        /// </summary>
        /// <param name="task">The task to get the due date from.</param>
        /// <returns>The task's due date.</returns>
        public static string GetDueDateForDisplay(this Task task) {
            // All-day tasks show only the date; others use the general short date and time format
            // of the current culture.
            if(task.IsForEntireDay) {
                return task.DueDate.ToShortDateString();
            }

            return task.DueDate.ToString("g");
        }

        /// <summary>
        /// Gets the name from a task. If the user isn't authorized
        /// to that project the task applies to, XXXXXXXXXXXXXXXXX is returned.
        /// This value is not settable by the user so there will never be a conflict.
        /// </summary>
        /// <param name="task">The task to get the name from.</param>
        /// <param name="useShortString">Use a shortened version of the task name if its long?</param>
        /// <returns>The name.</returns>
        public static string GetSecureName(this Task task, bool useShortString) {
            // Null project roles mean no access, and the name is hidden.
            if (ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles(task.ProjectId) == null) {
                return TaskUtils.NotAuthorizedValue;
            }

            if(useShortString) {
                return task.Name.ShortenedName();
            }

            return task.Name;
        }

        /// <summary>
        /// Gets the description from a task. If the user isn't authorized
        /// to that project the task applies to, XXXXXXXXXXXXXXXXX is returned.
        /// This value is not settable by the user so there will never be a conflict.
        /// </summary>
        /// <param name="task">The task to get the description from.</param>
        /// <param name="useShortString">Use a shortened version of the task description if its long?</param>
        /// <returns>The description.</returns>
        public static string GetSecureDescription(this Task task, bool useShortString) {
            // Null project roles mean no access, and the description is hidden.
            if (ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles(task.ProjectId) == null) {
                return TaskUtils.NotAuthorizedValue;
            }

            if (useShortString) {
                return task.Description.ShortenedDescriptionLong();
            }

            return task.Description;
        }

        /// <summary>
        /// Gets the tooltip to provide for a task. This complete value
        /// is then expected to be escaped.
        /// </summary>
        /// <param name="task">The task to get tooltip  from.</param>
        /// <returns>An unescaped tooltip value.</returns>
        public static string GetTooltip(this Task task) {
            // Name and description go through the secure getters so the tooltip never leaks them;
            // the result is unescaped and must be encoded by the caller.
            return string.Format("{0}\r\n\r\nDescription: \r\n{1}\r\n\r\nDue: {2}\r\nAssigned To: {3}\r\nPriority: {4}\r\nStatus: {5}",
                                task.GetSecureName(false),
                                task.GetSecureDescription(false),
                                GetDueDateForDisplay(task),
                                task.User.DisplayName,
                                task.Priority,
                                task.Status);
        }
    }
}
