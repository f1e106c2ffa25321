/*
 * Reads site data: a single site code through the caller's SqlContext, and a customer's site list,
 * optionally narrowed to one project, through the shared factory connection.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao {
    public static class SiteDAO {
        public static string GetSiteCodeById(SqlContext context, int siteId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SiteCodeByIdSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));
            context.InitializeCommand(command);
            // ExecuteScalar returns null when the procedure yields no rows, and the string cast
            // then gives null.
            string siteCode = (string)command.ExecuteScalar();
            return siteCode;
        }


        /// <summary>
        /// projectId may be null. Fill opens the factory connection if it is closed and closes it
        /// again once the table is filled.
        /// </summary>
        public static SiteDataSet.SiteTableDataTable SelectListData(int customerId, int? projectId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SiteListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
            SiteDataSet.SiteTableDataTable dataTable = new SiteDataSet.SiteTableDataTable();
            adapter.Fill(dataTable);
            return dataTable;
        }
    }
}
