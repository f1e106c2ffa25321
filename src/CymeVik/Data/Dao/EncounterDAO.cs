/*
 * Reads and writes a subject's encounters through stored procedures. The data set methods fill or
 * write the EncounterDataSet.Encounter table through DataTableCommands. The lookups instead build
 * a command, add input parameters plus one output parameter, run it with ExecuteNonQuery and read
 * that output back. Several methods open their own SqlContext and dispose it before returning,
 * while UpdateData works on the caller's context and transaction. Deleting is handed to the
 * entity-level encounter DAO.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Data set access for a subject's encounters (the visits entered on an interval), through
    /// the Encounter stored procedures.
    /// </summary>
    public static class EncounterDAO
    {
        public static EncounterDataSet SelectData(int encounterId)
        {
            using (var context = new SqlContext())
            {
                // The fill runs inside the using block, so it finishes before the context and its
                // connection are disposed.
                return SelectData(context.Connection, encounterId);
            }
        }

        public static EncounterDataSet SelectData(SqlConnection connection, int encounterId)
        {
            var dataSet = new EncounterDataSet();
            // The null transaction runs the select outside any transaction, and the procedure's
            // single result set is mapped onto the Encounter table.
            DataTableCommands.Fill(connection, null, "dbo.EncounterSelect", new[] { SqlUtil.CreateIntParam("EncounterId", encounterId) }, dataSet.Encounter);
            return dataSet;
        }

        /// <summary>
        /// The subject's encounters in the project; encounters on inactive intervals only when
        /// asked for.
        /// </summary>
        public static IEnumerable<EncounterDataSet.EncounterRow> SelectListData(int projectId, int subjectId, bool includeInactiveIntervals)
        {
            var dataSet = new EncounterDataSet();
            using (var context = new SqlContext())
            {
                // The inactive-interval flag goes in as a bit parameter beside the project and
                // subject ids, so the filtering happens in the procedure rather than here.
                DataTableCommands.Fill(context.Connection, null, "dbo.EncounterListSelect", new[]
                {
                    SqlUtil.CreateIntParam("ProjectId", projectId),
                    SqlUtil.CreateIntParam("SubjectId", subjectId),
                    SqlUtil.CreateBitParam("IncludeInactiveIntervals", includeInactiveIntervals, false)
                }, dataSet.Encounter);
            }
            // The table is returned after the context is disposed; it is already filled, so its
            // rows stay readable without an open connection.
            return dataSet.Encounter;
        }

        /// <summary>
        /// Stamps the changed rows with the updating user, then writes them on the context.
        /// </summary>
        public static void UpdateData(int lastUpdateUserId, SqlContext context, EncounterDataSet dataSet)
        {
            // Only added and modified rows are stamped, because setting a column on a row in the
            // Deleted state throws.
            foreach (EncounterDataSet.EncounterRow row in dataSet.Encounter.Where(r => r.RowState == System.Data.DataRowState.Added || r.RowState == System.Data.DataRowState.Modified))
            {
                row.LastUpdateUserId = lastUpdateUserId;
            }
            // This runs on the caller's transaction, so committing or rolling back is left to the
            // caller; if nothing changed, Update returns without touching the database.
            DataTableCommands.Update(context.Connection, context.Transaction, dataSet.Encounter);
        }

        public static bool DoesSubjectHaveEncounterForInterval(int projectId, int subjectId, int intervalId)
        {
            // For example, project 5, subject 12 and interval 3 go in as three int parameters, and
            // ExistsQuery adds the Exists output bit that carries the answer.
            return ExistsQuery("dbo.EncounterForIntervalExistsSelect",
                SqlUtil.CreateIntParam("ProjectId", projectId), SqlUtil.CreateIntParam("SubjectId", subjectId), SqlUtil.CreateIntParam("IntervalId", intervalId));
        }

        public static bool DoesSubjectHaveFirstScreeningEncounter(int projectId, int subjectId)
        {
            return ExistsQuery("dbo.EncounterFirstScreeningExistsSelect",
                SqlUtil.CreateIntParam("ProjectId", projectId), SqlUtil.CreateIntParam("SubjectId", subjectId));
        }

        public static bool DoesSubjectHaveSecondaryEncounter(int projectId, int subjectId)
        {
            return ExistsQuery("dbo.EncounterSecondaryExistsSelect",
                SqlUtil.CreateIntParam("ProjectId", projectId), SqlUtil.CreateIntParam("SubjectId", subjectId));
        }

        /// <summary>
        /// The subject's encounter on the interval with the date, or with the sequence number
        /// when no date is given; null when none matches.
        /// </summary>
        public static int? FindMatchingEncounterId(int intervalId, int subjectId, DateTime? encounterDate, int? encounterSequence)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterMatchingIdSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                // A null date is sent as a null parameter, which is the case where the sequence
                // number is used to find the match.
                command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EncounterDate", encounterDate));
                command.Parameters.Add(SqlUtil.CreateNullableIntParam("SequenceNumber", encounterSequence));
                // This parameter is read back as the result after the call; it is null when no
                // encounter matched.
                command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetNullableIntFromOutputParameter(command, "EncounterId");
            }
        }

        /// <summary>
        /// The enrollment status the subject's screening encounters lead to in the project.
        /// </summary>
        public static EnrollmentStatus GetEffectiveScreeningEnrollmentStatus(int projectId, int subjectId, SqlContext context = null)
        {
            using (var sqlContext = new SqlContext(context))
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterEffectiveScreeningEnrollmentStatusSelect", sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", true));
                command.ExecuteNonQuery();
                // The output int is cast straight to the enum, so an id with no EnrollmentStatus
                // member still gives an unnamed enum value.
                return (EnrollmentStatus)SqlUtil.GetIntFromOutputParameter(command, "EnrollmentStatusId");
            }
        }

        /// <summary>
        /// Deletes through the encounter entity DAO on its own context.
        /// </summary>
        public static ScreeningStatusRecalculationInformation DeleteEncounter(int userId, int encounterId, string changeReason, bool rollback)
        {
            // The reason and the rollback flag are forwarded as given, and null is passed as the
            // last argument.
            return Business.Data.Dao.Encounters.EncounterDAO.Delete(userId, encounterId, changeReason, rollback, null);
        }

        private static bool ExistsQuery(string storedProcedureName, params SqlParameter[] parameters)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, context);
                command.Parameters.AddRange(parameters);
                // The answer comes back in this output bit rather than in a result set, which is
                // why ExecuteNonQuery is enough here.
                command.Parameters.Add(SqlUtil.CreateBitParam("Exists", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetBoolFromOutputParameter(command, "Exists");
            }
        }
    }
}
