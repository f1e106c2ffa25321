using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Paging;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core;
using CymeVik.Business.Sites;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.DataLoaders;

public partial class Projects_Default : BasePage {

	public List<ProjectDataSet.ProjectRow> GetData_Projects() {
		var projects = DataCache.GetCachedObject<int, bool, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.ProjectList);
		return projects.ToList();
	}

	protected override IDictionary GetDataCacheParameters() {
		var globalParameters = ContextManager.Current.GetGlobalParameters();

		// Any customer license counts as unlimited participants. A missing license means the
		// limited count applies.
		bool isUnlimitedSubjectsCount = (SessionManager.AuthorizationContext.LoginResult.CustomerLicense != null);
		globalParameters.Add("isUnlimitedSubjects", isUnlimitedSubjectsCount);
		
		return globalParameters;
	}

	#region active record events

	protected void Project_DeleteItem(int entityId, object sender, EventArgs e) {
		// The row is removed from the cached table in place rather than reloading the whole list.
		// The key column name must match the table's "ProjectId".
		ProjectManager.Delete(entityId);

		// the project data cache containing all the projects for this customer needs to be updated on delete
		var projectValues = DataCache.GetCachedObject<int, bool, ProjectDataSet.ProjectDataTable>(ProjectDataLoaders.ProjectList);
		DataSetUtils.DeleteRowAndAcceptChanges(projectValues, "ProjectId", entityId);

		//Notify the list control of the data change and re-bind the grid
		ProjectList.ReDataBind();

		//Call the auth context to reset projects from the database since the customer's projects have changed
		SessionManager.AuthorizationContext.ResetProjectsFromDatabase();
	}

	#endregion

	protected bool CanCreateNewProjects {
		get {
			var projects = GetData_Projects();
			List<SiteType> sites = SiteManager.SelectListData(this.CustomerId);

			// New studies can be created only if at least one study or site already exists. With
			// neither, the button is hidden.
			return (projects.Count != 0 || sites.Count != 0);
		}
	}
}
