/*
 * Declares task operations: get, save and delete by id, and list tasks for a subject or for a
 * user, each narrowed by a TaskFilter. The user list takes a nullable project id.
 */
using System.Collections.Generic;
using CymeVik.Business.Tasks;

namespace CymeVik.Business.Services
{
	public interface ITaskServices
	{
		void Delete(int taskId);

		Task Get(int taskId);

		List<Task> GetSubjectTaskList(int projectId, int subjectId, TaskFilter taskFilter);

		List<Task> GetUsersTasks(int customerId, int userId, int? projectId, TaskFilter taskFilter);

		void Save(Task task);
	}
}
