/*
 * Builds a ProjectUsageSummary holding a project's counts of subjects, data sets, exclusive
 * workspaces and shared workspaces, all read through one SqlContext.
 */
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Projects;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Implements the IUsageServices interface.
	/// </summary>
	public class UsageServices : IUsageServices
	{
		public ProjectUsageSummary GetProjectSummary(int projectId)
		{
			var result = new ProjectUsageSummary();

			// The context is created with false and is disposed before the summary is returned.
			using (var ssCon = new SqlContext(false))
			{
				result.Subjects = SubjectDAO.GetCountInProject(projectId, ssCon);
				result.DataSets = DataSetDAO.GetDataSetCount(projectId, false, ssCon);
				result.ExclusiveWorkspaces = WorkspaceDAO.GetCountOfExclusive(projectId, ssCon);
				result.SharedWorkspaces = WorkspaceDAO.GetCountOfShared(projectId, ssCon);
			}

			return result;
		}
	}
}
