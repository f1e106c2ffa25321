/*
 * Hosts the task filter and the task list, and re-raises their events to the containing page. The
 * list reads tasks from the data cache, and filter changes clear that cache entry so the list
 * reloads with the new filter.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.Tasks;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Tasks_Controls_Search : BaseUserControl
{
	public event EventHandler<EventArgs> FilterChanged;
	public event EventHandler<EventArgs> Delete;

	public TaskFilter TaskFilter => Filter_GetData();

	protected TaskFilter Filter_GetData()
	{
		return (TaskFilter)DataCache.Parameters["taskFilter"];
	}

	protected void List_DeleteItem(int entityId, object sender, EventArgs e)
	{
		TaskManager.DeleteTask(entityId);

		// The task is also removed from the session's cached list, so rebinding shows it gone
		// without reloading every task.
		var taskList = SessionManager.DataCache.GetCachedObject<TaskType, int, int, int?, int?, int?, TaskFilter, List<Task>>(TasksDataLoaders.TaskList);
		taskList.RemoveAll(t => t.TaskId == entityId);
		List.ReDataBind();

		if (Delete != null)
		{
			Delete(sender, e);
		}
	}

	protected List<Task> List_GetData()
	{
		return DataCache.GetCachedObject<TaskType, int, int, int?, int?, int?, TaskFilter, List<Task>>(TasksDataLoaders.TaskList);
	}

	protected override void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);
		if (IsPostBack)
		{
			// Rebinds on each postback, after event handlers have run.
			ReDataBind();
		}
	}

	protected void Filter_FilterChanged(object sender, EventArgs e)
	{
		if (FilterChanged != null)
		{
			FilterChanged(sender, e);
		}
		// The event is raised first; the cached list is then removed so ReDataBind loads it again
		// under the current filter.
		DataCache.Remove(TasksDataLoaders.TaskList);
		List.ReDataBind();
	}
}
