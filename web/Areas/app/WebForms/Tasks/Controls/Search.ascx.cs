/*
 * Task search control that pairs a filter with a task list, both read from the data cache: the
 * filter from the "taskFilter" parameter and the list from the cached task list. A filter change
 * forwards FilterChanged, removes the cached list and rebinds the list. A delete removes the task
 * through the task manager and from the session's cached list, then rebinds and forwards Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.Tasks;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.DataLoaders;

public partial class Tasks_Controls_Search : CymeVik.Web.UI.Core.UserControls.BaseUserControl
{
    public event EventHandler<EventArgs> FilterChanged;
    public TaskFilter TaskFilter { get { return Filter_GetData(); } }
    

    public event EventHandler<EventArgs> Delete;

    protected TaskFilter Filter_GetData()
    {
        return (TaskFilter)DataCache.Parameters["taskFilter"];
    }

    protected void List_DeleteItem(int entityId, object sender, EventArgs e)
    {
        TaskManager.DeleteTask(entityId);

        // Remove the task from the cache, instead of reloading the whole list.
        List<Task> tasks = SessionManager.DataCache.GetCachedObject(TasksDataLoaders.TaskList);
        tasks.RemoveAll(t => t.TaskId == entityId);
        List.ReDataBind();

        if (Delete != null)
        {
            Delete(sender, e);
        }
    }

    protected List<Task> List_GetData()
    {
        return DataCache.GetCachedObject(TasksDataLoaders.TaskList);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // On postbacks the control rebinds before rendering, so it reflects cache changes made by
        // event handlers earlier in the request.
        if (IsPostBack)
            ReDataBind();
    }

    protected void Filter_FilterChanged(object sender, EventArgs e)
    {
        if (FilterChanged != null)
            FilterChanged(sender, e);

        // Removing the cached list forces the rebind below to read a fresh list for the new
        // filter.
        DataCache.Remove(TasksDataLoaders.TaskList);
        List.ReDataBind();
    }
}
