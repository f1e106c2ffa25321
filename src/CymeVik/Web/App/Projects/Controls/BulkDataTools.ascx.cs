/*
 * Project tool panel for bulk subject operations: removing all subjects from a test-mode project
 * and filling in project-specific ids. Every request hides the success message and rebinds in
 * Page_Load. Button click handlers run later in the Web Forms postback lifecycle, so they can show
 * the message again through SetSuccessMessage. Removal delegates to ProjectSubjectManager and
 * raises SubjectsRemoved. Id assignment saves each subject that lacks a project-specific id,
 * stamping it with the user and an optional change reason.
 */
namespace CymeVik.Web.App.Projects.Controls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using CymeVik.Business.Managers;
    using CymeVik.Business.SubjectsNS;
    using CymeVik.Common.Core.Applications;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Core.Caches;
    using CymeVik.Core.Value;
    using CymeVik.Data.Xsd;
    using CymeVik.Web.UI.Controls.Validators;
    using CymeVik.Web.UI.Core.UserControls;
    using CymeVik.Web.UI.Core;
    using SubjectManager = CymeVik.Business.Managers.SubjectManager;

    public class BulkDataTools : BaseUserControl
    {
        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected HtmlGenericControl SuccessMessageDiv;
        protected Label SuccessMessageLabel;
        protected CheckBox DeleteSubjectsOnlyInThisProject;
        protected CheckBox ResetSubjectIds;
        protected CymeVik.Web.UI.Controls.Buttons.Button RemoveAllSubjectsFromProjectButton;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;
        protected CymeVik.Web.UI.Controls.Buttons.Button AssignProjectIdsButton;

        public event EventHandler<EventArgs> SubjectsRemoved;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Reset on every request so a success message from a previous postback does not stay
            // visible.
            this.SuccessMessageDiv.Visible = false;

            this.ReDataBind();
        }

        protected void RemoveAllSubjectsFromProjectButton_Click(object sender, EventArgs e)
        {
            int projectId = (int)ContextManager.Current.CurrentProjectId;
            // Both checkbox states are read at click time and passed straight to the manager call
            // below.
            bool removeAllSubjects = this.DeleteSubjectsOnlyInThisProject.Checked;
            bool resetSubjectIdSetting = this.ResetSubjectIds.Checked;

            ProjectSubjectManager.RemoveAllFromTestModeProject(this.UserId, projectId, resetSubjectIdSetting, removeAllSubjects);
            if (this.SubjectsRemoved != null)
            {
                this.SubjectsRemoved(this, EventArgs.Empty);
                                
                string successMessage = ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "RemoveAllSubjectsSuccessMessage");
                this.SetSuccessMessage(successMessage);
            }
        }

        protected void AssignProjectIdsButton_Click(object sender, EventArgs e)
        {
            // Returns when any page validator failed, before project data is read or any subject
            // is touched.
            if (!this.Page.IsValid)
            {
                return;
            }

            int projectId = (int)ContextManager.Current.CurrentProjectId;
            int userId = this.UserId;
            string newChangeReason = null;

            ProjectValue info = ProjectValueCache.GetValue(projectId);

            if (string.IsNullOrEmpty(info.ProjectSpecificIdTemplate))
            {
                // out of an abundance of caution, to prevent assigning sequence numbers when no such numbers should be assigned at all
                return;
            }

            // A change reason is only collected when the project uses change reasons; otherwise
            // null is passed and no reason is written onto the rows.
            if (info.UseChangeReason)
            {
                newChangeReason = this.ChangeReason.Text;
            }

            AssignProjectIds(projectId, userId, newChangeReason);

            // The message is set only after the update loop finishes, so an exception inside the
            // loop leaves it hidden.
            string message = ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "AssignProjectIdsSuccessMessage");
            this.SetSuccessMessage(message);
        }

        private void SetSuccessMessage(string message)
        {
            this.SuccessMessageDiv.Visible = true;
            this.SuccessMessageLabel.Text = message;
        }

        /// <summary>
        /// Each row returned for the project without a project-specific id is stamped with the
        /// acting user and, when the reason is non-empty, the change reason. Rows are then saved
        /// one at a time through ProjectSubjectManager.UpdateData. An empty table means nothing is
        /// saved.
        /// </summary>
        private static void AssignProjectIds(int projectId, int userId, string changeReason)
        {
            ProjectSubjectDataSet.ProjectSubjectDataTable subjects = SubjectManager.GetAllWithNoProjectSpecificId(projectId);

            foreach (ProjectSubjectDataSet.ProjectSubjectRow row in subjects)
            {
                row.LastUpdateUserId = userId;

                if (!string.IsNullOrEmpty(changeReason))
                {
                    row.ProjectSpecificIdChangeReason = changeReason;
                }

                ProjectSubjectManager.UpdateData(row);
            }
        }
    }
}
