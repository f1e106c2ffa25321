/*
 * Page for a subject's data collection summary, loaded through the data cache with the subject id
 * from the query string. OnSave always reports success and saves nothing.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using System.Collections;
using CymeVik.Business.Variables;

public partial class VariableGroups_Sign : UpdateEntityBasePage<DataCollectionSummary>
{
	#region Subject

	public Subject Subject => DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);

	#endregion

	public override bool OnSave()
	{
		return true;
	}

	#region DataCache

	protected override IDictionary GetDataCacheParameters()
	{
		var subjectId = PageParameters.Get<int>("SubjectId");
		IDictionary cacheParameters = ContextManager.Current.GetGlobalParameters();
		// The summary and the subject loaders read these keys; user info is left out and
		// enrollments of every status are included.
		cacheParameters.Add("subjectId", subjectId);
		cacheParameters.Add("includeUserInfo", false);
		cacheParameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
		cacheParameters.Add("enrollmentStatus", EnrollmentStatus.All);

		return cacheParameters;
	}

	#endregion

	#region Entity

	protected override DataCollectionSummary GetEntity()
	{
		return DataCache.GetCachedObject<int, int, int, EnrollmentStatus, DataCollectionSummary>(SubjectsDataLoaders.DataCollectionSummary);
	}

	#endregion
}
