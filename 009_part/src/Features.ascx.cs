/*
 * Copies the project feature checkboxes and the subject data entry name onto the bound Project
 * when Save runs. It also reports whether the subjects-screened option may still be changed.
 * Electronic signatures are kept as checked only when versioning is on; otherwise they are forced
 * off.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>The Features User Control class.</summary>
public partial class Projects_Controls_Features : UpdateEntityUserControl<Project>
{
    /// <summary>Gets a value indicating whether EnableAreSubjectsScreened.</summary>
    protected bool EnableAreSubjectsScreened
    {
        get
        {
            Project project = this.Entity;
            // The option stays editable only while the project has no prognostic factors, no
            // screening interval and no screened or enrolled subjects; any one of these makes it
            // false.
            return !project.HasPrognosticFactors && !project.HasScreeningInterval && project.NumberOfSubjectsScreenedOrEnrolled == 0;
        }
    }

    /// <summary>
    /// Saves this instance.
    /// </summary>
    public override void Save()
    {
        Project project = this.Entity;
        project.AllowDoubleDataEntry = AllowSecondaryEncounter.Checked;
        project.AllowSubjectsToLogin = AllowSubjectsToLogin.Checked;
        project.AllowSubjectsAccessToFormHistory = AllowSubjectsAccessToFormHistory.Checked;
        project.AllowSubjectsToEditPastForms = AllowSubjectsToEditPastForms.Checked;
        project.AllowSubjectsToTurnOffNotifications = AllowSubjectsToTurnOffNotifications.Checked;
        project.AreSubjectsScreened = this.AreSubjectsScreened.Checked;
        project.IsMedicationInfoShown = IsMedicationInfoShown.Checked;
        project.IsAdverseEventInfoShown = IsAdverseEventInfoShown.Checked;
        project.UseChangeReason = UseChangeReason.Checked;
        project.UseRandomization = this.UseRandomization.Checked;
        project.UseVersioning = this.UseVersioning.Checked;

        // UseVersioning is assigned just above, so this test sees the value being saved, not the
        // previous one.
        if (project.UseVersioning)
        {
            project.UseElectronicSignatures = this.UseElectronicSignatures.Checked;
        }
        else
        {
            project.UseElectronicSignatures = false;
        }

        project.NameForSubjectDataEntry = this.NameForSubjectDataEntry.Text;
    }
}
