/*
 * Edits a task's name, description, project, assignee, priority, status and due date. Which
 * projects are offered depends on the task type in the cache parameters and on the user's
 * permissions. The assignee list is reloaded on every bind and on every project change: the
 * selected project goes into the cache parameters and the cached user list is dropped. Save copies
 * the controls into the entity held by the base class and combines the due date with the optional
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public class Tasks_Controls_Attributes : UpdateEntityUserControl<Task>
{
    #region Properties

    /// <summary>
    /// Gets the task type this page is viewing.
    /// </summary>
    public TaskType TaskType
    {
        get
        {
            // Throws if the "taskType" parameter is missing or is not a TaskType, because the
            // unboxing cast has no fallback.
            return ((TaskType) DataCache.Parameters["taskType"]);
        }
    }

    public ProjectValue ProjectValue
    {
        get
        {
            // The context's current project wins; the task's own project is used only when none is
            // set.
            int projectId = (ContextManager.Current.CurrentProjectId ?? Entity.ProjectId);
            return ProjectValueCache.GetValue(projectId);
        }
    }

    public IList<IEntity> Users
    {
        get
        {
            // Loaded with the cache's current parameters, so the list reflects the projectId that
            // PopulateAssignedToDrop sets.
            IList<DisplayUser> source = DataCache.
                GetCachedObject<TaskType, int, int, int?, List<DisplayUser>>(TasksDataLoaders.UserList);
            
            return source.Cast<IEntity>().ToList();
        }
    }

    protected List<ProjectValue> Projects
    {
        get
        {
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
            // Kept for any task type the branches below do not match: every project the user has
            // for this customer.
            IList<int> projectIds = securityContext.GetProjectIds(CustomerId);

            if (TaskType == TaskType.Subject)
            {
                // A project with both subject roles is listed once.
                projectIds = securityContext.GetProjectIds(CustomerId, UserPermission.SubjectManagement, UserPermission.SubjectManagementSecondary);
            }
            else if (TaskType == TaskType.Project)
            {
                // Project tasks are limited to projects where the user has data set management
                // permission.
                projectIds = securityContext.GetProjectIds(CustomerId, UserPermission.DataSetManagement);
            }
            else if (TaskType == TaskType.Workspace)
            {
                projectIds = securityContext.GetProjectIds(CustomerId);
            }
            return ProjectValueCache.GetValueList(projectIds);
        }
    }
    #endregion

    #region Page Handlers

    public override void DataBind()
    { 
        base.DataBind();
        // Runs after the base binding, so the projects drop already holds its selection when the
        // user list is filtered by it.
        PopulateAssignedToDrop();
    }

    #endregion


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
        task.Priority = TypeConvert.ChangeType<TaskPriority>(PriorityDrop.SelectedValue);
        task.Status = TypeConvert.ChangeType<TaskStatus>(StatusDrop.SelectedValue);
        // Requires a due date, because .Value throws when the picker is empty; the task starts as
        // a whole-day task.
        task.DueDate = DateUtils.RemoveTimePortion(DueDate.SelectedDate.Value);
        task.IsForEntireDay = true;
        // Example: a time of 14:30 gives the due day at 14:30:00 and clears the whole-day flag;
        // seconds are always zero.
        if (DueTime.SelectedDate != null)
        {
            DateTime dueTime = DueTime.SelectedDate.Value;
            DateTime dueDate = task.DueDate;
            task.DueDate = new DateTime(dueDate.Year, dueDate.Month, dueDate.Day, dueTime.Hour, dueTime.Minute, 0);
            task.IsForEntireDay = false;
        }
    }
    #region Event Handlers


    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // If we do not databind the ProjectsDrop on every postback, then
            // the ProjectsDrop_ProjectChanged() function will NOT fire properly.
            ProjectsDrop.DataBind();
        }
    }

    protected void ProjectsDrop_ProjectChanged(object sender, EventArgs e)
    {
        // Rebuilds the assignee list for the newly chosen project.
        PopulateAssignedToDrop();
    }
    #endregion

    #region Private Methods

    private void PopulateAssignedToDrop()
    {
        DataCache.Parameters["projectId"] = ProjectsDrop.SelectedValue;
        // Because the cached list is removed, the next Users read loads it again with the new
        // projectId.
        DataCache.Remove(TasksDataLoaders.UserList); // Done on purpose to make it refresh.

        // Get entity id of selected user.
        int? userId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue);
        // With no selection yet, as on the first bind, the task's stored assignee is used.
        if (userId == null)
            userId = Entity.UserId;

        // Need to set entities and rebind everytime due to https://support.telerik.com/Forum/ThreadView/157e5997-13b2-4ab0-b7d5-2eb9b61ce96f/cascading-comboboxes...-editorderbydatabinding-etc.
        AssignedToDrop.Entities = Users;
        // Users reads the cache on each access; the first read after the removal above reloads the
        // list.
        AssignedToDrop.DataBind();

        // Reselect the user to be assigned.
        // Shows the result in the screen.
        if (Users.Any(u => u.EntityId == userId))
            AssignedToDrop.SelectedValue = userId.ToString();
        else
            AssignedToDrop.SelectedValue = UserId.ToString();
    }

    #endregion

    #region Controls

    protected ProjectDrop ProjectsDrop;

    protected ResourceDrop PriorityDrop;

    protected ResourceDrop StatusDrop;

    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker DueDate;

    protected CymeVik.Web.UI.Controls.Input.Generic.TimePicker DueTime;

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;

    protected EntityDrop AssignedToDrop;

    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;

    #endregion
}
