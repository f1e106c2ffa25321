/*
 * Wraps the stored procedures that copy, insert, end-date, delete and read custom entity
 * revisions. Each method builds a stored-procedure command, binds typed parameters and runs it
 * inside a new SqlContext made from the caller's context. Write methods hand results back only
 * through output parameters, which are read after execution. The two read methods turn result rows
 * into CustomEntityRevision objects through one shared mapper. AddCustomEntityRevision needs an
 * encounter id or an effective date, and returns the effective date read back from the procedure,
 * so a date is available even when only an encounter id was given.
 */
using CymeVik.Business.Encounters;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    public static class CustomEntityRevisionDAO
    {
        #region Update Methods

        /// <summary>
        /// Returns the id of the new revision created from sourceCustomEntityRevisionId; the
        /// encounter id and effective date for the copy may both be null, since nothing here
        /// requires either.
        /// </summary>
        internal static int CustomEntityRevisionCopy(int customEntityId, int sourceCustomEntityRevisionId,
            int? createdOnEncounterIdForCopy, DateTime? effectiveDateForCopy, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityCopyRevision", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityRevisionIdToCopyFrom", sourceCustomEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CreatedOnEncounterIdForCopy", createdOnEncounterIdForCopy));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EffectiveDateForCopy", effectiveDateForCopy));
            // Seeded with 0 and flagged so the procedure can write the new revision id into it,
            // which is read only after ExecuteNonQuery has run.
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityRevisionIdOfCopy", 0, true));

            using (SqlContext innerContext = new SqlContext(context))
            {
                // The inner context must initialize the command before it executes, the same step
                // every method here takes.
                innerContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                return SqlUtil.GetIntFromOutputParameter(command, "CustomEntityRevisionIdOfCopy");
            }
        }

        /// <summary>
        /// Runs only for its side effect and returns nothing, so failure shows up only as an
        /// exception.
        /// </summary>
        internal static void CustomEntityRevisionCopyToEncounter(int lastUpdateUserId, int customEntityId,
            int customEntityRevisionId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionCopyToEncounter", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityRevisionId", customEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes only the entity id, so which revisions get end dates, and which dates, is decided
        /// entirely by the procedure.
        /// </summary>
        internal static void CustomEntityRevisionSetEndDates(int customEntityId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionSetEndDates", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the IsLastRevision output flag set by the procedure; it is seeded false before
        /// execution.
        /// </summary>
        public static bool Delete(int lastUpdateUserId, int customEntityRevisionId, string changeReason,
            SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionDelete", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityRevisionId", customEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsLastRevision", false, true));

            using (SqlContext innerContext = new SqlContext(context, true))
            {
                innerContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                return SqlUtil.GetBoolFromOutputParameter(command, "IsLastRevision");
            }
        }

        #endregion Update Methods

        #region Retrieval Methods

        /// <summary>
        /// Returns an empty list rather than null when the entity has no revisions, with rows kept
        /// in the order the procedure returns them.
        /// </summary>
        public static IList<CustomEntityRevision> GetRevisionsForCustomEntity(int customEntityId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionListSelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));

            var results = new List<CustomEntityRevision>();

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var customEntityRevision = ReadCustomEntityRevisionRecord(reader);
                        results.Add(customEntityRevision);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Gets a revision for the specified customEntityRevisionId
        /// If one does not exist, returns null.
        /// </summary>
        /// <param name="customEntityRevisionId"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static CustomEntityRevision GetCustomEntityRevision(int customEntityRevisionId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionSelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityRevisionId", customEntityRevisionId));

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is mapped and any further rows are ignored; returning
                    // from inside the using blocks still disposes the reader and the inner
                    // context.
                    if (reader.Read())
                    {
                        return ReadCustomEntityRevisionRecord(reader);
                    }
                }
            }

            // Reached when the procedure returns no row.
            return null;
        }

        #endregion Retrieval Methods

        #region Helper Methods

        /// <summary>
        /// Returns a tuple of the new revision id and its effective date, both read from output
        /// parameters after the insert.
        /// </summary>
        public static (int customEntityRevisionId, DateTime effectiveDate) AddCustomEntityRevision(int customEntityId,
            int? createdOnEncounterId, DateTime? effectiveDate, SqlContext context)
        {
            // Example: (5, null, null) throws before any command is built, while (5, 42, null)
            // goes ahead and the returned date is whatever the procedure writes to EffectiveDate.
            if (!createdOnEncounterId.HasValue && !effectiveDate.HasValue)
            {
                throw new Exception("Must provide a value for either createdOnEncounterId or effectiveDate");
            }

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityRevisionInsert", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CreatedOnEncounterId", createdOnEncounterId));
            // EffectiveDate is both input and output: the caller's value, possibly null, goes in,
            // and the procedure's value is read back after execution.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EffectiveDate", effectiveDate, true));
            // The new revision id starts as null and is filled in by the procedure.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", null, true));

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                int customEntityRevisionId = SqlUtil.GetIntFromOutputParameter(command, "CustomEntityRevisionId");
                DateTime returnedEffectiveDate = SqlUtil.GetDateTimeFromOutputParameter(command, "EffectiveDate");
                return (customEntityRevisionId, returnedEffectiveDate);
            }
        }

        /// <summary>
        /// A record should be expected in the SqlDataReader passed in.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static CustomEntityRevision ReadCustomEntityRevisionRecord(SqlDataReader reader)
        {
            // The reader must already be positioned on a row. DataCompletionStatusId is cast
            // straight to the enum, so an id with no matching member still produces a value.
            // CreatedOnEncounterId and EndDate may be null, while EffectiveDate and LastUpdateDate
            // are read as non-null.
            return new CustomEntityRevision()
            {
                CustomEntityRevisionId = SqlUtil.ReadIntValue(reader, "CustomEntityRevisionId"),
                CustomEntityId = SqlUtil.ReadIntValue(reader, "CustomEntityId"),
                DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId"),
                CreatedOnEncounterId = SqlUtil.ReadNullableIntValue(reader, "CreatedOnEncounterId"),
                EffectiveDate = SqlUtil.ReadDateTimeValue(reader, "EffectiveDate"),
                EndDate = SqlUtil.ReadNullableDateTimeValue(reader, "EndDate"),
                Locked = SqlUtil.ReadBit(reader, "Locked"),
                LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
            };
        }

        #endregion Helper Methods
    }
}
