/*
 * Runs bulk maintenance on the current project: removing all its subjects, and giving a project
 * specific id to each subject that lacks one. Each click handler reads the current project id from
 * ContextManager and the user id from the base control, calls the business managers, then shows a
 * localized message through SetSuccessMessage. Page_Load hides that message on every request, so
 * it shows only on the postback whose click handler set it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Login;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Util;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Projects.Controls
{
    public class BulkDataTools : BaseUserControl
    {
        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SuccessMessageDiv;
        protected System.Web.UI.WebControls.Label SuccessMessageLabel;
        protected System.Web.UI.WebControls.CheckBox DeleteSubjectsOnlyInThisProject;
        protected System.Web.UI.WebControls.CheckBox ResetSubjectIds;
        protected CymeVik.Web.UI.Controls.Buttons.Button RemoveAllSubjectsFromProjectButton;
        protected CymeVik.Web.UI.Controls.Buttons.LinkButton ExportSubjectDataButton;
        protected CymeVik.Web.UI.Controls.Buttons.LinkButton ExportRewardTransactionsButton;
        protected CymeVik.Web.UI.Controls.Buttons.LinkButton ExportButton;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;
        protected CymeVik.Web.UI.Controls.Buttons.Button AssignProjectIdsButton;

        /// <summary>
        /// Raised after subjects are removed; the removal success message is set only inside the
        /// subscriber check, so it appears only when a handler is attached.
        /// </summary>
        public event EventHandler<EventArgs> SubjectsRemoved;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before button click handlers in the page lifecycle, so a handler can
            // still turn the message back on.
            SuccessMessageDiv.Visible = false;

            ReDataBind();
        }

        protected void RemoveAllSubjectsFromProjectButton_Click(object sender, EventArgs e)
        {
            Int32 projectId = ContextManager.Current.CurrentProjectId.Value;
            bool deleteSubjectsOnlyInThisProject = DeleteSubjectsOnlyInThisProject.Checked;
            bool resetSubjectIds = ResetSubjectIds.Checked;

            ProjectSubjectManager.RemoveAllFromTestModeProject(UserId, projectId, resetSubjectIds, deleteSubjectsOnlyInThisProject);

            // Drops the cached project value so later reads through ProjectValueCache load fresh
            // data after the removal.
            ProjectValueCache.ClearValue(projectId);

            if (SubjectsRemoved != null)
            {
                SubjectsRemoved(this, EventArgs.Empty);

                string message = ResourceContext.ResourceProvider.GetText(ResourceType.BulkDataToolsText, "RemoveAllSubjectsSuccessMessage");
                SetSuccessMessage(message);
            }
        }

        protected void AssignProjectIdsButton_Click(object sender, EventArgs e)
        {
            // Stops when any validator on the page failed; nothing is assigned and no message is
            // shown.
            if (!Page.IsValid)
            {
                return;
            }

            int projectId = ContextManager.Current.CurrentProjectId.Value;
            int userId = UserId;
            string changeReason = null;

            ProjectValue project = ProjectValueCache.GetValue(projectId);
            // With no id template there is nothing to build ids from, so the handler returns
            // without a success message.
            if (String.IsNullOrEmpty(project.ProjectSpecificIdTemplate))
            {
                return;
            }

            // The change reason is read from the text area only when the project uses change
            // reasons; otherwise null is passed and rows keep their stored reason.
            if (project.UseChangeReason)
            {
                changeReason = ChangeReason.Text;
            }

            AssignProjectIds(project, userId, changeReason);

            string message = ResourceContext.ResourceProvider.GetText(ResourceType.BulkDataToolsText, "AssignProjectIdsSuccessMessage");
            SetSuccessMessage(message);
        }

        private void SetSuccessMessage(string message)
        {
            SuccessMessageDiv.Visible = true;
            SuccessMessageLabel.Text = message;
        }

        /// <summary>
        /// Assigns a project specific id to every subject of the project that doesn't have one yet.
        /// </summary>
        private static void AssignProjectIds(IProject project, int userId, String changeReason)
        {
            // Only rows with no project specific id are loaded, so running the assignment again
            // leaves subjects that already have an id unchanged.
            ProjectSubjectDataSet.ProjectSubjectDataTable projectSubjectTable = SubjectManager.GetAllWithNoProjectSpecificId(project.ProjectId);

            // One SqlContext is shared by every id creation in the loop and is disposed when the
            // loop ends, even if an update throws.
            using (SqlContext context = new SqlContext())
            {
                foreach (ProjectSubjectDataSet.ProjectSubjectRow projectSubjectRow in projectSubjectTable)
                {
                    projectSubjectRow.LastUpdateUserId = userId;

                    if (!string.IsNullOrEmpty(changeReason))
                    {
                        projectSubjectRow.ProjectSpecificIdChangeReason = changeReason;
                    }

                    if (!String.IsNullOrEmpty(project.ProjectSpecificIdTemplate))
                    {
                        // Each id is created through the shared context from the template and
                        // prefix list, with the row's site and the per-site sequencing flag passed
                        // in.
                        projectSubjectRow.ProjectSpecificId = ProjectSubjectFacade.CreateUniqueProjectSpecificId(context, project.ProjectId, projectSubjectRow.SiteId, project.IsSubjectSequenceBySite, project.ProjectSpecificIdTemplate, project.TemplatePrefixList);
                    }

                    // Each row is saved right after its id is set, so a failure partway through
                    // leaves the earlier rows already updated.
                    ProjectSubjectManager.UpdateData(projectSubjectRow);
                }
            }
        }
    }
}
