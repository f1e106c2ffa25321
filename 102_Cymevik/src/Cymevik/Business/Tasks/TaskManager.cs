/*
 * Static entry points over TaskDAO for reading, updating and deleting tasks. The list methods turn
 * TaskStatus.NONE into a null status filter for the DAO. User list results also get their status
 * and priority display names filled in from ListManager. A single-task lookup is wrapped in a
 * Task, or comes back as null when no row is found.
 */
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.Tasks
{
	public sealed class TaskManager
	{
		public static TaskDataSet SelectSubjectListData(int projectId, int subjectId)
		{
			return TaskDAO.SelectSubjectListData(projectId, subjectId);
		}


		public static System.Collections.IList SelectUserDueDateData(SqlInt32 userId, SqlInt32 projectId, TaskStatus status)
		{
			// NONE becomes SqlInt32.Null, so the DAO receives no status value instead of the
			// enum's integer.
			SqlInt32 statusValue = (status == TaskStatus.NONE) ? SqlInt32.Null : (int) status;

			System.Collections.IList resultList = TaskDAO.SelectUserDueDateData(userId, projectId, statusValue);
			return resultList;
		}


		public static TaskDataSet SelectUserListData(SqlInt32 userId, SqlInt32 projectId, TaskStatus status, SqlDateTime fromDueDate, SqlDateTime toDueDate)
		{
			SqlInt32 statusValue = (status == TaskStatus.NONE) ? SqlInt32.Null : (int) status;

			TaskDataSet dataSet = TaskDAO.SelectUserListData(userId, projectId, statusValue, fromDueDate, toDueDate);
			SetTextValues(dataSet);

			return dataSet;
		}


		public static Task SelectData(int userId, int taskId)
		{
			TaskDataSet dataSet = TaskDAO.SelectData(taskId);
			// Returns null, not an empty Task, when the DAO finds no row for taskId.
			Task thisTask = (dataSet.Task.Count == 0) ? null : new Task(userId, dataSet);

			return thisTask;
		}


		public static void Delete(int taskId)
		{
			TaskDAO.Delete(taskId);
		}


		public static void ChangeUserOnAllTasksInProject(SqlInt32 projectId, SqlInt32 originalUserId, SqlInt32 newUserId)
		{
			TaskDAO.ChangeUserOnAllTasksInProject(projectId, originalUserId, newUserId);
		}


		public static void UpdateData(Task task)
		{
			TaskDAO.UpdateData(task.DataSet);
		}


		private static void SetTextValues(TaskDataSet dataSet)
		{
			ListManager manager = ListManager.Instance;

			for (int rowIndex = 0; rowIndex < dataSet.Task.Count; rowIndex++)
			{
				TaskDataSet.TaskRow row = dataSet.Task[rowIndex];

				int statusId = row.StatusId;
				row.StatusIdName = manager.SelectTaskStatusName(statusId);

				int priorityId = row.PriorityId;
				row.PriorityIdName = manager.SelectTaskPriorityName(priorityId);

				// Accepting changes here means filling in the name columns does not leave the
				// row's RowState as Modified.
				row.AcceptChanges();
			}
		}


		private TaskManager() {}
	}
}
