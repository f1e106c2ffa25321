/*
 * Runs the double-data-entry report procedures for a user and project, and every call also passes
 * the Reports role id. GetAllErrors returns the full result as a DataTable filled by a
 * SqlDataAdapter. The three count methods send their inputs, execute without reading rows and
 * return integer output parameters; each opens the shared factory connection and closes it in a
 * finally block. Every method except GetSubjectCount also takes a flag for including null
 * secondary encounters.
 */
namespace CymeVik.Data.Dao.Reports
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Business.Reports;
    using Common.Core.Enums;
    using Core;

    public static class DoubleDataEntryReportDAO
    {
        /// <summary>
        /// There is no explicit Open here: SqlDataAdapter.Fill opens a closed connection and closes
        /// it again when done.
        /// </summary>
        public static DataTable GetAllErrors(
            Int32 userId,
            Int32 projectId,
            Boolean includeNullSecondaryEncounters)
            {
    SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DoubleDataEntryAllErrorValues");
    cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
    cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
    cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.Reports.RoleId));
    cmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeNullSecondaryEncounters", includeNullSecondaryEncounters));
    // 900 seconds is 15 minutes; GetErrorCount uses the same timeout.
    cmd.CommandTimeout = 900;

    SqlDataAdapter adapter = new SqlDataAdapter();
    adapter.SelectCommand = cmd;
    adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
    DataTable table = new DataTable();
    // The table's columns come from the procedure's result set, so its shape follows the
    // procedure.
    adapter.Fill(table);
    return table;
}

        public static DoubleDataEntryErrorCount GetErrorCount(
            Int32 userId,
            Int32 projectId,
            Boolean includeNullSecondaryEncounters)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DoubleDataEntryAllErrorValuesCount");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.Reports.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeNullSecondaryEncounters", includeNullSecondaryEncounters));
            // Both counts are sent as 0 with the trailing true flag and are read back from the
            // command after it executes.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectErrorCount", 0, true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableErrorCount", 0, true));
            cmd.CommandTimeout = 900;
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                // The output values are only available after this call completes.
                cmd.ExecuteNonQuery();
                int subjectErrorCount = SqlUtil.GetIntFromOutputParameter(cmd, "SubjectErrorCount");
                int variableErrorCount = SqlUtil.GetIntFromOutputParameter(cmd, "VariableErrorCount");
                // The argument order is subject then variable: a procedure that sets 3 and 12
                // gives DoubleDataEntryErrorCount(3, 12).
                return new DoubleDataEntryErrorCount(subjectErrorCount, variableErrorCount);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// This method takes no null-secondary-encounter flag and does not change the timeout, so
        /// the 30-second default applies.
        /// </summary>
        public static DoubleDataEntrySubjectCount GetSubjectCount(
            Int32 userId,
            Int32 projectId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DoubleDataEntryAllSubjectsCount");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.Reports.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectsInProject", 0, true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectsForDoubleDataEntry", 0, true));
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                int subjectsInProjectCount = SqlUtil.GetIntFromOutputParameter(cmd, "SubjectsInProject");
                int subjectForDoubleEntry = SqlUtil.GetIntFromOutputParameter(cmd, "SubjectsForDoubleDataEntry");
                // The argument order is the project's subject count, then the count selected for
                // double data entry.
                return new DoubleDataEntrySubjectCount(subjectsInProjectCount, subjectForDoubleEntry);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the VariableCount output directly; like GetSubjectCount, it keeps the default
        /// timeout.
        /// </summary>
        public static int GetVariableCount(
            Int32 userId,
            Int32 projectId,
            Boolean includeNullSecondaryEncounters)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DoubleDataEntryAllVariablesCollectedCount");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.Reports.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeNullSecondaryEncounters", includeNullSecondaryEncounters));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableCount", 0, true));
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                return SqlUtil.GetIntFromOutputParameter(cmd, "VariableCount");
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
