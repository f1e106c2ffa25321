/*
 * Edits a task's attributes: name, description, project, assignee, priority, status and due date.
 * The hosting page must set the "taskType" cache parameter before binding, because both the
 * project list and the user list depend on it. Choosing a project, or binding the control, calls
 * PopulateAssignedToDrop. That method writes the chosen project id into the data cache parameters
 * and drops the cached user list, so the assignee drop reloads for that project. Save copies the
 * control values back onto the shared Entity and leaves persistence to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Business.Tasks;
using CymeVik.Business.ProjectsNS;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

public partial class Tasks_Controls_Attributes : UpdateEntityUserControl<Task>
{
	public TaskType TaskType => (TaskType)DataCache.Parameters["taskType"];

	public ProjectValue ProjectValue => ProjectValueCache.GetValue(ContextManager.Current.CurrentProjectId ?? Entity.ProjectId);

	#region TaskType

	public IList<IEntity> Users
	{
		get
		{
			// The list comes from the cache under the current parameters, so
			// PopulateAssignedToDrop must set "projectId" and remove this entry first, or the
			// users of the previous project come back.
			var userList = DataCache.GetCachedObject<TaskType, int, int, int?, List<CymeVik.Business.Security.DisplayUser>>(TasksDataLoaders.UserList);
			return userList.Cast<IEntity>().ToList();
		}
	}

	protected List<ProjectValue> Projects
	{
		get
		{
			AuthorizationContext authorizationContext = SessionManager.AuthorizationContext;
			ICollection<ProjectRoles> projectRoles = authorizationContext.ProjectRolesDictionary.Values;
			// Starts from every project the user holds a role in; that set is kept for ProjectWork
			// and for any type not listed here.
			if (TaskType == TaskType.SubjectsWork)
			{
				projectRoles = authorizationContext.GetProjectListByRole(SystemRole.SubjectManagement);
				// Subject work lists projects where the user has either the primary or the
				// secondary subject management role; Union drops projects that hold both.
				projectRoles = projectRoles.Union(authorizationContext.GetProjectListByRole(SystemRole.SubjectManagementSecondary)).ToList();
			}
			else if (TaskType == TaskType.DatasetWork)
			{
				projectRoles = authorizationContext.GetProjectListByRole(SystemRole.DatasetManagement);
			}
			else if (TaskType == TaskType.ProjectWork)
			{
				projectRoles = authorizationContext.ProjectRolesDictionary.Values;
			}
			return ProjectValueCache.GetValueList(projectRoles);
		}
	}

	#endregion

	public override void DataBind()
	{
		base.DataBind();
		// Runs after base.DataBind so that ProjectsDrop already holds a selected value for
		// PopulateAssignedToDrop to read.
		PopulateAssignedToDrop();
	}

	private void Page_Load(Object sender, EventArgs e)
	{
		if (IsPostBack)
		{
			ProjectsDrop.DataBind();
		}
	}

	public ProjectDrop GetProjectsDrop() => ProjectsDrop;

	public override void Save()
	{
		Task task = Entity;

		task.TaskName = NameText.Text;
		task.Description = DescriptionText.Text;
		// An empty project selection falls back to the context's current project, or to the task's
		// existing project when no context project is set.
		task.ProjectId = String.IsNullOrEmpty(ProjectsDrop.SelectedValue) ? ProjectIdFromContextOrTask : TypeConvert.ChangeType<int>(ProjectsDrop.SelectedValue);
		task.UserId = TypeConvert.ChangeType<int>(AssignedToDrop.SelectedValue);
		task.Priority = TypeConvert.ChangeType<TaskPriority>(CymeVik.SelectedValue);
		task.Status = TypeConvert.ChangeType<CymeVik.Common.Core.Enums.TaskStatus>(StatusDrop.SelectedValue);
		// DueDate must have a selected date, since .Value is read unconditionally; the time part
		// is stripped so a due time can be laid on top.
		task.DueDate = DateUtils.RemoveTimePortion(DueDate.SelectedDate.Value);

		task.IsForEntireDay = true;
		// With a time, the task becomes a timed one: a date plus 14:35 becomes that date at
		// 14:35:00, and IsForEntireDay becomes false.
		if (DueTime.SelectedDate.HasValue)
		{
			DateTime t = DueTime.SelectedDate.Value, d = task.DueDate;
			task.DueDate = new DateTime(d.Year, d.Month, d.Day, t.Hour, t.Minute, 0);
			task.IsForEntireDay = false;
		}
	}

	private int ProjectIdFromContextOrTask => ContextManager.Current.CurrentProjectId ?? Entity.ProjectId;

	protected void ProjectsDrop_ProjectChanged(object sender, EventArgs e)
	{
		PopulateAssignedToDrop();
	}

	private void PopulateAssignedToDrop()
	{
		string projectId = ProjectsDrop.SelectedValue;
		if (String.IsNullOrEmpty(projectId))
		{
			projectId = ProjectIdFromContextOrTask.ToString();
		}

		DataCache.Parameters["projectId"] = projectId;
		DataCache.Remove(TasksDataLoaders.UserList);
		// The current selection is read before rebinding, and the task's saved user is used when
		// nothing is selected yet.
		int userId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue) ?? Entity.UserId;
		AssignedToDrop.Entities = Users;
		AssignedToDrop.DataBind();
		// Keeps that user if they appear in the new project's list, otherwise selects UserId.
		AssignedToDrop.SelectedValue = Users.Any(u => u.EntityId == userId) ? userId.ToString() : UserId.ToString();
	}
}
