/*
 * Lists tasks and lets a user toggle completion from a checkbox in each row, saving the change
 * through TaskManager and rebinding the list.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Tasks;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.App_Code;

public partial class Tasks_Controls_List : ListUserControl<Task>
{
	public int? ProjectId => (int?)DataCache.Parameters["projectId"];

	public int? SubjectId => (int?)DataCache.Parameters["subjectId"];

	public TaskType TaskType => (TaskType)DataCache.Parameters["taskType"];

	public int? WorkspaceId => (int?)DataCache.Parameters["workspaceId"];

	public override ListViewDecorator GetListView() => ListView;

	protected void IsCompleteCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		// The handler does not know which row raised it, so it compares each row's checkbox with
		// its task's status to find the changed row.
		foreach (ListViewDataItem row in ListView.Items)
		{
			var item = (ListViewDataItem<Task>)row;
			
			var checkBox = (CheckBox)item.FindControl("IsCompleteCheckBox");
			int taskId = ListView.GetDataKey<int>(item, 0);

			var task = List.Find(t => t.TaskId == taskId);
			bool isChecked = (task.Status == CymeVik.Common.Core.Enums.TaskStatus.Completed);
			bool shouldBeChecked = checkBox.Checked;
			// Only the first row whose box disagrees with its status is updated and saved, because
			// of the break.
			if (isChecked != shouldBeChecked)
			{
				task.Status = (checkBox.Checked ? CymeVik.Common.Core.Enums.TaskStatus.Completed : CymeVik.Common.Core.Enums.TaskStatus.NotCompleted);
				TaskManager.Update(task);
				break;
			}
		}
		// Rebinds after the loop even when no row differed.
		ReDataBind();
	}
}
