/*
 * Page that creates or edits a task through the Attributes control. A new task is built in
 * GetEntity with its subject, workspace or project taken from the request and context, and it is
 * stored in the data cache so later reads return the same object. OnSave copies the form into that
 * entity and saves it with TaskManager.
 */
using System;
using System.Collections;
using CymeVik.Business.Tasks;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

public partial class Tasks_Update : UpdateEntityBasePage<Task>
{
	public override bool OnSave()
	{
		Attributes.Save();
		CymeVik.Business.Managers.TaskManager.Update(Entity);

		return true;
	}

	#region Attributes

	protected Task Attributes_GetData()
	{
		// Attributes reads "taskType" from the cache parameters, so it is set here before the
		// control binds.
		DataCache.Parameters["taskType"] = TaskType;
		return Entity;
	}

	#endregion

	#region DataCache
	
	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary cacheParameters = ContextManager.Current.GetGlobalParameters();
		cacheParameters.Add("id", PageParameters.Get<int?>("EntityId"));
		// Only a placeholder at first; Attributes_GetData fills in the real type.
		cacheParameters.Add("taskType", null);

		return cacheParameters;
	}

	#endregion

	#region Entity

	protected override Task GetEntity()
	{
		var dataLoader = TasksDataLoaders.Task;
		// For a new task a fresh entity is added to the cache, so the read below returns it
		// instead of loading one.
		if (IsNewEntity(dataLoader))
		{
			var task = new Task
			{
				CustomerId = CustomerId
			};
			if (TaskType == TaskType.Subject)
			{
				task.SubjectId = PageParameters.Get<int>("SubjectId");

			}
			else if (TaskType == TaskType.Workspace)
			{
				task.WorkspaceId = PageParameters.Get<int>("WorkspaceId");
			}

			int? projectId = ProjectId;
			if (projectId != null)
			{
				task.ProjectId = projectId.Value;
			}

			DataCache.AddCachedObject(dataLoader, task);
		}

		return DataCache.GetCachedObject<int, Task>(dataLoader, true);
	}

	/// <summary>
	/// A new task has no EntityId, so its type comes from the query string; this keeps GetEntity
	/// from reading Entity while it builds the task.
	/// </summary>
	private TaskType TaskType => EntityId.HasValue ? Entity.Type : PageParameters.Get<TaskType>("TaskType");

	#endregion
}
