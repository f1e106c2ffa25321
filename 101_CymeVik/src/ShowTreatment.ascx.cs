/*
 * Reveals a subject's treatment row on request and records that the current user viewed the
 * treatment name for that subject and project.
 */
using System;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Core.UserControls;

public partial class Subjects_Controls_ShowTreatment : EntityUserControl<Subject>
{
    protected void ShowTreatment_Click(object sender, EventArgs e)
    {
        TreatementRow.Visible = true;
        TreatementRow.DataBind();

        // Record Treatment Name Viewed
        SubjectDataEntryManager.RecordTreatmentNameView(UserId, Entity.Enrollment.ProjectSubject.ProjectId, Entity.SubjectId);
    }
}
