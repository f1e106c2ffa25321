using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Common.DataLoaders;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Data.Xsd;
using CymeVik.Business.SubAwardsNS;
using CymeVik.Core.Value;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_SubjectMaintenance : EntityBasePage<Subject> {

	/// <summary>
	/// The page is reached from a list and returns to it, so its page history is kept rather than
	/// restarted.
	/// </summary>
	public Projects_SubjectMaintenance() {
		base.ResetPageHistory = false;
	}

	/// <summary>
	/// True only when the study uses randomization, the participant is randomized, and no follow-up
	/// visit exists yet.
	/// </summary>
	protected bool CanUnrandomize {
		get {
			Enrollment enrollment = Entity.Enrollment;
			var project = ProjectCache.GetValue(enrollment.ProjectValue.ProjectId);
			return project.UseRandomization && enrollment.EnrollmentStatus == EnrollmentStatus.Randomized && !enrollment.HasFollowUpEncounter;
		}
	}

	#region data loading

	protected override IDictionary GetDataCacheParameters() {
		var usersProjectRoles = ContextManager.Current.CurrentUsersProjectRoles;

		var globalParameters = ContextManager.Current.GetGlobalParameters();
		globalParameters.Add("subjectId", EntityId);
		globalParameters.Add("includeUserInfo", false);
		globalParameters.Add("usersProjectRoles", usersProjectRoles);

		return globalParameters;
	}

	protected override Subject GetEntity() {
		// The type arguments must match the loader's signature, since the "subjectId" and
		// "usersProjectRoles" parameters above feed it.
		var subject = DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
		return subject;
	}

	protected List<EncounterDataSet.EncounterRow> EncounterList_GetData() {
		var list = DataCache.GetCachedObject<int, int, List<EncounterDataSet.EncounterRow>>(EncounterDataLoaders.EncounterList);
		return list;
	}

	protected void EncounterList_DeleteItem(int entityId, object sender, EventArgs e) {
		// The cached participant and visit list still hold the deleted visit, so both are dropped
		// and rebound.
		EncounterManager.Delete(base.CustomerId, base.UserId, this.Entity, this.ProjectId.Value, entityId);
		ClearDataCachesAndDataBind();
	}

	protected void RemoveFromProjectButton_Click(object sender, EventArgs e) {
		// The participant no longer belongs to the study, so this page cannot show it again and
		// returns to the caller.
		ProjectSubjectManager.RemoveFromProject(base.UserId, this.ProjectId.Value, base.Entity.SubjectId.Value);

		// return to calling page
		ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
	}

	protected void UnrandomizeButton_Click(object sender, EventArgs e) {
		var project = ProjectCache.GetValue(ProjectId.Value);
		// A study without randomization has nothing to undo, so the click is ignored.
		if (!project.UseRandomization) {
			return;
		}
		
		Subject subject = Entity;
		Enrollment enrollment = subject.Enrollment;

		ProjectSubjectManager.UnRandomizeSubject(UserId, subject.SubjectId.Value, project.ProjectId, enrollment);

		// In a study without screening the participant is left with nothing to show here, so the
		// page returns. Otherwise it stays and reloads the changed status.
		if (!project.AreSubjectsScreened) {
			ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
		}
		else {
			ClearDataCachesAndDataBind();
		}
	}

	/// <summary>
	/// Whenever we manipulate the data cache for this page we want to clear these cached items and force a 
	/// new copy from the database to be obtained since we've possibly changed the underlying values persisted
	/// in the database. The data binding of the page needs to be redone so the new values reflect our changes.
	/// </summary>
	private void ClearDataCachesAndDataBind() {
		// Both cached items depend on the participant's enrollment, so removing only one would
		// bind stale and fresh data together.
		DataCache.Remove(SubjectsDataLoaders.SubjectWithProjectData);
		DataCache.Remove(EncounterDataLoaders.EncounterList);
		base.ReDataBind();
	}

	#endregion
}
