/*
 * Defines event data carrying five status flags, plus a subject summary control whose buttons
 * raise EnrollmentStatusChange with exactly one flag set. Acting on the change is left to
 * subscribers. The Show properties combine the enrollment's Can flags with a role check on the
 * project and the subject's site.
 */
using System;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Core.UserControls;

public class EnrollmentStatusChangeEventArgs : EventArgs
{
    #region Constructor

    /// <summary>
    /// The parameter order is enrolled, unEnrolled, screened, unScreened, randomized. This differs
    /// from the order in which the properties are declared, so callers must follow the parameter
    /// list.
    /// </summary>
    public EnrollmentStatusChangeEventArgs(bool enrolled, bool unEnrolled, bool screened, bool unScreened, bool randomized)
    {
        Enrolled = enrolled;
        Screened = screened;
        UnEnrolled = unEnrolled;
        UnScreened = unScreened;
        Randomized = randomized;
    }

    #endregion Constructor

    #region Public Properties

    public bool Enrolled { get; private set; }

    public bool Screened { get; private set; }

    public bool UnEnrolled { get; private set; }

    public bool UnScreened { get; private set; }
    public bool Randomized { get; private set; }

    #endregion Public Properties
}

public partial class Subjects_Controls_Summary : EntityUserControl<Subject>
{
    #region Events

    public event EventHandler<EnrollmentStatusChangeEventArgs> EnrollmentStatusChange;
    #endregion Events

    #region Properties

    protected bool ShowRequiredSubjectData
    {
        get { return true; }
    }

    /// <summary>
    /// The role check runs only when the enrollment allows enrolling. ProjectId must have a value
    /// here, or .Value throws.
    /// </summary>
    protected bool ShowEnrollButton
    {
        get
        {
            Enrollment SubjectEnrollment = Entity.Enrollment;

            if (SubjectEnrollment.CanEnrollSubject)
            {
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, SubjectEnrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement);
            }

            return false;
        }
    }

    /// <summary>
    /// Same pattern as the enroll button, but it requires the Randomize role instead of
    /// SubjectManagement.
    /// </summary>
    protected bool ShowRandomizeButton
    {
        get
        {
            Enrollment SubjectEnrollment = Entity.Enrollment;

            if (SubjectEnrollment.CanRandomizeSubject)
            {
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, SubjectEnrollment.ProjectSubject.SiteId, SystemRole.Randomize);
            }

            return false;
        }
    }

    /// <summary>
    /// True only when the project uses randomization but it has not been configured yet.
    /// </summary>
    protected bool ShowRandomizingNotConfiguredText
    {
        get { return (Project.UseRandomization && !Project.IsRandomizationConfigured); }
    }

    protected bool ShowScreenButton
    {
        get
        {
            Enrollment SubjectEnrollment = Entity.Enrollment;

            if (SubjectEnrollment.CanScreenSubject)
            {
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, SubjectEnrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement);
            }

            return false;
        }
    }

    #endregion Properties
    
    #region Event Handling
    protected void EnrollSubject_Click(object sender, EventArgs e)
    {
        EnrollSubject();
    }

    #endregion Event Handling

    private void OnChangeEnrollmentStatus(bool enrolled, bool unEnrolled, bool screened, bool unScreened, bool randomized)
    {
        // With no subscribers nothing happens, since the click handlers themselves change no
        // state.
        if (EnrollmentStatusChange != null)
        {
            EnrollmentStatusChangeEventArgs args = new EnrollmentStatusChangeEventArgs(enrolled, unEnrolled, screened, unScreened, randomized);
            EnrollmentStatusChange(this, args);
        }
    }
    private void EnrollSubject()
    {
        // For example, an enroll click produces args with Enrolled true and the other four flags
        // false.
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
    /// <summary>
    /// Only refreshes the update panel around the treatment display.
    /// </summary>
    protected void ShowTreatment_Click(object sender, EventArgs e)
    {
        ShowTreatementUpdatePanel.Update();
    }
}
