/*
 * Code-behind for a maintenance page for one subject in the current project, offering encounter
 * deletion, removal from the project and undoing randomization, each sent with the text from
 * ChangeReasonText. The subject and its encounter list are held in the DataCache. After a change,
 * ClearDataCachesAndDataBind drops both entries and rebinds so the page redraws from fresh data.
 * Removal, and unrandomizing in a project without screening, instead return the user to the
 * previous page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Workflow;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.Utils;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages.WorkflowPages;

public partial class Projects_SubjectMaintenance : EntityBasePage<Subject>
{
    public Projects_SubjectMaintenance()
    {
       // Sets ResetPageHistory to false; the handlers below rely on PageHistory.ToPreviousPage to
       // go back.
       ResetPageHistory = false;
    }

    public const string EncounterListCache = "EncounterListCache";

    /// <summary>
    /// The project is looked up from the enrollment's project roles, not from ProjectId, and all
    /// three conditions must hold.
    /// </summary>
    protected bool CanUnrandomize
    {
        get
        {
            Enrollment enrollment = Entity.Enrollment;
            ProjectValue project = ProjectValueCache.GetValue(enrollment.ProjectRoles.ProjectId);

            return project.UseRandomization &&
                //can only be undone if subject has indicated status
                enrollment.EnrollmentStatus == EnrollmentStatus.NeedsReview &&
                //cannot undo randomization if subject already has a follow up encounter
                !enrollment.HasFollowUpEncounter;
        }
    }

    /// <summary>
    /// Adds subjectId, includeUserInfo = false and the current user's project roles to the global
    /// parameters for the subject loader used in GetEntity.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        var usersProjectRoles = ContextManager.Current.CurrentUsersProjectRoles;

        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("subjectId", EntityId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", usersProjectRoles);
        return parameters;
    }

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }

    protected List<EncounterDataSet.EncounterRow> EncounterList_GetData()
    {
        // Loads the subject's encounters for the project once and caches them under
        // EncounterListCache until ClearDataCachesAndDataBind removes the key.
        if (!DataCache.Contains(EncounterListCache))
        {
            var list = EncounterManager.SelectListData(ProjectId.Value, EntityId.Value, true);
            DataCache.AddCachedObject(EncounterListCache, list);
        }

        return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
    }

    protected void EncounterList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // The change reason typed by the user is passed with the delete; afterwards both the
        // subject and encounter caches are refreshed.
        string changeReason = ChangeReasonText.Text;
        EncounterManager.Delete(CustomerId, UserId, Entity, ProjectId.Value, entityId, changeReason, true);

        ClearDataCachesAndDataBind();
    }

    protected void RemoveFromProjectButton_Click(object sender, EventArgs e)
    {
        string changeReason = ChangeReasonText.Text;
        // After removal the subject no longer belongs to this project, so the page returns to the
        // previous page instead of rebinding.
        ProjectSubjectManager.RemoveFromProject(UserId, ProjectId.Value, Entity.SubjectId, changeReason, true);

        //with the remove is complete navigate back to overview page
        ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
    }

    protected void UnrandomizeButton_Click(object sender, EventArgs e)
    {
        ProjectValue project = ProjectValueCache.GetValue(ProjectId.Value);
        // Checks the project setting on the server and does nothing when randomization is off.
        if (!project.UseRandomization)
            return;

        Subject subject = Entity;
        Enrollment enrollment = subject.Enrollment;

        string changeReason = ChangeReasonText.Text;
        ProjectSubjectManager.UnRandomizeSubject(UserId, subject.SubjectId, project.ProjectId, enrollment, changeReason);

        // Without screening the page is left; with screening the subject stays and the page
        // refreshes from reloaded data.
        if (!project.AreSubjectsScreened)
        {
            //navigation to previous screen done since page should no longer be shown
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }
        else
        {
            //clear data caches and rebind
            ClearDataCachesAndDataBind();
        }
    }

    private void ClearDataCachesAndDataBind()
    {
        // Both keys are removed so the next reads of the subject and of EncounterList_GetData
        // reload from storage before ReDataBind draws them.
        DataCache.Remove(SubjectsDataLoaders.SubjectWithProjectData);
        DataCache.Remove(EncounterListCache);
        ReDataBind();
    }
}
