/*
 * Collects the subject data import settings and the uploaded file, builds a
 * SubjectDataImportManager from them and passes it to subscribers of GenerateActionPlan, which
 * produce the plan. DeleteFile clears the stored upload.
 */
using System;
using System.IO;

using CymeVik.Business.Imports.SubjectData;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core.Utils;

using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Navigation;

public partial class Projects_Controls_ImportDataOptions : BaseUserControl
{
    public event EventHandler<EventArgs> DeleteActionPlan;

    public void DeleteFile()
    {
        this.ImportFileUpload.DocumentInfo = null;
    }

    /// <summary>
    /// Handles the Click event of the GenerateActionPlanButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void GenerateActionPlan_Click(object sender, EventArgs e)
    {
        // The upload is bound before DocumentInfo's stream and file name are read below.
        this.ImportFileUpload.DataBind();

        Stream stream = this.ImportFileUpload.DocumentInfo.Stream;
        // This flag is the inverse of the IgnoreBlankValues checkbox: checked gives false,
        // unchecked gives true.
        bool updateBlankValuesWithCurrentValues = !this.IgnoreBlankValues.Checked;

        var options = new SubjectDataImportOptions(this.AddImportedMedicationsToProject.Checked, 
                                                   this.AllowSubjectsToExist.Checked, 
                                                   this.IncludeDuplicateSubjectMedications.Checked, 
                                                   this.PerformDetailedValidation.Checked,
                                                   updateBlankValuesWithCurrentValues);
        
        // The settings and the upload stream go into the constructor; FileName is set afterwards
        // from the same upload.
        var manager = new SubjectDataImportManager(this.UserId, 
                                                   this.CustomerId,
                                                   this.Project.ProjectId,
                                                   this.ChangeReason.Text,
                                                   options,
                                                   stream);
        manager.FileName = this.ImportFileUpload.DocumentInfo.FileName;
        // With no subscriber, the manager is built and then dropped, so the click has no visible
        // effect.
        if (this.GenerateActionPlan != null)
        {
            this.GenerateActionPlan(this, new ActionPlanEventArgs(manager));
        }
    }

    public event EventHandler<ActionPlanEventArgs> GenerateActionPlan;    
}
