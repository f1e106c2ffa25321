/*
 * Lists tasks and lets the user mark a task complete or pending with a per-row checkbox. The task
 * type, project, subject and workspace come from DataCache.Parameters. On a checkbox change, the
 * handler scans the rows for the first one whose checkbox disagrees with that task's stored
 * status. It updates that task through TaskManager, then the list is rebound.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Exceptions;
using CymeVik.Business.Managers;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Menu;
using CymeVik.Web.UI.Renderers;

public partial class Tasks_Controls_List : ListUserControl<Task>
{
    public int? ProjectId
    {
        get
        {
            return (int?) DataCache.Parameters["projectId"];
        }
    }

    public int? SubjectId
    {
        get
        {
            return (int?) DataCache.Parameters["subjectId"];
        }
    }

    public TaskType TaskType
    {
        get
        {
            return (TaskType) DataCache.Parameters["taskType"];
        }
    }

    public int? WorkspaceId
    {
        get
        {
            return (int?) DataCache.Parameters["workspaceId"];
        }
    }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void IsCompleteCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        foreach (ListViewDataItem item in ListView.Items)
        {
            CheckBox isCompleteCheckBox = (CheckBox)
                item.FindControl("IsCompleteCheckBox");

            // Data key 0 of each row is the task id, used to match the row to its Task in List.
            int taskId = ListView.GetDataKey<int>(item, 0);

            Task task = List.Find(delegate (Task t) { return t.TaskId == taskId; } );

            // Only a row whose checkbox disagrees with the stored status is treated as the one
            // clicked.
            bool oldValue = task.Status == TaskStatus.Completed;
            bool newValue = isCompleteCheckBox.Checked;

            if (oldValue != newValue)
            {
                // Unchecking always sets Pending, so a task checked and then unchecked ends up
                // Pending whatever its status was before.
                task.Status = isCompleteCheckBox.Checked
                    ? TaskStatus.Completed
                    : TaskStatus.Pending;

                TaskManager.Update(task);

                break; //we only can click one at a time 
            }
        }

        // Rebinds even when no row differed, so the list always reflects the stored state.
        ReDataBind();
    }
}
