/*
 * Renders a subject's summary with enrollment action buttons and reports which button was clicked
 * through the EnrollmentStatusChange event, leaving the actual status change to whoever
 * subscribes. The Show properties decide which buttons appear by combining what the subject's
 * enrollment currently allows with the user's roles for the current project and the subject's
 * site. Each click handler raises the event with exactly one of its five flags set to true.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Logging;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core.Applications;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using Label = CymeVik.Web.UI.Controls.Standard.Label;

public class Subjects_Controls_Summary : EntityUserControl<Subject>
{
	#region Private/Protected Members

	protected DescriptionPanel DescriptionPanel;
	protected Label Label1;
	protected IconButton ScreenButton;
	protected IconButton UnScreenButton;
	protected IconButton RandomizeButton;
	protected IconButton EnrollButton;
	protected IconButton UnEnrollButton;
	protected UpdatePanel ShowTreatementUpdatePanel;

	#endregion

	/// <summary>
	/// The event is raised only if something is subscribed. The single true flag tells the handler
	/// which action was requested.
	/// </summary>
	private void OnChangeEnrollmentStatus(bool enrolled, bool unEnrolled, bool screened, bool unScreened, bool randomized)
	{
		if (EnrollmentStatusChange != null)
		{
			var args = new EnrollmentStatusChangeEventArgs(enrolled, unEnrolled, screened, unScreened, randomized);
			EnrollmentStatusChange(this, args);
		}
	}

	public event EventHandler<EnrollmentStatusChangeEventArgs> EnrollmentStatusChange;

	protected bool ShowRequiredSubjectData
	{
		get { return true; }
	}

	protected bool ShowEnrollButton
	{
		get
		{
			var enrollment = Entity.Enrollment;
			// The button appears only when the enrollment allows the step and the user has the
			// role for this project and the subject's site. ProjectId.Value throws if ProjectId
			// has no value.
			return enrollment.CanEnrollSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement);
		}
	}

	protected bool ShowRandomizeButton
	{
		get
		{
			var enrollment = Entity.Enrollment;
			// Randomizing is gated by the Randomize role, whereas enroll and screen use
			// SubjectManagement.
			return enrollment.CanRandomizeSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.Randomize);
		}
	}

	protected bool ShowRandomizingNotConfiguredText
	{
		// True when the project uses randomization but it is not yet configured.
		get { return Project.UseRandomization && Project.IsRandomizationConfigured == false; }
	}

	protected bool ShowScreenButton
	{
		get
		{
			var enrollment = Entity.Enrollment;
			return enrollment.CanScreenSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement);
		}
	}

	protected void EnrollSubject_Click(object sender, EventArgs e)
	{
		EnrollSubject();
	}

	private void EnrollSubject()
	{
		OnChangeEnrollmentStatus(true, false, false, false, false);
	}

	protected void UnEnrollSubject_Click(object sender, EventArgs e)
	{
		OnChangeEnrollmentStatus(false, true, false, false, false);
	}

	protected void ScreenSubject_Click(object sender, EventArgs e)
	{
		OnChangeEnrollmentStatus(false, false, true, false, false);
	}

	protected void UnScreenSubject_Click(object sender, EventArgs e)
	{
		OnChangeEnrollmentStatus(false, false, false, true, false);
	}

	protected void RandomizeButton_Click(object sender, EventArgs e)
	{
		OnChangeEnrollmentStatus(false, false, false, false, true);
	}

	protected void ShowTreatment_Click(object sender, EventArgs e)
	{
		// Re-renders only this update panel's contents during a partial postback.
		ShowTreatementUpdatePanel.Update();
	}
}
