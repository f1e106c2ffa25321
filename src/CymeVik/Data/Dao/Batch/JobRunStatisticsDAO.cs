/*
 * Reads and writes job-run records through stored procedures, keyed by the integer value of a
 * JobType. GetJobRunError and LogJobRun each take the shared connection from SqlConnectionFactory,
 * open it themselves and close it in a finally block. GetJobRunStatistics instead runs on whatever
 * the caller's SqlContext sets up and returns its values through output parameters. LogJobRun
 * hands SqlExceptions to SqlUtil.HandleSqlException, while the other two let any exception
 * propagate to the caller.
 */
namespace CymeVik.Data.Dao.Batch
{
    using System;
    using System.Data.SqlClient;
    using Business.Batch;
    using Core;

    public static class JobRunStatisticsDAO
    {
        /// <summary>
        /// Returns the error built from the first row the procedure yields, or null when it yields
        /// no rows.
        /// </summary>
        public static ProcessingError GetJobRunError(JobType jobType)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.JobRunErrorSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("JobTypeId", (int)jobType));
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                using (SqlDataReader sdr = cmd.ExecuteReader())
                {
                    // Only the first row is read; any further rows are ignored.
                    if (sdr.Read())
                    {
                        String message = SqlUtil.ReadStringValue(sdr, "Error");
                        String stackTrace = SqlUtil.ReadStringValue(sdr, "StackTrace");
                        // Returning here still disposes the reader and then closes the connection
                        // in the finally block.
                        return new ProcessingError(message, stackTrace);
                    }
                }
            }
            finally
            {
                conn.Close();
            }
            // Reached only when the reader produced no row.
            return null;
        }

        /// <summary>
        /// The context prepares the command, so this method never opens or closes a connection
        /// itself; context must not be null.
        /// </summary>
        public static JobLastRunTime GetJobRunStatistics(JobType jobType, SqlContext context)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.JobRunStatisticsSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("JobTypeId", (int)jobType));
            // The three values are sent as null with the trailing true flag and are read back from
            // the command after it executes.
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Duration", null, true));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastRunTime", null, true));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastSuccessfulRunTime", null, true));
            context.InitializeCommand(cmd);
            cmd.ExecuteNonQuery();
            Int32? duration = SqlUtil.GetNullableIntFromOutputParameter(cmd, "Duration");
            DateTime? lastRunTime = SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "LastRunTime");
            DateTime? lastSuccessfulRunTime = SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "LastSuccessfulRunTime");
            return new JobLastRunTime(jobType, duration, lastRunTime, lastSuccessfulRunTime);
        }

        public static void LogJobRun(JobType jobType, Int32? duration, ProcessingError error = null)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.JobRunStatisticsUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("JobTypeId", (int)jobType));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Duration", duration));
            // A null error sends null for both the message and the stack trace.
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ErrorMessage", (error != null) ? error.Error : null));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("StackTrace", (error != null) ? error.StackTrace : null));
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlex)
            {
                // SqlExceptions go to the shared handler; the finally block still closes the
                // connection afterwards.
                SqlUtil.HandleSqlException(sqlex);
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
