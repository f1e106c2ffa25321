using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// The projects a user is assigned to (dbo.UserProject), as the user setup data set's table
    /// and as entities.
    /// </summary>
    public static class UserProjectDAO
    {
        public static void SelectListData(SqlConnection connection, UserSetupDataSet.UserProjectDataTable table, int userId)
        {
            DataTableCommands.Fill(connection, null, "dbo.UserProjectListSelect", new[] { SqlUtil.CreateIntParam("UserId", userId) }, table);
        }

        public static void UpdateData(SqlContext context, UserSetupDataSet dataSet)
        {
            DataTableCommands.Update(context.Connection, context.Transaction, dataSet.UserProject);
        }

        /// <summary>
        /// The assignments of every user to the project.
        /// </summary>
        public static IList<UserProject> GetForProject(int projectId)
        {
            using (var context = new SecurityDataContext { ObjectTrackingEnabled = false })
            {
                return context.UserProject.Where(up => up.ProjectId == projectId).ToList();
            }
        }
    }
}
