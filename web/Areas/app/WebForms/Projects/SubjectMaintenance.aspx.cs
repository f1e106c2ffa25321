/*
 * Maintains one subject within the current project. It loads the subject with its project data and
 * its encounters, and offers three actions: deleting an encounter, removing the subject from the
 * project and unrandomizing. Each action passes the text in ChangeReasonText as the reason. After
 * an action the page either returns to the previous page or drops the subject and encounter caches
 * and rebinds. The loaders get the subject id and the current user's project roles from
 * GetDataCacheParameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class Projects_SubjectMaintenance : EntityBasePage<Subject>
{
    /// <summary>
    /// Key for the encounter rows; ClearDataCachesAndDataBind removes it together with the subject
    /// entry.
    /// </summary>
    public const string EncounterListCache = "EncounterListCache";

    #region Controls

    protected TextArea ChangeReasonText;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Encounters_Controls_MaintenanceList EncounterList;

    #endregion

    /// <summary>
    /// Only the project of the first project role is checked. Unrandomizing needs a randomized
    /// project, an Enrolled (randomized) enrollment and no follow-up encounter.
    /// </summary>
    protected bool CanUnrandomize
    {
        get
        {
            var enrollment = Entity.Enrollment;
            return ProjectValueCache.GetValue(enrollment.ProjectRoles[0].ProjectId.Value).UseRandomization &&
                   enrollment.EnrollmentStatus == EnrollmentStatus.Enrolled &&
                   !enrollment.HasFollowUpEncounter;
        }
    }

    public Projects_SubjectMaintenance()
    {
        // Set in the constructor, before any page lifecycle event runs.
        ResetPageHistory = false;
    }

    /// <summary>
    /// Add throws if the global parameters already contain any of these keys. The values feed the
    /// SubjectWithProjectData loader that GetEntity reads.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IList<UserRoleAssignment> usersProjectRoles = ContextManager.Current.CurrentUsersProjectRoles;

        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("subjectId", EntityId);
        parameters.Add("includeUserInfo", false);
        parameters.Add("usersProjectRoles", usersProjectRoles);
        return parameters;

    }

    #region Encounter List

    /// <summary>
    /// Loaded once from EncounterManager for the current project and subject, then served from the
    /// cache until the key is removed.
    /// </summary>
    protected List<EncounterDataSet.EncounterRow> EncounterList_GetData()
    {
        if (!DataCache.Contains(EncounterListCache))
        {
            var encounterRows = EncounterManager.SelectListData(ProjectId.Value,EntityId.Value,true);

            DataCache.AddCachedObject(EncounterListCache, encounterRows);
        }

        return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
    }

    /// <summary>
    /// Deletes the encounter with the typed reason and the loaded subject. Both caches are then
    /// dropped so the subject and its encounters reload on rebind.
    /// </summary>
    protected void EncounterList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        string changeReason = ChangeReasonText.Text;

        EncounterManager.Delete(CustomerId, UserId, Entity, ProjectId.Value, entityId, changeReason, false);

        ClearDataCachesAndDataBind();
    }

    #endregion

    #region Events

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, IList<UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }

    /// <summary>
    /// Removes the subject from the current project with the typed reason, then goes back to the
    /// previous page instead of rebinding.
    /// </summary>
    protected void RemoveFromProjectButton_Click(object sender, EventArgs e)
    {
        var reason = ChangeReasonText.Text;

        ProjectSubjectManager.RemoveFromProject(UserId, ProjectId.Value, Entity.SubjectId, reason, null, false);
        ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
    }

    protected void UnrandomizeButton_Click(object sender, EventArgs e)
    {
        // Checks the current ProjectId here, not the first project role that CanUnrandomize reads,
        // and returns without action if that project does not use randomization.
        var project = ProjectValueCache.GetValue(ProjectId.Value);

        if (!project.UseRandomization)
            return;

        Subject subject = Entity;
        Enrollment enrollment = subject.Enrollment;
        var reason = ChangeReasonText.Text;
        ProjectSubjectManager.UnRandomizeSubject(UserId, subject.SubjectId, project.ProjectId, enrollment, reason);


        // When the project does not screen subjects, the page goes back; when it does, the page
        // stays and reloads the subject and its encounters.
        if (!project.AreSubjectsScreened)
        {
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }
        else
        {
            ClearDataCachesAndDataBind();
        }
    }

    /// <summary>
    /// Both entries are removed before ReDataBind, so rebinding reads freshly loaded data.
    /// </summary>
    private void ClearDataCachesAndDataBind()
    {
        DataCache.Remove(SubjectsDataLoaders.SubjectWithProjectData);
        DataCache.Remove(EncounterListCache);
        ReDataBind();
    }

    #endregion
}
