/*
 * Reads, inserts, updates and deletes encounter rows through stored procedures, and can ask the
 * database to refresh an encounter's data completion status. Save sends an entity to Insert when
 * IsInsert is set, otherwise to Update when IsModified is set, and does nothing when neither
 * holds. Insert and Update copy values the procedure returns in output parameters back onto the
 * passed entity, so afterwards the caller's object carries the stored id and dates. Delete, Insert
 * and Update each run inside a new SqlContext built from the caller's context and pass any
 * exception to that context's HandleException instead of throwing it from here.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Intervals;

namespace CymeVik.Business.Data.Dao.Encounters
{
    public static class EncounterDAO
    {
        #region Public Methods

        /// <summary>
        /// Public entry for deleting an encounter; forwards every argument unchanged to
        /// DeleteEncounter and returns its result, which is null unless the procedure asks for
        /// recalculation information.
        /// </summary>
        public static ScreeningStatusRecalculationInformation Delete(int userId, int encounterId, string changeReason, bool auditTransaction, SqlContext context)
        {
            return DeleteEncounter(userId, encounterId, changeReason, auditTransaction, context);
        }

        /// <summary>
        /// Wraps the read in a new context derived from the caller's; the reader has already been
        /// closed and the result fully filled before that context is disposed, so the returned
        /// object does not depend on it. Returns null when no row matches.
        /// </summary>
        public static DataEntryEncounter Get(int encounterId, SqlContext context)
        {            
            using (var newContext = new SqlContext(context))
            {
                var result = GetInternal(encounterId, newContext);
                return result;
            }
        }
        /// <summary>
        /// IsInsert is checked first, so an entity flagged both as insert and as modified is
        /// inserted and never updated; an entity with neither flag causes no database call.
        /// </summary>
        public static void Save(int updateUserId, DataEntryEncounter entity, string changeReason, SqlContext context)
        {
            if (entity.IsInsert)
            {
                Insert(updateUserId, entity, context);
            }
            else if (entity.IsModified)
            {
                Update(updateUserId, entity, changeReason, context);
            }
        }

        /// <summary>
        /// Unlike the other writes, this uses the caller's context directly with no new context and
        /// no try/catch, so any failure from ExecuteNonQuery reaches the caller unchanged.
        /// </summary>
        internal static void UpdateDataCompletionStatus(int encounterId, SqlContext context)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EncounterSetDataCompletionStatus");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            context.IntializeCommand(sqlCommand);

            sqlCommand.ExecuteNonQuery();
        }

        #endregion

        #region Private Methods

        ///CAUTION: This method should not be invoked directly from the application.
        private static ScreeningStatusRecalculationInformation DeleteEncounter(int userId, int encounterId, string changeReason, bool auditTransaction, SqlContext context)
        {
            // Sends the delete request and, when the procedure flags it, gathers what the caller
            // needs to recalculate screening status.
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EncounterDelete");

            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            // An empty change reason is sent as NULL rather than as an empty string; a reason of
            // one space stays as it is. Values are limited to a 3000-character varchar.
            sqlCommand.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason == "" ? null : changeReason));
            sqlCommand.Parameters.Add(SqlUtil.CreateBitParam("AuditTransaction", auditTransaction));
            // These four parameters are read back after execution, so their starting values of
            // null and false only fill the slot until the procedure sets them.
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", null, true));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("ScreeningEncounterId", null, true));
            sqlCommand.Parameters.Add(SqlUtil.CreateBitParam("HasFollowUpEncounter", false, true));
            sqlCommand.Parameters.Add(SqlUtil.CreateBitParam("ShouldReturnInfo", false, true));

            using (SqlContext newContext = new SqlContext(context))
            {
                newContext.IntializeCommand(sqlCommand);

                try
                {
                    sqlCommand.ExecuteNonQuery();

                    // ShouldReturnInfo decides whether anything is returned; when it is false,
                    // control falls through to the final return null.
                    bool shouldReturnInfo = SqlUtil.GetBoolFromOutputParameter(sqlCommand, "ShouldReturnInfo");
                    if (shouldReturnInfo)
                    {
                        // SubjectId is read as a plain int while ScreeningEncounterId stays
                        // nullable, so only the screening encounter is allowed to be missing in
                        // the result.
                        int subjectId = SqlUtil.GetIntFromOutputParameter(sqlCommand, "SubjectId");
                        int? screeningEncounterId = SqlUtil.GetNullableIntFromOutputParameter(sqlCommand, "ScreeningEncounterId");
                        bool hasFollowUpEncounter = SqlUtil.GetBoolFromOutputParameter(sqlCommand, "HasFollowUpEncounter");
                        ScreeningStatusRecalculationInformation result = new ScreeningStatusRecalculationInformation(subjectId, hasFollowUpEncounter, screeningEncounterId);
                        return result;
                    }
                }
                catch (Exception e)
                {
                    newContext.HandleException(e);
                }
            }
            // Reached when the procedure did not set ShouldReturnInfo, or when HandleException
            // returned without throwing.
            return null;
        }

        /// <summary>
        /// Runs on the context it is given without creating another one, so the caller decides the
        /// connection and its lifetime.
        /// </summary>
        private static DataEntryEncounter GetInternal(int encounterId, SqlContext context)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EncounterForDataEntrySelect");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            context.IntializeCommand(sqlCommand);

            using (SqlDataReader dataReader = sqlCommand.ExecuteReader())
            {
                // Only the first row is read; if the procedure returns more, the rest are ignored.
                if (dataReader.Read())
                {
                    DataEntryEncounter result = new DataEntryEncounter();
                    result.EncounterId = SqlUtil.ReadIntValue(dataReader, "EncounterId");
                    result.ProjectId = SqlUtil.ReadIntValue(dataReader, "ProjectId");
                    result.SubjectId = SqlUtil.ReadIntValue(dataReader, "SubjectId");
                    result.IntervalId = SqlUtil.ReadIntValue(dataReader, "IntervalId");
                    result.CreateDate = SqlUtil.ReadDateTimeValue(dataReader, "CreateDate");
                    // The stored integer ids are cast straight to enums with no range check, so an
                    // id with no matching member still becomes an enum value holding that number.
                    result.DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(dataReader, "DataCompletionStatusId");
                    result.EncounterDate = SqlUtil.ReadDateTimeValue(dataReader, "EncounterDate");
                    // EncounterDateDouble, SecondsFromBaseline and LastAllowableSubjectEditTime
                    // may be NULL in the row; the other columns are read as non-nullable values.
                    result.EncounterDateDouble = SqlUtil.ReadNullableDateTimeValue(dataReader, "EncounterDateDouble");
                    result.EnrollmentStatus = (EnrollmentStatus)SqlUtil.ReadIntValue(dataReader, "EnrollmentStatusId");
                    result.SecondsFromBaseline = SqlUtil.ReadNullableLongValue(dataReader, "SecondsFromBaseline");
                    result.LastAllowableSubjectEditTime = SqlUtil.ReadNullableDateTimeValue(dataReader, "LastAllowableSubjectEditTime");
                    result.LastUpdateDate = SqlUtil.ReadDateTimeValue(dataReader, "LastUpdateDate");

                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// Inserts a new encounter, then writes the database-assigned id, creation date and last
        /// update date back onto the entity.
        /// </summary>
        private static void Insert(int updateUserId, DataEntryEncounter entity, SqlContext context)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EncounterInsert");

            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId, true));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", entity.IntervalId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", (int)entity.EnrollmentStatus));
            sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("EncounterDate", entity.EncounterDate));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastAllowableSubjectEditTime", entity.LastAllowableSubjectEditTime));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updateUserId));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("CreateDate", entity.CreateDate, true));
            // SqlDateTime.MinValue only fills the output slot; the real last update date comes
            // back from the procedure.
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", System.Data.SqlTypes.SqlDateTime.MinValue.Value, true));

            using (SqlContext newContext = new SqlContext(context))
            {
                newContext.IntializeCommand(sqlCommand);

                try
                {
                    sqlCommand.ExecuteNonQuery();

                    // Update the record based on the out parameters
                    entity.EncounterId = SqlUtil.GetIntFromOutputParameter(sqlCommand, "EncounterId");
                    // These assignments run only after ExecuteNonQuery succeeds, so if it fails
                    // the entity keeps the values it had before the call.
                    entity.CreateDate = SqlUtil.GetDateTimeFromOutputParameter(sqlCommand, "CreateDate");
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(sqlCommand, "LastUpdateDate");
                }
                catch (Exception e)
                {
                    newContext.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Updates an existing encounter; EncounterDateDouble and the change reason are sent here
        /// but not by Insert.
        /// </summary>
        private static void Update(int updateUserId, DataEntryEncounter entity, string changeReason, SqlContext context)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.EncounterUpdate");

            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", entity.IntervalId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", (int)entity.EnrollmentStatus));
            sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("EncounterDate", entity.EncounterDate));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EncounterDateDouble", entity.EncounterDateDouble));
            // The change reason goes through as given, unlike DeleteEncounter, which turns an
            // empty string into NULL.
            sqlCommand.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastAllowableSubjectEditTime", entity.LastAllowableSubjectEditTime));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updateUserId));
            // The entity's current LastUpdateDate goes in and the procedure's value comes back out
            // through the same parameter, replacing it after a successful update.
            sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            using (SqlContext newContext = new SqlContext(context))
            {
                newContext.IntializeCommand(sqlCommand);

                try
                {
                    sqlCommand.ExecuteNonQuery();

                    // Update the record based on the out parameters
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(sqlCommand, "LastUpdateDate");
                }
                catch (Exception e)
                {
                    newContext.HandleException(e);
                }
            }
        }

        #endregion
    }
}
