/*
 * Reads and saves interval setup and subjects' interval encounters through stored procedures. Some
 * methods open a SqlContext of their own; those taking a connection or transaction use what they
 * are given. Typed tables are filled and saved through DataTableCommands, and reader rows become
 * IntervalValue and IntervalEncounter objects by copying same-named columns onto their properties.
 * Changes to an interval's expressions are stamped with DateTime.Now, and the matching
 * IntervalExpressionChangeTracker entries are cleared once the stamping command has run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Expressions;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.ChangeTrackers;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Data set access for intervals (visit schedules) and the subject's encounters on them,
    /// through the Interval stored procedures. The methods that take a connection leave opening
    /// and closing to the caller.
    /// </summary>
    public static class IntervalDAO
    {
        public static IntervalDataSet.IntervalDataTable SelectProjectData(int projectId, bool includeNonFixedIntervals)
        {
            using (var context = new SqlContext())
            {
                // The table is returned from inside the using block; it holds its rows in memory,
                // so it stays usable after the context is disposed.
                return SelectProjectData(context.Connection, projectId, includeNonFixedIntervals);
            }
        }

        public static IntervalDataSet.IntervalDataTable SelectProjectData(SqlConnection connection, int projectId, bool includeNonFixedIntervals)
        {
            // The table belongs to a new IntervalDataSet, so Fill loads through the data set; only
            // the first result set is mapped, onto Interval.
            var table = new IntervalDataSet().Interval;
            DataTableCommands.Fill(connection, null, "dbo.IntervalListSelect", new[]
            {
                SqlUtil.CreateIntParam("ProjectId", projectId),
                SqlUtil.CreateBitParam("IncludeNonFixedIntervals", includeNonFixedIntervals, false)
            }, table);
            return table;
        }

        /// <summary>
        /// The project's active intervals without their expressions.
        /// </summary>
        public static IntervalDataSet.IntervalDataTable SelectLimitedProjectData(int projectId)
        {
            var table = new IntervalDataSet().Interval;
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.IntervalLimitedListSelect", new[] { SqlUtil.CreateIntParam("ProjectId", projectId) }, table);
            }
            return table;
        }

        /// <summary>
        /// The interval row followed by its expression aliases and screening expression aliases.
        /// </summary>
        public static IntervalDataSet SelectData(SqlConnection connection, int intervalId)
        {
            var dataSet = new IntervalDataSet();
            // The tables must follow the procedure's result set order. Fill maps the first result
            // set to Interval, the second (Table1) to IntervalExpressionAlias and the third
            // (Table2) to ScreeningExpressionAlias, so swapping two arguments would load rows into
            // the wrong table.
            DataTableCommands.Fill(connection, null, "dbo.IntervalSelect", new[] { SqlUtil.CreateIntParam("IntervalId", intervalId) },
                dataSet.Interval, dataSet.IntervalExpressionAlias, dataSet.ScreeningExpressionAlias);
            return dataSet;
        }

        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, IntervalDataSet dataSet)
        {
            // Each table is saved in its own Update call on the caller's transaction, and a table
            // with no pending changes is skipped. Interval goes first, so a new interval row gets
            // its primary key columns and LastUpdateDate back from the insert procedure before the
            // alias tables are sent.
            DataTableCommands.Update(connection, transaction, dataSet.Interval);
            DataTableCommands.Update(connection, transaction, dataSet.IntervalExpressionAlias);
            DataTableCommands.Update(connection, transaction, dataSet.ScreeningExpressionAlias);
        }

        public static void Delete(int intervalId)
        {
            SqlContext.ExecuteTransaction(context =>
            {
                // The command uses the context handed in by ExecuteTransaction, so it runs inside
                // that call rather than on a new context.
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalDelete", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
                command.ExecuteNonQuery();
            });
        }

        public static bool DoesBaselineIntervalExist(int projectId)
        {
            using (var context = new SqlContext())
            {
                // The procedure answers through the BaselineExists parameter, which is read back
                // after ExecuteNonQuery; no result set is read.
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalBaselineExistsSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateBitParam("BaselineExists", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetBoolFromOutputParameter(command, "BaselineExists");
            }
        }

        /// <summary>
        /// The interval's setup together with the subject's baseline encounter date (null without
        /// a subject or a baseline encounter).
        /// </summary>
        public static IntervalValue GetIntervalDataAndBaselineDate(int projectId, int? subjectId, int intervalId, SqlContext context = null)
        {
            using (var sqlContext = new SqlContext(context))
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalAndBaselineDateSelect", sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is used, and an empty result gives null. Columns with no
                    // settable IntervalValue property are skipped. A null column sets null or the
                    // property type's default; for example, a null date on a DateTime? property
                    // stays null.
                    return reader.Read() ? DataTableCommands.SetProperties(reader, new IntervalValue()) : null;
                }
            }
        }

        public static DateTime GetIntervalExpressionChangeDate(int intervalId)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionChangeDateSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
                command.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpressionChangeDate", true));
                command.ExecuteNonQuery();
                // The date arrives in the ExpressionChangeDate parameter after the command runs,
                // not in a result set.
                return SqlUtil.GetDateTimeFromOutputParameter(command, "ExpressionChangeDate");
            }
        }

        /// <summary>
        /// Records the change with the application server's clock and drops the cached date.
        /// </summary>
        public static void UpdateChangeTrackerDate(SqlContext context, int intervalId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionChangeDateUpdate", context);
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now));
            command.ExecuteNonQuery();
            // The entry is cleared only after ExecuteNonQuery returns, so a failing command leaves
            // the cached date in place. The clear does not wait for the caller's transaction to
            // commit.
            IntervalExpressionChangeTracker.Instance.ClearValue(intervalId);
        }

        public static void UpdateChangeTrackerDateForAllIntervals(SqlContext context, int projectId)
        {
            // Unpacks the context so both overloads run the same command on the same connection
            // and transaction.
            UpdateChangeTrackerDateForAllIntervals(context.Connection, context.Transaction, projectId);
        }

        public static void UpdateChangeTrackerDateForAllIntervals(SqlConnection connection, SqlTransaction transaction, int projectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionChangeDateForProjectUpdate", connection, transaction);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now));
            // The procedure returns the ids of the intervals it touched, whose cached dates go.
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // ReadIntValue looks the column up by name, so the result set must contain
                    // IntervalId. Intervals that are not returned keep their cached dates.
                    IntervalExpressionChangeTracker.Instance.ClearValue(SqlUtil.ReadIntValue(reader, "IntervalId"));
                }
            }
        }

        /// <summary>
        /// True when the interval's or its screening expression's stored executable form is stale.
        /// </summary>
        public static bool IntervalOrScreeningExpressionNeedsToBeRecreated(int intervalId, SqlContext context = null)
        {
            // Both expressions are always fetched, and a null one counts as not stale. For
            // example, a stale interval expression with no screening expression gives true, and
            // two current ones give false.
            DataEntryScript intervalScript = Business.Data.Dao.Intervals.IntervalDAO.GetIntervalExpression(intervalId, context);
            DataEntryScript screeningScript = Business.Data.Dao.Intervals.IntervalDAO.GetScreeningExpression(intervalId, context);
            return (intervalScript != null && intervalScript.NeedToRecreate) || (screeningScript != null && screeningScript.NeedToRecreate);
        }

        /// <summary>
        /// The executable user-defined functions of the interval and screening expressions, the
        /// ones that are set.
        /// </summary>
        public static List<NameValue> IntervalAllUserDefinedFunctions(int intervalId)
        {
            var functions = new List<NameValue>();
            DataEntryScript intervalScript = Business.Data.Dao.Intervals.IntervalDAO.GetIntervalExpression(intervalId, null);
            // The null-conditional check skips both a missing expression and one with no
            // functions, so the list holds zero, one or two entries. For example, an interval
            // expression with functions and a screening expression without them gives one entry.
            if (!string.IsNullOrEmpty(intervalScript?.ExecutableUserDefinedFunctions))
            {
                functions.Add(new NameValue("IntervalUserDefinedFunctions", intervalScript.ExecutableUserDefinedFunctions));
            }
            DataEntryScript screeningScript = Business.Data.Dao.Intervals.IntervalDAO.GetScreeningExpression(intervalId, null);
            if (!string.IsNullOrEmpty(screeningScript?.ExecutableUserDefinedFunctions))
            {
                functions.Add(new NameValue("ScreeningUserDefinedFunctions", screeningScript.ExecutableUserDefinedFunctions));
            }
            return functions;
        }

        public static IList<UsingEntityWithParent> GetWhereUsed(int intervalId)
        {
            var result = new List<UsingEntityWithParent>();
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalWhereUsedSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row becomes one entry; the list is complete before the context is
                        // disposed and is empty when the procedure returns no rows.
                        result.Add(SqlUtil.ReadUsingEntity(reader));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Marks the data completion status of the subject's encounters on the interval unknown,
        /// for the given variable groups, so it is recalculated.
        /// </summary>
        public static void SetAllEncountersToCompletionStatusesUnknown(SqlConnection connection, SqlTransaction transaction, int intervalId, List<int> variableGroupIds)
        {
            // Runs on the caller's connection and transaction, so the reset commits or rolls back
            // together with the caller's other changes.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterCompletionStatusUnknownUpdate", connection, transaction);
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            // All group ids travel in one parameter, so one command covers every group in the
            // list.
            command.Parameters.Add(SqlUtil.CreateDataTableParam("VariableGroupIds", variableGroupIds));
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// One entry per interval of the project, joined with the subject's encounter on it when
        /// there is one. Non-fixed intervals without an encounter are included only on request.
        /// </summary>
        public static List<IntervalEncounter> SelectIntervalEncounters(int projectId, int subjectId, bool includeUnenteredNonFixed, SqlContext context)
        {
            using (var sqlContext = new SqlContext(context))
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalEncounterListSelect", sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                command.Parameters.Add(SqlUtil.CreateBitParam("IncludeUnenteredNonFixed", includeUnenteredNonFixed, false));
                // ReadIntervalEncounters reads every row before returning, so the context can be
                // disposed as soon as it comes back.
                return ReadIntervalEncounters(command);
            }
        }

        /// <summary>
        /// The intervals the subject enters data on, with their encounters; unscheduled intervals
        /// are left out when excludeUnscheduled is set.
        /// </summary>
        public static List<IntervalEncounter> SelectIntervalEncountersForSubjectDataEntry(SqlConnection connection, int projectId, int subjectId, bool excludeUnscheduled)
        {
            // The command gets only the connection and no transaction.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalEncounterForSubjectDataEntryListSelect", connection);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("ExcludeUnscheduled", excludeUnscheduled, false));
            return ReadIntervalEncounters(command);
        }

        /// <summary>
        /// Shared by both encounter lists: each row is built through the IntervalEncounter
        /// constructor from IntervalId and EncounterId, and then SetProperties copies the row's
        /// same-named columns onto it.
        /// </summary>
        private static List<IntervalEncounter> ReadIntervalEncounters(SqlCommand command)
        {
            var result = new List<IntervalEncounter>();
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // EncounterId is read as nullable, so a row for an interval with no encounter
                    // gives null.
                    var intervalEncounter = new IntervalEncounter(SqlUtil.ReadIntValue(reader, "IntervalId"), SqlUtil.ReadNullableIntValue(reader, "EncounterId"));
                    // SetProperties also meets the IntervalId and EncounterId columns and writes
                    // them again wherever those properties have setters; it returns the same
                    // instance.
                    result.Add(DataTableCommands.SetProperties(reader, intervalEncounter));
                }
            }
            return result;
        }
    }
}
