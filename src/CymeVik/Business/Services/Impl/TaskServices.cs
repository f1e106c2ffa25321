/*
 * Each task operation goes straight to TaskDAO, with no validation or project checks of its own.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Tasks;
using CymeVik.Business.Tasks;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// CymeVik task services
	/// </summary>
	public class TaskServices : ITaskServices
	{
		/// <see cref="ITaskServices.Delete"/>
		public void Delete(int taskId)
		{
			TaskDAO.Delete(taskId);
		}

		/// <see cref="ITaskServices.Get"/>
		public Task Get(int taskId)
		{
			return TaskDAO.GetTaskByKey(taskId);
		}

		/// <see cref="ITaskServices.GetSubjectTaskList"/>
		public List<Task> GetSubjectTaskList(int projectId, int subjectId, TaskFilter taskFilter)
		{
			return TaskDAO.GetSubjectTaskList(projectId, subjectId, taskFilter);
		}

		/// <seealso cref="ITaskServices.GetUsersTasks"/>		
		public List<Task> GetUsersTasks(int customerId, int userId, int? projectId, TaskFilter taskFilter)
		{
			// The DAO takes userId before customerId, the reverse of this method's parameter
			// order. projectId may be null.
			return TaskDAO.GetUsersTaskList(userId, customerId, projectId, taskFilter);
		}

		/// <see cref="ITaskServices.Save"/>
		public void Save(Task task)
		{
			// The whole Task is handed to the DAO unchanged.
			TaskDAO.Save(task);
		}
	}
}
