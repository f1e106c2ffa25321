/*
 * Builds the task edit page, which creates or updates a task. GetEntity either loads the task by
 * id through the data cache or, for a new task, builds one from page parameters and seeds the
 * cache with it. The task type comes from the query for a new task and from the entity otherwise,
 * and it is written into the cache parameters when the attribute data is fetched. Saving writes
 * the attribute fields into the entity before TaskManager updates it.
 */
using System;
using System.Collections;
using CymeVik.Common.Core;
using CymeVik.Business.Tasks;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;

public partial class Tasks_Update : UpdateEntityBasePage<Task>
{
    public override bool OnSave()
    {
        //can't use controller base save here since need to do additional eval of fields
        Attributes.Save();
        // Runs after Attributes.Save, so whatever that save writes into the entity is included in
        // the update.
        TaskManager.Update(this.Entity);
        return true;
    }

	protected Task Attributes_GetData()
	{
		// Replaces the null taskType placeholder set in GetDataCacheParameters with the resolved
		// type.
		this.DataCache.Parameters["taskType"] = this.TaskType;
		return this.Entity;
	}

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("id", this.PageParameters.Get<int?>("EntityId"));
        // Placeholder only; Attributes_GetData fills in the real value.
        parameters.Add("taskType", null);
        return parameters;
    }


    protected override Task GetEntity()
    {
        FunctionInvoker.Function<int, Task> getMethod = TasksDataLoaders.Task;
        
        if (IsNewEntity(getMethod))
        {
            Task task = new Task();
            task.CustomerId = this.CustomerId;
            // Only Subject and Workspace types take a parent id from the page parameters; any
            // other type leaves both unset.
            if ((CymeVik.Business.Tasks.TaskType)TaskType == CymeVik.Business.Tasks.TaskType.Subject)
            {
                task.SubjectId = this.PageParameters.Get<int>("SubjectId");
            }
            else if ((CymeVik.Business.Tasks.TaskType)TaskType == CymeVik.Business.Tasks.TaskType.Workspace)
            {
                task.WorkspaceId = this.PageParameters.Get<int>("WorkspaceId");
            }

            int? projectId = this.ProjectId;
            if (projectId.HasValue)
            {
                task.ProjectId = projectId.Value;
            }

            // Seeding the cache lets GetCachedObject below return this new task.
            DataCache.AddCachedObject(getMethod, task);
        }

        return DataCache.GetCachedObject<int, Task>(getMethod, true);
    }

    #region private properties
	private TaskType TaskType
	{
		get
		{
			// A new task has no stored record, so its type must come from the query.
			if (!this.EntityId.HasValue)
			{
				return this.PageParameters.Get<TaskType>("TaskType");
			}
			else
			{
				return this.Entity.Type;
			}
		}
	}

    #endregion
}
