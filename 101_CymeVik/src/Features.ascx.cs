/*
 * Copies the project's feature switches and the subject data entry name from the form onto the
 * project.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages.ProjectsNS;

public partial class Projects_Controls_Features : UpdateEntityUserControl<Project>
{
	protected bool EnableAreSubjectsScreened
	{
		get
		{
			var p = Entity;

			// The screening switch stays editable only while the project has no prognostic
			// factors, no screening interval and no subjects screened or enrolled.
			return
				!p.HasPrognosticFactors &&
				!p.HasScreeningInterval &&
				p.NumberOfSubjectsScreenedOrEnrolled == 0;
		}
	}

	public override void Save()
	{
		var project = Entity;

		project.AllowDoubleDataEntry = AllowSecondaryEncounter.Checked;
		project.AllowSubjectsToLogin = AllowSubjectsToLogin.Checked;
		project.AllowSubjectsAccessToFormHistory = AllowSubjectsAccessToFormHistory.Checked;
		project.AllowSubjectsToEditPastForms = AllowSubjectsToEditPastForms.Checked;
		project.AllowSubjectsToTurnOffNotifications = AllowSubjectsToTurnOffNotifications.Checked;
		project.AreSubjectsScreened = AreSubjectsScreened.Checked;
		project.IsMedicationInfoShown = IsMedicationInfoShown.Checked;
		project.ShowScreeningAndEnrollmentDate = ShowScreeningAndEnrollmentDate.Checked;
		project.IsAdverseEventInfoShown = IsAdverseEventInfoShown.Checked;
		project.UseChangeReason = UseChangeReason.Checked;
		project.UseRandomization = UseRandomization.Checked;
		project.UseVersioning = UseVersioning.Checked;

		// Electronic signatures depend on versioning: with versioning off they are forced to false
		// whatever the checkbox says.
		if (project.UseVersioning)
		{
			project.UseElectronicSignatures = UseElectronicSignatures.Checked;
		}
		else
		{
			project.UseElectronicSignatures = false;
		}

		project.NameForSubjectDataEntry = NameForSubjectDataEntry.Text;
	}
}
