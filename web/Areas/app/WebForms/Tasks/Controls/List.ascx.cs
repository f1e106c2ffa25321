/*
 * Task list control that reads its project, subject, type and workspace values from data-cache
 * parameters and supplies its list view to the base list control. When a completion checkbox
 * changes, the handler walks the rows, updates only the first task whose checkbox disagrees with
 * its stored status, and then rebinds the whole list.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Tasks_Controls_List : ListUserControl<Task>
{
    public int? ProjectId { get { return (int?)DataCache.Parameters["projectId"]; } }
    public int? SubjectId { get { return (int?)DataCache.Parameters["subjectId"]; } }
    public TaskType TaskType { get { return (TaskType)DataCache.Parameters["taskType"]; } }
    public int? WorkspaceId { get { return (int?)DataCache.Parameters["workspaceId"]; } }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void IsCompleteCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        // This really isn't the most efficient way to do this, but it's the simplest way
        // to use existing ListView logic to handle checkbox updates.
        foreach (var item in ListView.Items)
        {
            CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<Task> dataItem = (CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<Task>)item;
            CheckBox isComplete = (CheckBox)dataItem.FindControl("IsCompleteCheckBox");
            // Rows are matched to tasks by their first data key, compared with TaskId.
            Task task = List.Find(t => t.TaskId == ListView.GetDataKey<int>(dataItem, 0));
            bool current = task.Status == TaskStatus.Complete;
            bool changed = isComplete.Checked;
            
            // The first mismatch is treated as the changed box. Checking an open task's box makes
            // it Complete, and unchecking a complete task's box makes it Open; the break leaves
            // later rows untouched.
            if (current != changed)
            {
                task.Status = isComplete.Checked ? TaskStatus.Complete : TaskStatus.Open;
                TaskManager.Update(task);
                break;
            }
        }

        ReDataBind();
    }
}
