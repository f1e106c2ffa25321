/*
 * Collects the uploaded subject data file and the import options, builds a
 * SubjectDataImportManager from them, and hands it to the parent through the GenerateActionPlan
 * event. DeleteFile lets the parent clear the upload after a successful import.
 */
using System;
using System.IO;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_ImportDataOptions : BaseUserControl
{
    public event EventHandler<ActionPlanEventArgs> GenerateActionPlan;

    public void DeleteFile()
    {
        ImportFileUpload.DocumentInfo = null;
    }

    protected void GenerateActionPlan_Click(object sender, EventArgs e)
    {
        ImportFileUpload.DataBind();
        // With no uploaded file name, the stored document is cleared and no event is raised, so
        // the parent keeps whatever plan it already shows.
        if (string.IsNullOrEmpty(ImportFileUpload.DocumentInfo?.FileName))
        {
            DeleteFile();
            return;
        }
        Stream fileStream = ImportFileUpload.DocumentInfo.Stream;
        bool addMedicationToProject = AddImportedMedicationsToProject.Checked;
        bool allowEnrolledSubjectsToExist = AllowSubjectsToExist.Checked;
        // The checkbox asks whether to ignore blank values, but the options take the opposite
        // flag. For example, ticking it gives doNotIgnoreBlankValues false.
        bool doNotIgnoreBlankValues = !IgnoreBlankValues.Checked;
        bool includeDuplicateSubjectMedications = IncludeDuplicateSubjectMedications.Checked;
        bool performDetailedValidation = PerformDetailedValidation.Checked;
        bool sendWelcomeEmail = SendWelcomeEmail.Checked;
        var importOptions = new SubjectDataImportOptions(addMedicationToProject,
            allowEnrolledSubjectsToExist, includeDuplicateSubjectMedications,
            performDetailedValidation, doNotIgnoreBlankValues, sendWelcomeEmail);
        var importManager = new SubjectDataImportManager(UserId, CustomerId, Project.ProjectId, ChangeReason.Text,
            importOptions, fileStream);
        importManager.FileName = ImportFileUpload.DocumentInfo.FileName;
        // If no handler is attached, the manager is built and then dropped without being
        // validated.
        GenerateActionPlan?.Invoke(this, new ActionPlanEventArgs(importManager));
    }
}
