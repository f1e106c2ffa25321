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
        /// Runs whenever child controls are created; a task type already in Items (for example
        /// restored from view state) is not added again.
        /// </summary>
        protected override void CreateChildControls()
        {
            if (IncludeProject)
            {
                AddTaskType(TaskType.Project);
            }

            if (IncludeSubject)
            {
                AddTaskType(TaskType.Subject);
            }

            if (IncludeWorkspace)
            {
                AddTaskType(TaskType.Workspace);
            }
        }

        private void AddTaskType(TaskType taskType)
        {
            // The display text is the enum name and the value is its integer, for example
            // "Project" and its number.
            string value = ((int)taskType).ToString();
            if (Items.FindByValue(value) == null)
            {
                Items.Add(new ListItem(taskType.ToString(), value));
            }
        }
    }
}
