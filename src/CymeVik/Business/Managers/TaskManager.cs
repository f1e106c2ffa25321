/*
 * Routes task and user queries to TaskDAO and UsersDAO, picking the query from a TaskType value.
 * The selector methods switch on that value and call .Value only on the optional ids their branch
 * uses, so a null id for the chosen branch throws InvalidOperationException. A TaskType with no
 * branch throws an Exception naming it. The other methods pass their arguments straight to TaskDAO
 * with no checks here.
 */
#region NameSpaceImports
using System;
using System.Collections.Generic;

using CymeVik.Business.Tasks;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Security;
using CymeVik.Business.Data.Dao.Tasks;
using CymeVik.Business.Data.Dao.Security;
#endregion

namespace CymeVik.Business.Managers
{
	public static class TaskManager
	{
    	#region Methods

    	/// <summary>
    	/// Project and Subject both query by projectId, which must be non-null. Workspace and All
    	/// share one query keyed by caller and customer, so projectId is ignored for them.
    	/// </summary>
    	public static List<DisplayUser> GetUserList(TaskType taskType, int callerUserId, int customerId, int? projectId)
    	{
    	    switch (taskType)
    	    {
                case TaskType.Project :
                    return UsersDAO.GetProjectUsers(projectId.Value);
                case TaskType.Subject :
                    return UsersDAO.GetProjectSubjectUsers(projectId.Value);
                case TaskType.Workspace:
                case TaskType.All:
                    return UsersDAO.GetCustomerUsersInUsersProjects(callerUserId , customerId);
                default:
    	            throw new Exception("TaskType not supported: " + taskType);
    	    }
    	}

	    /// <summary>
	    /// Reassigns the project's tasks from one user to another in a single DAO call, with no
	    /// validation at this layer.
	    /// </summary>
	    public static void ChangeUserOnAllTasksInProject(int projectId, int originalUserId, int newUserId)
	    {
	        TaskDAO.ChangeUserOnAllTasksInProject(projectId, originalUserId, newUserId);
	    }

	    public static void DeleteTask(int taskId)
	    {
	        TaskDAO.Delete(taskId);
	    }

        /// <summary>
        /// Project has no branch here and throws. Only All accepts a null projectId and passes it
        /// on. Workspace needs workspaceId, and Subject needs both projectId and subjectId. For
        /// example, Subject with projectId 4 and subjectId null throws before any query runs.
        /// </summary>
        public static List<Task> GetTaskList(TaskType taskType, int userId, int customerId, int? workspaceId, int? projectId, int? subjectId, TaskFilter taskFilter)
        {
            switch (taskType)
            {
                case TaskType.All :
                    return TaskDAO.GetUsersTaskList(userId, customerId, projectId, taskFilter);
                case TaskType.Workspace:
                    return TaskDAO.GetWorkspaceTaskList(workspaceId.Value, taskFilter);
                case TaskType.Subject :
                    return TaskDAO.GetSubjectTaskList(projectId.Value, subjectId.Value, taskFilter);
                default:
                    throw new Exception("TaskType not supported: " + taskType);
            }
        }

        /// <summary>
        /// Has the same branches and the same id requirements as GetTaskList, so the two switches
        /// must stay in step when a TaskType is added.
        /// </summary>
        public static List<DateTime> GetDueDateList(TaskType taskType, int userId, int customerId, int? workspaceId, int? projectId, int? subjectId, TaskFilter taskFilter)
        {
            switch (taskType)
            {
                case TaskType.All:
                    return TaskDAO.GetUsersTasksDueDateList(userId, customerId, projectId, taskFilter);
                case TaskType.Workspace:
                    return TaskDAO.GetWorkspaceTasksDueDateList(workspaceId.Value, taskFilter);
                case TaskType.Subject:
                    return TaskDAO.GetSubjectTasksDueDateList(projectId.Value, subjectId.Value, taskFilter);
                default:
                    throw new Exception("TaskType not supported: " + taskType);
            }
        }

        public static int GetWorkspaceTaskCount(int workspaceId)
        {
            return TaskDAO.GetWorkspaceTaskCount(workspaceId);
        }

        public static List<DateTime> GetWorkspaceTasksDueDateList(int workspaceId, TaskFilter taskFilter)
        {
            return TaskDAO.GetWorkspaceTasksDueDateList(workspaceId, taskFilter);
        }

        /// <summary>
        /// Packs the separate arguments into a new TaskFilter and runs the same workspace query as
        /// the Workspace branch of GetTaskList.
        /// </summary>
        [Obsolete]
		public static List<Task> GetWorkspaceTaskList(int? searchForUserId, int workspaceId, TaskStatus status, DateTime fromDate, DateTime? toDate)
        {
            var filter = new TaskFilter();
            filter.AssignedToUserId = searchForUserId;
            filter.Status = status;
            filter.FromDate = fromDate;
            filter.ToDate = toDate;
            filter.Status = status;
            return TaskDAO.GetWorkspaceTaskList(workspaceId, filter);
        }

	    public static Task GetTask(int id)
	    {
	        return TaskDAO.GetTaskByKey(id);
	    }

	    public static void Update(Task task)
	    {
	        TaskDAO.Save(task);
	    }

    	#endregion
    }
}
