using CymeVik.Business.Tasks;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    /// <summary>
    /// Offers only the task types switched on by its flags, in the order project, subject,
    /// workspace.
    /// </summary>
    public class TaskTypeDrop : DropDownList
    {
        public bool IncludeSubject { get; set; }
        public bool IncludeProject { get; set; }
        public bool IncludeWorkspace { get; set; }

        /// <summary>
        /// Runs whenever child controls are created, so items are added to any existing Items, not
        /// substituted for them.
        /// </summary>
        protected override void CreateChildControls()
        {
            if (IncludeProject)
            {
                AddTaskType(TaskType.CompleteProject);
            }

            if (IncludeSubject)
            {
                AddTaskType(TaskType.CompleteSubject);
            }

            if (IncludeWorkspace)
            {
                AddTaskType(TaskType.CompleteWorkspaceProject);
            }
        }

        private void AddTaskType(TaskType taskType)
        {
            // The display text is the enum name and the value is its integer, for example
            // "CompleteProject" and its number.
            Items.Add(new ListItem(taskType.ToString(), ((int)taskType).ToString()));
        }
    }
}
