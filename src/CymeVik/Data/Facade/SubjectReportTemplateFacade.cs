using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    /// <summary>
    /// This class is meant to externalize all database servicing for classes in CymeVik.Data.Forms;
    /// </summary>
    public static class SubjectReportTemplateFacade
    {
        /// <summary>
        /// Fills one data set for a project's data entry: the template list first, then that
        /// project's interval variable groups added into the same data set.
        /// </summary>
        public static SubjectReportTemplateDataSet SelectListDataForDataEntry( int projectId )
        {
            SubjectReportTemplateDataSet ds;

            SqlConnection conn = SqlConnectionFactory.Instance.Connection;
            // It seems to be faster to open it early and close it late.
            conn.Open();
            try
            {
                ds = SubjectReportTemplateDAO.SelectListData( conn, projectId );

                // Must run after SelectListData, since it writes into the data set that call
                // creates.
                SubjectReportTemplateIntervalVariableGroupDAO.SelectDataForProject( conn, projectId, ds );
            }
            finally
            {
                // Runs even when either read throws, so the connection is closed on every path.
                conn.Close();
            } // end finally

            return ds;
        }

        /// <summary>
        /// Loads the template with its aliases, intervals and interval variable groups.
        /// </summary>
        public static CymeVik.Business.ProjectsNS.ReportTemplates.SubjectReportTemplate SelectData(int userId, int customerId, int subjectReportTemplateId)
        {
            var ds = new SubjectReportTemplateDataSet();
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.SubjectReportTemplateSelect", new[] { SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId) },
                    ds.SubjectReportTemplate, ds.SubjectReportTemplateAlias, ds.SubjectReportTemplateInterval, ds.SubjectReportTemplateIntervalVariableGroup);
            }
            return new CymeVik.Business.ProjectsNS.ReportTemplates.SubjectReportTemplate(userId, customerId, ds);
        }

        /// <summary>
        /// Writes the template row first, then its child rows, in one transaction.
        /// </summary>
        public static void UpdateData(CymeVik.Business.ProjectsNS.ReportTemplates.SubjectReportTemplate reportTemplate)
        {
            SubjectReportTemplateDataSet ds = reportTemplate.DataSet;
            SqlContext.ExecuteTransaction(context =>
            {
                DataTableCommands.Update(context.Connection, context.Transaction, ds.SubjectReportTemplate);
                DataTableCommands.Update(context.Connection, context.Transaction, ds.SubjectReportTemplateAlias);
                DataTableCommands.Update(context.Connection, context.Transaction, ds.SubjectReportTemplateInterval);
                DataTableCommands.Update(context.Connection, context.Transaction, ds.SubjectReportTemplateIntervalVariableGroup);
            });
        }
    }
}
