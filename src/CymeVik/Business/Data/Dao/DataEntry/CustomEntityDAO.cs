/*
 * Reads and changes custom entity records through stored procedures. Each method builds a
 * SqlCommand for one procedure and adds typed parameters. It then wraps the caller's context in a
 * new SqlContext, attaches the command with InitializeCommand and executes it. The read methods
 * walk the reader row by row, map each row into an object or a tuple and return the filled list.
 * Close and Lock run a non-query and pass any exception to the context's HandleException. The
 * class has no fields, so calls share nothing except the context passed in.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// This is a data access object (DAO) for CustomEntity database operations.
    /// </summary>
    public static class CustomEntityDAO
    {
        /// <summary>
        /// Returns one DataEntryEncounter per row of dbo.CustomEntityListSelect for the given
        /// project and subject. The column mapping is done by EncounterDAO.ReadEncounter, so the
        /// procedure's columns must stay in step with that reader. The context argument defaults to
        /// null, so callers may omit it.
        /// </summary>
        public static IList<DataEntryEncounter> GetCustomEntityList(int projectId, int subjectId, SqlContext sqlContext = null)
        {
           SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntityListSelect");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));

            // Execute Code
            List<DataEntryEncounter> dataEntryEncounterList = new List<DataEntryEncounter>();
            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(cmd);

                // The list is returned from inside both using blocks, so the reader and the
                // SqlContext are disposed before the caller receives the result.
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var dataEntryEncounter = EncounterDAO.ReadEncounter(reader);
                        dataEntryEncounterList.Add(dataEntryEncounter);
                    }

                    return dataEntryEncounterList;
                }
            }
        }

        /// <summary>
        /// Runs dbo.CustomEntityClose for one custom entity, sending the closed flag, the updating
        /// user and an effective date. The date may be null; it goes through the nullable date
        /// parameter.
        /// </summary>
        public static void Close(int customEntityId, DateTime? effectiveDate, bool closed, int lastUpdateUserId, SqlContext context)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntityClose");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EffectiveDate", effectiveDate));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("Closed", closed));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

            // Execute Code
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

            // Any exception thrown by the execution is handed to HandleException on this method's
            // context. That call, not this method, decides whether the error reaches the caller.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
            }
        }

        /// <summary>
        /// Runs dbo.CustomEntityLock to set or clear the lock on a custom entity.
        /// customEntityRevisionId is optional and goes through the nullable int parameter, so the
        /// parameter is still sent when no revision is given.
        /// </summary>
        public static void Lock(int customEntityId, int? customEntityRevisionId, bool locked, int lastUpdateUserId, SqlContext context)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntityLock");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("Locked", locked));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

            // Execute Code
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                // As in Close, a failure is routed to the context's HandleException and is not
                // rethrown here.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the CustomEntity details that are open for reconciliation on the specified IntersectedEncounterId.
        /// </summary>
        public static IList<CustomEntityDetails> GetCustomEntityDetailsOpenForReconciliationOnEncounter(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
        {
            // Create Command
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntityDetailsOpenForReconciliationOnEncounter");

            // Parameter Definition

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", intersectedEncounterId));

            // Execute Code
            var results = new List<CustomEntityDetails>();
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // ProjectId and SubjectId are copied from the arguments rather than read
                        // from the row. Every other field comes from its named column.
                        var customEntityDetails = new CustomEntityDetails();

                        customEntityDetails.ProjectId = projectId;
                        customEntityDetails.SubjectId = subjectId;

                        customEntityDetails.CustomEntityId = SqlUtil.ReadIntValue(reader, "CustomEntityId");
                        customEntityDetails.CustomEntityDefinitionId = SqlUtil.ReadIntValue(reader, "CustomEntityDefinitionId");
                        // The status id is cast straight to the enum, so the stored value is
                        // whatever integer the column holds.
                        customEntityDetails.DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
                        customEntityDetails.Locked = SqlUtil.ReadBit(reader, "Locked");
                        customEntityDetails.OpenEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "OpenEffectiveDate");
                        customEntityDetails.CloseEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "CloseEffectiveDate");
                        customEntityDetails.AggregateLastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "AggregateLastUpdateDate");
                        customEntityDetails.HistoryTrackingType = (HistoryTrackingType)SqlUtil.ReadIntValue(reader, "HistoryTrackingTypeId");
                        customEntityDetails.CustomEntityRevisionId = SqlUtil.ReadNullableIntValue(reader, "CustomEntityRevisionId");
                        // The revision columns can be null when a row has no revision. The status
                        // id is converted only when present, so a null column gives a null
                        // RevisionDataCompletionStatus instead of a failed cast.
                        var revisionStatusId = SqlUtil.ReadNullableIntValue(reader, "RevisionDataCompletionStatusId");
                        customEntityDetails.RevisionDataCompletionStatus = revisionStatusId.HasValue ? (DataCompletionStatus?)revisionStatusId.Value : null;
                        customEntityDetails.RevisionCreatedOnEncounterId = SqlUtil.ReadNullableIntValue(reader, "RevisionCreatedOnEncounterId");
                        customEntityDetails.RevisionEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "RevisionEffectiveDate");
                        customEntityDetails.RevisionEndDate = SqlUtil.ReadNullableDateTimeValue(reader, "RevisionEndDate");
                        customEntityDetails.RevisionLocked = SqlUtil.ReadNullableBit(reader, "RevisionLocked");
                        results.Add(customEntityDetails);
                    }

                    return results;
                }
            }
        }

        /// <summary>
        /// Finds custom entities whose primary key variables match the given values for one
        /// project, interval and subject. Each match comes back as its id with its open and close
        /// effective dates. values must not be null, because the foreach would throw. An empty list
        /// sends an empty PrimaryKeyData parameter.
        /// </summary>
        public static IList<(int CustomEntityId, DateTime? OpenEffectiveDate, DateTime? CloseEffectiveDate)> GetCustomEntityDataBasedOnPrimaryKey(int projectId, int intervalId, int subjectId, IList<DataEntryVariableValue> values, SqlContext context)
        {
            // Each value is flattened to a tuple of variable id, variable type id and text so the
            // values can travel together as the PrimaryKeyData parameter. A null Value becomes a
            // null string through ?., and any other value is sent as its ToString text, so an
            // integer 42 is sent as "42".
            var primaryKeyData = new List<(int VariableId, int PrimaryKeyDataTypeId, string Value)>();
            foreach (var variableValue in values)
            {
                primaryKeyData.Add((
                    variableValue.VariableId,
                    variableValue.VariableType.Id,
                    variableValue.Value?.ToString()));
            }

            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntityDataByPrimaryKeyMatch");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreatePrimaryKeyDataTableParam("PrimaryKeyData", primaryKeyData));

            // Execute Code
            var customEntityIds = new List<(int CustomEntityId, DateTime? OpenEffectiveDate, DateTime? CloseEffectiveDate)>();
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The dates stay nullable, so an entity with no open or close date returns
                        // null in that slot of the tuple.
                        var customEntityId = SqlUtil.ReadIntValue(reader, "CustomEntityId");
                        var openEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "OpenEffectiveDate");
                        var closeEffectiveDate = SqlUtil.ReadNullableDateTimeValue(reader, "CloseEffectiveDate");
                        customEntityIds.Add((customEntityId, openEffectiveDate, closeEffectiveDate));
                    }

                    return customEntityIds;
                }
            }
        }
    }
}
