/*
 * Data management page for the current project. GetEntity always returns the context's current
 * project. GetDataCacheParameters builds subject search parameters from the login and that project
 * for the subject loader. Deleting one subject or a bulk removal first changes the stored data,
 * then edits the cached subject list in place and rebinds SubjectList, so no reload from the
 * database is needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.App.Projects
{
    public partial class ManageData : EntityBasePage<ProjectValue>
    {
        public ManageData()
        {
            ResetPageHistory = false;
        }
        
        protected override IDictionary GetDataCacheParameters()
        {
            var globalParameters = ContextManager.Current.GetGlobalParameters();
            var login = SessionManager.AuthorizationContext.LoginResult;
            // Uses the login's customer, user and project roles, then narrows the search to the
            // current project.
            var parameters = new SubjectSearchParameters(login.CustomerId, login.UserId, login.ProjectRoles.Values);
            parameters.ProjectId = ContextManager.Current.CurrentProjectId;

            globalParameters.Add("subjectSearchParameters", parameters);
            return globalParameters;
        }
        
        protected override ProjectValue GetEntity()
        {
            return ContextManager.Current.CurrentProject;
        }
        
        protected List<SubjectSearchResult> SubjectList_GetData()
        {
            return DataCache.GetCachedObject<int, List<SubjectSearchResult>>(
                SubjectsDataLoaders.GetAllSubjectsInProject);
        }

        protected void SubjectList_DeleteItem(int subjectId, object sender, EventArgs e)
        {
            var changeReason = SubjectList.ChangeReason;
            // The change reason comes from the text the user typed into SubjectList.
            ProjectSubjectManager.RemoveFromProject(UserId, GetEntity().ProjectId, subjectId, changeReason, true);
            var subjects = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(
                SubjectsDataLoaders.GetAllSubjectsInProject);

            // Edits the cached list object itself, so later reads of this cache entry no longer
            // include the removed subject.
            subjects.RemoveAll(s => s.SubjectId == subjectId);
            SubjectList.ReDataBind();
        }

        protected void BulkDataTools_SubjectsRemoved(object sender, EventArgs e)
        {
            var subjects = DataCache.GetCachedObject<int, List<SubjectSearchResult>>(
                SubjectsDataLoaders.GetAllSubjectsInProject);

            // Empties the cached list rather than reloading it, so the list binds as empty.
            subjects.Clear(); // remove all subjects
            SubjectList.ReDataBind();
        }
    }
}
