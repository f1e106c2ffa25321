/*
 * Exposes four TaskManager methods as public static, reassignable Function delegate fields. The
 * due date and task list loaders share one signature: a task type, two ints, three nullable ints
 * and a TaskFilter.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
	public static class TasksDataLoaders
	{
		public static Function<TaskType, int, int, int?, int?, int?, TaskFilter, System.Collections.Generic.List<System.DateTime>> DueDateList = TaskManager.GetDueDateList;
		public static Function<int, Task> Task = TaskManager.GetTask;
		public static Function<TaskType, int, int, int?, int?, int?, TaskFilter, System.Collections.Generic.List<Task>> TaskList = TaskManager.GetTaskList;
		public static Function<TaskType, int, int, int?, System.Collections.Generic.List<DisplayUser>> UserList = TaskManager.GetUserList;
	}
}
