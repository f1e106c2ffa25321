/*
 * Page for importing data into the current project. It hands its data cache the global parameters
 * plus subject search parameters scoped to the logged-in customer, user, project roles and current
 * project. After an import it drops the cached list of all project subjects so the list is loaded
 * again.
 */
using System;
using System.Collections;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business.Security;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.App.Projects
{
    public partial class ImportData : EntityBasePage<ProjectValue>
    {
        protected BackButton BackButton;
        protected Projects_Controls_ImportData ImportDataControl;

        public ImportData()
        {
            // Leaves the page history in place instead of resetting it when this page opens.
            ResetPageHistory = false;
        }

        protected override IDictionary GetDataCacheParameters()
        {
            IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();

            LoginResult authenticationResult = SessionManager.AuthorizationContext.LoginResult;
			SubjectSearchParameters subjectSearchParameters = new SubjectSearchParameters(authenticationResult.CustomerId, authenticationResult.UserId, authenticationResult.ProjectRoles.Values);
			subjectSearchParameters.ProjectId = ContextManager.Current.CurrentProjectId;
			globalParameters.Add("subjectSearchParameters", subjectSearchParameters);
			return globalParameters;
		}

		protected override ProjectValue GetEntity()
		{
			return ContextManager.Current.CurrentProject;
		}

		protected void OnSubjectsImported_RefreshCache(object sender, EventArgs e)
		{
			// Removing the entry forces the next read of the project's subjects to reload and
			// include the imported ones.
			DataCache.Remove(SubjectsDataLoaders.GetAllSubjectsInProject);
		}
	}
}
