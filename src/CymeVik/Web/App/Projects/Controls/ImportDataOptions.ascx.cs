/*
 * Collects import options and an uploaded file, then builds a SubjectDataImportManager and hands
 * it to GenerateActionPlan subscribers. Five checkboxes, the change reason, the project and the
 * file stream all feed into the manager. DeleteFile clears the upload's document.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class ImportDataOptions : BaseUserControl
    {
        public void DeleteFile()
        {
            ImportFileUpload.DocumentInfo = null;
        }

        protected void GenerateActionPlan_Click(object sender, EventArgs e)
        {
            // Binds the upload control first so that DocumentInfo holds the posted file before its
            // stream and name are read.
            ImportFileUpload.DataBind();

            var fileContents = ImportFileUpload.DocumentInfo.Stream;
            
            var ignoreBlankValues = !IgnoreBlankValues.Checked;
            var options = new SubjectDataImportOptions(
                AddImportedMedicationsToProject.Checked,
                AllowSubjectsToExist.Checked,
                IncludeDuplicateSubjectMedications.Checked,
                PerformDetailedValidation.Checked,
                ignoreBlankValues, false);
            
            var manager = new SubjectDataImportManager(UserId, CustomerId, Project.ProjectId, ChangeReason.Text, options, fileContents) {FileName = ImportFileUpload.DocumentInfo.FileName};

            // The event is raised only when a handler is attached; with none, the manager is built
            // and dropped.
            if (GenerateActionPlan != null)
                GenerateActionPlan(this, new ActionPlanEventArgs(manager));
        }

        public event EventHandler<ActionPlanEventArgs> GenerateActionPlan;
    }
}
