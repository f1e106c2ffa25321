/*
 * Exposes one static call that returns custom report descriptors for a user and project by passing
 * both ids straight to ReportDefinitionDAO.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Transactions;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Data.Dao;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Daos;
using CymeVik.Business.Data;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.Staging;
using CymeVik.Business.DataSets;

namespace CymeVik.Business.Managers
{
    public static class ReportManager
    {

        /// <summary>
        /// No checks or filtering happen here; the list, whatever it holds for unknown ids, comes
        /// back unchanged from ReportDefinitionDAO.GetCustomReports.
        /// </summary>
        public static List<WorkspaceDescriptiveEntity> GetCustomReports(int userId, int projectId)
        {
            return ReportDefinitionDAO.GetCustomReports(userId, projectId);
        }
      
    }
}
