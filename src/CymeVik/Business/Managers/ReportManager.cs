/*
 * A static pass-through that returns the custom report entries ReportDefinitionDAO finds for a
 * given user and project.
 */
using System.Collections.Generic;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.Dao.Workspaces;

namespace CymeVik.Business.Managers
{
    /// <summary>
    /// Manages base-level Report tasks.
    /// </summary>
    public static class ReportManager
    {
        public static List<WorkspaceDescriptiveEntity> GetCustomReports(int userId, int projectId)
        {
            return ReportDefinitionDAO.GetCustomReports(userId,projectId);
        }
    }
}
