/*
 * Shows the treatment row when a button is clicked and logs that the current user viewed the
 * subject's treatment name; also defines event arguments that carry five enrollment-status flags.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Extensions;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Tabs;
using CymeVik.Web.UI.Core.Utilities;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Entities;
using CymeVik.Web.UI.Utilities;

public partial class Subjects_Controls_ShowTreatment : EntityUserControl<Subject>
{
    #region Methods

    protected void ShowTreatment_Click(object sender, EventArgs e)
    {
        TreatementRow.Visible = true;
        TreatementRow.DataBind();

   
        // The view is logged against the entity's project and subject, so this throws if
        // Enrollment or ProjectSubject is null when the click arrives.
        SubjectDataEntryManager.RecordTreatmentNameView(this.UserId, this.Entity.Enrollment.ProjectSubject.ProjectId, this.Entity.SubjectId);
    }

    #endregion

}


public class EnrollmentStatusChangeEventArgs : EventArgs
{
    #region Properties

    public bool Enrolled { get; private set; }
    public bool Screened { get; private set; }
    public bool UnEnrolled { get; private set; }
    public bool UnScreened { get; private set; }
    public bool Randomized { get; private set; }

    #endregion

    #region Constructors

    /// <summary>
    /// The parameter order (enrolled, unEnrolled, screened, unScreened) differs from the property
    /// order, so callers must pass the flags by position.
    /// </summary>
    public EnrollmentStatusChangeEventArgs(bool enrolled, bool unEnrolled,bool screened,bool unScreened, bool randomized)
    {
        Enrolled = enrolled;
        Screened = screened;
        UnEnrolled = unEnrolled;
        UnScreened = unScreened;
        Randomized = randomized;
    }

    #endregion
}
