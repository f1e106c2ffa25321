/*
 * Edits a task's attributes: the name, description, project, assignee, priority, status and due
 * date/time inputs, which Save copies back into the entity. The projects offered depend on the
 * TaskType in DataCache.Parameters. Subject tasks get projects under either subject-management
 * role, and dataset tasks get those under dataset management. Every other type gets all authorized
 * projects. Whenever the project changes, the assignee drop is rebuilt from the cached user list:
 * the new project id is written to the cache parameters and the cached list is evicted first, so
 * it is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Managers;
using CymeVik.Web.UI.SessionManager;
using TaskStatus = CymeVik.Common.Core.Enums.TaskStatus;

public partial class Tasks_Controls_Attributes : UpdateEntityUserControl<Task>
{
    public TaskType TaskType
    {
        get
        {
            // The value must be placed in DataCache.Parameters before this is read; a null or
            // non-TaskType value makes the unboxing cast throw.
            return (TaskType) DataCache.Parameters["taskType"];
        }
    }

    public ProjectValue2 ProjectValue
    {
        get
        {
            // The context's current project wins; the entity's own ProjectId is used only when no
            // current project is set.
            int projectId = ContextManager.Current.CurrentProjectId ?? Entity.ProjectId;
            return ProjectCache.GetValue(projectId);
        }
    }

    public IList<IEntity> Users
    {
        get
        {
            // Each read goes through the cache, so it returns whatever is cached for the current
            // parameters until PopulateAssignedToDrop evicts it.
            IList<DisplayUser> projectUsers = DataCache.GetCachedObject<TaskType, int, int, int?, List<DisplayUser>>(TasksDataLoaders.UserList);

            return projectUsers.Cast<IEntity>().ToList();
        }
    }

    protected List<ProjectValue2> Projects
    {
        get
        {

            CymeVik.Web.UI.Core.AuthorizationContext2 authorizationContext = base.SessionManager.AuthorizationContext; 
            ICollection<CymeVik.Business.ProjectsNS.ProjectValue> projects = authorizationContext.Projects.Values; 
            if (this.TaskType == CymeVik.Business.Tasks.TaskType.Subjects)
            { 
                projects = authorizationContext.GetProjectListByRole(CymeVik.Common.Core.Enums.UserRoleEnum.SUBJECT_MANAGEMENT); 
                // Union drops duplicates, so a project held under both subject-management roles
                // appears once.
                projects = projects.Union<CymeVik.Business.ProjectsNS.ProjectValue>(authorizationContext.GetProjectListByRole(CymeVik.Common.Core.Enums.UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY)).ToList<CymeVik.Business.ProjectsNS.ProjectValue>(); 
            }
            else if (this.TaskType == CymeVik.Business.Tasks.TaskType.Datasets) 
            { 
                projects = authorizationContext.GetProjectListByRole(CymeVik.Common.Core.Enums.UserRoleEnum.DATASET_MANAGEMENT); 
            }
            else if (this.TaskType == CymeVik.Business.Tasks.TaskType.Project) 
            { 
                projects = authorizationContext.Projects.Values; 
            }

            return ProjectCache.GetValueList(projects);
        }
    }

    protected List<IEntity> Workspaces
    {
        get
        {
            // Only dataset tasks have workspaces; every other type gets an empty list.
            if (TaskType != TaskType.Datasets)
                return new List<IEntity>(0);
            else
            {
                List<Workspace> workspaceList = DataCache.GetCachedObject<int, int, List<Workspace>>(WorkspaceDataLoaders.WorkspaceList);

                return workspaceList.Cast<IEntity>().ToList();
            }
        }
    }

    public override void DataBind()
    {
        base.DataBind();

        // Runs after the base binding because it reads the project drop's selected value to choose
        // which users to load.
        PopulateAssignedToDrop();
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            ProjectsDrop.DataBind();
        }
    }

    public ProjectDrop GetProjectsDrop()
    {
        return ProjectsDrop;
    }

    public override void Save()
    {
        Task task = Entity;

        task.TaskName = NameText.Text;
        task.Description = DescriptionText.Text;

        task.ProjectId = TypeConvert.ChangeType<int>(ProjectsDrop.SelectedValue);
        task.UserId = TypeConvert.ChangeType<int>(AssignedToDrop.SelectedValue);
        task.Priority = TypeConvert.ChangeType<TaskPriority>(CymeVik.SelectedValue);
        task.Status = TypeConvert.ChangeType<TaskStatus>(StatusDrop.SelectedValue);
        // A due date must be selected; an empty picker makes Value throw.
        task.DueDate = DateUtils.RemoveTimePortion(DueDate.SelectedDate.Value);

        // Defaults to an all-day task; it is cleared only when a time is also chosen.
        task.IsForEntireDay = true;
        DateTime dueTime;

        if (DueTime.SelectedDate != null)
        {
            dueTime = DueTime.SelectedDate.Value;

            DateTime dueDate = task.DueDate;
            // Keeps the chosen date and takes only hour and minute from the time picker, zeroing
            // seconds: a date of the 5th with 14:37:22 becomes the 5th at 14:37:00.
            task.DueDate = new DateTime(dueDate.Year, dueDate.Month, dueDate.Day, dueTime.Hour, dueTime.Minute, 0);

            task.IsForEntireDay = false;
        }
    }

    protected void ProjectsDrop_ProjectChanged(object sender, EventArgs e)
    {
        PopulateAssignedToDrop();
    }

    private void PopulateAssignedToDrop()
    {
        DataCache.Parameters["projectId"] = ProjectsDrop.SelectedValue;
        // Evicting the list after setting the parameter forces the next read of Users to load
        // users for the newly selected project.
        DataCache.Remove(TasksDataLoaders.UserList);

        // The current selection is captured before rebinding so it can be restored; with nothing
        // selected, the entity's assigned user is used instead.
        int? userId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue);

        if (userId == null)
            userId = Entity.UserId;

        AssignedToDrop.Entities = Users;
        AssignedToDrop.DataBind();

        // If that user is not in the new project's list, the selection falls back to UserId.
        if (Users.Any(u => u.EntityId == userId.Value))
        {
            AssignedToDrop.SelectedValue = userId.Value.ToString();
        }
        else
        {
            AssignedToDrop.SelectedValue = UserId.ToString();
        }
    }
}
