/*
 * Builds a usage summary for one project by filling four counts: subjects, data sets, exclusive
 * workspaces and shared workspaces. All four queries share one SqlContext that is opened here and
 * disposed before the summary is returned.
 */
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Projects;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class UsageServices : IUsageServices
    {
        #region IUsageServices Members

        public ProjectUsageSummary GetProjectSummary(int projectId)
        {
            var summary = new ProjectUsageSummary();
            using (var c = new SqlContext())
            {
                summary.Subjects = SubjectDAO.GetCountInProject(projectId, c);
                summary.DataSets = DataSetDAO.GetDataSetCount(projectId, false, c);
                summary.ExclusiveWorkspaces = WorkspaceDAO.GetCountOfExclusive(projectId, c);
                summary.SharedWorkspaces = WorkspaceDAO.GetCountOfShared(projectId, c);
            }

            return summary;
        }

        #endregion
    }
}
