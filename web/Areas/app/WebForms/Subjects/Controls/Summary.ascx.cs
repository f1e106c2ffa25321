/*
 * Shows one subject's summary, chooses which enrollment action buttons are visible, and turns each
 * button click into an EnrollmentStatusChange event. Each Show property requires both the
 * subject's enrollment to allow the action and the user to hold the matching role at the subject's
 * site in the current project. The click handlers do not change the enrollment themselves. Each
 * raises the event with exactly one of five flags set, so subscribers do the work.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Services;
using CymeVik.Web.UI.Utils;

public partial class Subjects_Controls_Summary : EntityUserControl<Subject>
{
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;


    protected IconButton ScreenButton;
    protected IconButton UnScreenButton;
    protected IconButton RandomizeButton;

    protected IconButton EnrollButton;
    protected IconButton UnEnrollButton;

    protected CymeVik.Web.UI.Controls.DescriptionPanel DescriptionPanel;
    protected UpdatePanel ShowTreatementUpdatePanel;

    /// <summary>
    /// Without subscribers a click has no effect.
    /// </summary>
    public event EventHandler<EnrollmentStatusChangeEventArgs> EnrollmentStatusChange;

    #region Private Properties

    protected bool ShowRequiredSubjectData
    {
        // This is constant, so the required-data section is never hidden.
        get { return true; }
    }

    protected bool ShowEnrollButton
    {
        get
        {
            var enrollment = Entity.Enrollment;

            // Enrolling and screening both check the SubjectManagement role.
            return enrollment.CanEnrollSubject &&
                   AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId,
                                                 UserRole.SubjectManagement);
        }
    }

    protected bool ShowRandomizeButton
    {
        get
        {
            var enrollment = Entity.Enrollment;

            // Randomizing checks the Randomize role rather than SubjectManagement.
            return enrollment.CanRandomizeSubject &&
                   AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId,
                                                 UserRole.Randomize);
        }
    }

    protected bool ShowRandomizingNotConfiguredText
    {
        // This is true when the project uses randomization but it is not yet configured, so the
        // page can explain why randomizing is unavailable.
        get { return Project.UseRandomization && !Project.IsRandomizationConfigured; }
    }

    protected bool ShowScreenButton
    {
        get
        {
            var enrollment = Entity.Enrollment;

            return enrollment.CanScreenSubject &&
                   AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId,
                                                 UserRole.SubjectManagement);
        }
    }

    #endregion

    #region Event Handlers

    protected void EnrollSubject_Click(object sender, EventArgs e)
    {
        EnrollSubject();
    }

    /// <summary>
    /// The flags are positional in the order enrolled, unEnrolled, screened, unScreened and
    /// randomized, and each caller below sets exactly one of them.
    /// </summary>
    private void OnChangeEnrollmentStatus(bool enrolled, bool unEnrolled, bool screened, bool unScreened, bool randomized)
    {
        if (EnrollmentStatusChange != null)
        {
            var args = new EnrollmentStatusChangeEventArgs(enrolled, unEnrolled, screened, unScreened, randomized);
            EnrollmentStatusChange(this, args);
        }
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
        // Only the treatment panel's content is refreshed in this postback.
        ShowTreatementUpdatePanel.Update();
    }

    #endregion
}

/// <summary>
/// Tells subscribers which enrollment action was requested. The flags can only be set through the
/// constructor.
/// </summary>
public class EnrollmentStatusChangeEventArgs : EventArgs
{
    public bool Enrolled { get; private set; }

    public bool Screened { get; private set; }

    public bool UnEnrolled { get; private set; }

    public bool UnScreened { get; private set; }

    public bool Randomized { get; private set; }

    /// <summary>
    /// The parameter order differs from the property declaration order, so callers must follow this
    /// parameter order.
    /// </summary>
    public EnrollmentStatusChangeEventArgs(bool enrolled, bool unEnrolled, bool screened, bool unScreened, bool randomized)
    {
        Enrolled = enrolled;
        Screened = screened;
        UnEnrolled = unEnrolled;
        UnScreened = unScreened;
        Randomized = randomized;
    }
}
