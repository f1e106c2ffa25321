/*
 * Shows and edits the subjects of the current project, which also serves as the page's entity. The
 * data cache parameters carry subject search parameters scoped to the current project id, and the
 * subject grid reads its rows from the cached GetAllSubjectsInProject list. Each remove handler
 * first calls ProjectSubjectManager, then edits that cached list in place and rebinds the grid.
 * The import handler instead drops the cache entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_ManageData : EntityBasePage<ProjectValue2> {

	public Projects_ManageData() {
		base.ResetPageHistory = false;
	}
	
	#region data loading

	protected override IDictionary GetDataCacheParameters() {
		var globalParameters = ContextManager.Current.GetGlobalParameters();

		// Limits the subject search to the project held by the context, so the cached subject list
		// belongs to that project.
		var parameters = new SubjectSearchParameters(SessionManager.AuthorizationContext.LoginResult) {
			ProjectId = ContextManager.Current.CurrentProjectId
		};
		globalParameters.Add("subjectSearchParameters", parameters);

		return globalParameters;
	}

	protected override ProjectValue2 GetEntity() {
		return ContextManager.Current.CurrentProject;
	}

	#endregion

	#region data events

	#region ImportData Event

	// caches need to be refreshed whenever ImportData imports some subjects
	protected void OnSubjectsImported_RefreshCache(object sender, EventArgs e) {
		// Imported subjects are not in the cached list, so the entry is removed rather than
		// edited.
		DataCache.Remove(SubjectsDataLoaders.GetAllSubjectsInProject);
	}

	#endregion

	#region Subject List events
	
	protected List<SubjectSearchResult> SubjectList_GetData() {
		var subjectSearchResults = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(SubjectsDataLoaders.GetAllSubjectsInProject);

		return subjectSearchResults;
	}

	protected void SubjectList_DeleteItem(int subjectId, object sender, EventArgs e) {
		ProjectSubjectManager.RemoveFromProject(UserId, GetEntity().ProjectId, subjectId);

		// remove row from everything
		var subjectSearchResults = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(SubjectsDataLoaders.GetAllSubjectsInProject);
		// Removes every cached entry with this subject id, so the grid drops the row without a new
		// search.
		subjectSearchResults.RemoveAll(s => s.SubjectId == subjectId);

		//Notify the list control of the data change and re-bind the grid
		SubjectList.ReDataBind();
	}
	
	#endregion
	
	#region Click Events

	protected void RemoveAllSubjects_Click(object sender, EventArgs e) {
		// Reading Value throws InvalidOperationException when the context has no current project
		// id.
		var currentProjectId = ContextManager.Current.CurrentProjectId.Value;
		ProjectSubjectManager.RemoveAllFromProject(UserId, currentProjectId, false);

		var subjectSearchResults = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(SubjectsDataLoaders.GetAllSubjectsInProject);
		subjectSearchResults.Clear();

		//Notify the list control of the data change and re-bind the grid
		SubjectList.ReDataBind();
	}

	protected void RemoveAndDeleteAllSubjects_Click(object sender, EventArgs e) {
		var currentProjectId = ContextManager.Current.CurrentProjectId.Value;
		// This true flag is the only difference from RemoveAllSubjects_Click, which passes false.
		ProjectSubjectManager.RemoveAllFromProject(UserId, currentProjectId, true);

		var subjectSearchResults = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(SubjectsDataLoaders.GetAllSubjectsInProject);
		subjectSearchResults.Clear();

		//Notify the list control of the data change and re-bind the grid
		SubjectList.ReDataBind();
	}
	#endregion

	#endregion
}
