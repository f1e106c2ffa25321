/*
 * Edit page for a single task. GetEntity either builds a new task from page parameters and caches
 * it under the task key, or returns the cached task. OnSave saves the attributes control into that
 * task and writes it through the task manager. The cache parameters are the global set plus the
 * page's EntityId as "id" and a "taskType" entry that starts as null and is filled by
 * Attributes_GetData before it returns the entity.
 */
using System;
using System.Collections;

using CymeVik.Business.Tasks;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Tasks_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<Task>
{
    public override bool OnSave()
    {
        Attributes.Save();

        TaskManager.Update(Entity);

        return true;
    }

    protected Task Attributes_GetData()
    {
        DataCache.Parameters["taskType"] = TaskType;

        return Entity;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();

        parameters.Add("id", PageParameters.Get<int?>("EntityId"));
        parameters.Add("taskType", null);

        return parameters;
    }

    protected override Task GetEntity()
    {
        if (IsNewEntity(TasksDataLoaders.Task))
        {
            Task newTask = new Task();
            newTask.CustomerId = CustomerId;

            // Subject tasks take SubjectId and project tasks take WorkspaceId; any other type sets
            // neither.
            if (TaskType == TaskType.Subject)
                newTask.SubjectId = PageParameters.Get<int>("SubjectId");
            else if (TaskType == TaskType.Project)
                newTask.WorkspaceId = PageParameters.Get<int>("WorkspaceId");

            if (ProjectId != null)
                newTask.ProjectId = ProjectId.Value;
            
            DataCache.AddCachedObject(TasksDataLoaders.Task, newTask);
        }

        // The task is read from the cache in both cases, so a newly built task is the same object
        // later calls receive.
        return DataCache.GetCachedObject(TasksDataLoaders.Task, true);
    }

    private TaskType TaskType
    {
        get
        {
            // A new task has no EntityId, so its type comes from the "TaskType" page parameter; an
            // existing task reports the type of its loaded entity.
            if (EntityId == null)
                return PageParameters.Get<TaskType>("TaskType");
            else
                return Entity.Type;
        }
    }
}
