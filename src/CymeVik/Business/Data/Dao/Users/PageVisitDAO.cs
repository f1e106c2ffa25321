/*
 * Reads and writes per-user page visit rows through stored procedures. Each operation builds a
 * command with SqlUtil, opens a SqlContext, binds the command with InitializeCommand and then
 * executes it. Save picks Insert or Update and passes them its own open context. The public
 * methods handle failures differently: Clean logs them, Save passes them to the context's
 * HandleException, and GetList has no catch of its own. Insert copies the VisitDate returned by
 * the procedure back into the object, and Update requires that date.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Common.Core;
using CymeVik.Data.Core;
using CymeVik.Business.Users;
using System.Data.SqlTypes;

namespace CymeVik.Business.Data.Dao.Users
{
    /// <summary>
    /// Records page visits per user and removes old ones.
    /// </summary>
    public static class PageVisitDAO
    {
        /// <summary>
        /// Failures are logged and swallowed, so a cleanup run never throws to its caller.
        /// </summary>
        public static void Clean(int daysToKeep)
        {
            // The cutoff is worked out by the stored procedure from DaysToKeep; the value is
            // passed without any range check here.
            var command = SqlUtil.CreateSqlCommand("dbo.PageVisitDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("DaysToKeep", daysToKeep));

            using (var sqlContext = new SqlContext())
            {
                // Every method here binds the command with InitializeCommand before it executes
                // the command.
                sqlContext.InitializeCommand(command);
                try
                {
                    // The try covers only ExecuteNonQuery; building the command and calling
                    // InitializeCommand happen outside it.
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Loggers.Error.Error("Exception while cleaning Page Visits", e);
                }
            }
        }

        public static IList<PageVisit> GetList(int userId, DateTime begin, DateTime? end)
        {
            // Clamps dates below SqlDateTime.MinValue, such as DateTime.MinValue, which SQL Server
            // datetime cannot hold.
            if (begin < SqlDateTime.MinValue.Value)
                begin = SqlDateTime.MinValue.Value;
            // A null end passes through unchanged.
            if (end != null && end < SqlDateTime.MinValue.Value)
                end = SqlDateTime.MinValue.Value;

            // Begin is never null after clamping, while End goes through the nullable parameter
            // helper so a null end can be sent.
            var command = SqlUtil.CreateSqlCommand("dbo.PageVisitListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("Begin", begin));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("End", end));

            // If no rows come back, the caller gets an empty list rather than null.
            var result = new List<PageVisit>();
            using (var sqlContext = new SqlContext())
            {
                sqlContext.InitializeCommand(command);
                using (var reader = new SqlReader<PageVisit>(command))
                {
                    while (reader.Read())
                    {
                        var pageVisit = new PageVisit();
                        // SetProperties fills a new PageVisit from the current row, so each row
                        // becomes its own object.
                        reader.SetProperties(pageVisit);
                        result.Add(pageVisit);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// IsInsert decides between insert and update; exceptions go to the context's handler.
        /// </summary>
        public static void Save(PageVisit pageVisit)
        {
            using (var context = new SqlContext())
            {
                try
                {
                    // For example, a new visit with IsInsert true goes to Insert and gets its
                    // VisitDate filled; a later save of that object with IsInsert false then has a
                    // date to update by.
                    if (pageVisit.IsInsert)
                    {
                        Insert(pageVisit, context);
                    }
                    else
                    {
                        Update(pageVisit, context);
                    }
                }
                catch (Exception e)
                {
                    // Failures from Insert or Update, including a null VisitDate in Update, arrive
                    // here.
                    context.HandleException(e);
                }
            }
        }

        #region Private methods

        /// <summary>
        /// The context comes from Save, which owns it and disposes it; Insert only binds its
        /// command to that context.
        /// </summary>
        private static void Insert(PageVisit pageVisit, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.PageVisitInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", pageVisit.UserId));
            // VisitDate is sent as nullable and flagged true, and is read back after execution
            // into the object.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("VisitDate", pageVisit.VisitDate, true));
            // Page is cast to int and sent as PageId.
            command.Parameters.Add(SqlUtil.CreateIntParam("PageId", (int)pageVisit.Page));
            command.Parameters.Add(SqlUtil.CreateBitParam("Visible", pageVisit.Visible));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", pageVisit.CustomerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", pageVisit.ProjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id1", pageVisit.Id1));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id2", pageVisit.Id2));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id3", pageVisit.Id3));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id4", pageVisit.Id4));

            context.InitializeCommand(command);
            command.ExecuteNonQuery();
            // The object's VisitDate is replaced with the value read from the output parameter, so
            // it holds the date the procedure returned.
            pageVisit.VisitDate = SqlUtil.GetDateTimeFromOutputParameter(command, "VisitDate");
        }

        /// <summary>
        /// Only UserId, VisitDate and Visible are sent, so this call does not pass Page,
        /// CustomerId, ProjectId or Id1 to Id4.
        /// </summary>
        private static void Update(PageVisit pageVisit, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.PageVisitUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", pageVisit.UserId));
            // Update requires VisitDate; .Value throws if it is null, so only a visit that already
            // has a date can be updated.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("VisitDate", pageVisit.VisitDate.Value));
            command.Parameters.Add(SqlUtil.CreateBitParam("Visible", pageVisit.Visible));

            context.InitializeCommand(command);
            command.ExecuteNonQuery();
        }

        #endregion
    }
}
