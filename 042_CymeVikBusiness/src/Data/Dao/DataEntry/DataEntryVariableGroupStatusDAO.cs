using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry {
    public static class DataEntryVariableGroupStatusDAO {

    #region Internal methods for Data Entry Business Entities
    /// <summary>
    /// Gets status information for variable groups.
    /// </summary>
    /// <param name="projectId">The identifying projectId value for other variable records to be checked.</param>
    /// <param name="subjectId">The identifying subjectId value for the items returned.</param>
    /// <param name="encounterId">The identifying encounterId value for the items returned.</param>
    /// <param name="context">Data context, used for transactions.</param>
    /// <returns>
    /// List of Business Entities - DataEntryVariableGroupStatus.
    /// </returns>
    internal static List<DataEntryVariableGroupStatus> GetVariableGroupStatus(int projectId, int subjectId, int? encounterId, SqlContext context)
        {
            // EncounterId may be null, and a null encounter is sent to the procedure as a database
            // null.
            return GetVariableGroupStatusInternal(projectId, subjectId, encounterId, context);
        }

        /// <summary>
        /// From the list of variables, this gets a list of variables that have been designated as "Not Collected", mapping to the Hidden Variables table.
        /// </summary>
        /// <param name="projectId">The identifying projectId value for other variable records to be checked.</param>
        /// <param name="subjectId">The identifying subjectId value for the items returned.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of integers that are variableIds that are hidden.</returns>
        internal static HashSet<int> GetHiddenVariables(int projectId, int subjectId, SqlContext context) {
            // Encounter is passed as null so the lookup is by project and subject.
            return GetHiddenVariablesInternal(projectId, subjectId, null, context);
        }

        /// <summary>
        /// From the list of variables, this gets a list of variables that have been designated as "Not Collected", mapping to the Hidden Variables table.
        /// </summary>
        /// <param name="encounterId">The identifying encounterId value for the items returned.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of integers that are variableIds that are hidden.</returns>
        internal static HashSet<int> GetHiddenVariables(int encounterId, SqlContext context) {
            // Project and subject are passed as null so only the encounter filters the result.
            return GetHiddenVariablesInternal(null, null, encounterId, context);
        }

        /// <summary>
        /// Saves the specified entity to the database.
        /// </summary>
        /// <param name="lastUpdateUserId">The user identifier.</param>
        /// <param name="entities">The entity to save.</param>
        /// <param name="context">The context.</param>
        internal static void Save(int lastUpdateUserId, IEnumerable<DataEntryVariableGroupStatus> entities, SqlContext context) {
            // Entities that are neither inserted nor modified are skipped, so unchanged rows cost
            // no database call.
            foreach (var entity in entities) {
                if (entity.Delete) {
                    // Delete is checked first, so a record flagged both to delete and to insert
                    // still throws, and rows earlier in the list may already be saved when it
                    // does.
                    throw new Exception("Cannot delete Variable Group Status records in this process.");
                } else if (entity.Insert) {
                    Insert(entity, context);
                } else if (entity.Modified) { // save changes
                    Update(lastUpdateUserId, entity, context);
                }
            }
        }

        /// <summary>
        /// Saves all the "Not Collected" variable ids to the Hidden Variable table.
        /// </summary>
        /// <param name="variableGroupStatus">The variable group status (including the projectId, subjectId, encounterId, and variableGroupId).</param>
        /// <param name="notCollectedVariableIds">The variable ids for which data was not collected.</param>
        /// <param name="context">The context.</param>
        internal static void SaveNotCollectedVariableIds(DataEntryVariableGroupStatus variableGroupStatus, IEnumerable<int> notCollectedVariableIds, SqlContext context) {
            // delete everything first
            var cmdDelete = SqlUtil.CreateSqlCommand("dbo.VariableGroupHiddenVariableForDataEntryDelete");
            // EncounterId.Value throws when the status has no encounter; hidden variables are
            // stored per encounter, so a status without one cannot be saved here.
            cmdDelete.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", variableGroupStatus.EncounterId.Value));
            cmdDelete.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupStatus.VariableGroupId)); 
            
            var cmdInsert = SqlUtil.CreateSqlCommand("dbo.VariableGroupHiddenVariableForDataEntryInsert");
            cmdInsert.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", variableGroupStatus.EncounterId.Value));
            cmdInsert.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupStatus.VariableGroupId));
            // The VariableId parameter starts at 0 and is overwritten for each id before every
            // insert.
            SqlParameter prmVariableId = SqlUtil.CreateIntParam("VariableId", 0);
            cmdInsert.Parameters.Add(prmVariableId);

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmdDelete);
                // Both commands get the same context so the delete and the inserts run together.
                ctx.IntializeCommand(cmdInsert);

                try {
                    // The delete runs first so the stored set is replaced, not merged; an empty id
                    // list clears every hidden variable for the group and encounter.
                    cmdDelete.ExecuteNonQuery();
                    foreach (int id in notCollectedVariableIds) {
                        // One parameter object is reused for every insert; a duplicate id in the
                        // input is inserted twice, and what happens then is left to the procedure.
                        prmVariableId.Value = id;
                        cmdInsert.ExecuteNonQuery();
                    }                    
                } catch (Exception ex) {
                    // Errors go to the context's handler rather than straight up, so the handler
                    // decides whether they are rethrown.
                    ctx.HandleException(ex);
                }
            }
        }

        
        /// <summary>
        /// Gets the ids of the variables marked as "Not Collected" from the Hidden Variable table.
        /// </summary>
        /// <param name="projectId">The project Id (may be null).</param>
        /// <param name="subjectId">The subject Id (may be null).</param>
        /// <param name="encounterId">The encounter Id (may be null).</param>
        /// <param name="context">The context.</param>
        /// <returns>The hidden variable ids.</returns>
        private static HashSet<int> GetHiddenVariablesInternal(int? projectId, int? subjectId, int? encounterId, SqlContext context) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupHiddenVariableForDataEntrySelect");
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));

            // Retrieve the variables
            HashSet<int> variableIds = new HashSet<int>();

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        // A HashSet drops duplicate ids returned by the procedure.
                        variableIds.Add(SqlUtil.ReadIntValue(reader, "VariableId"));
                    }
                }
            }

            return variableIds;
        }


        /// <summary>
        /// Gets DataEntryVariableGroupStatus from the database.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="subjectId">The subject identifier.</param>
        /// <param name="encounterId">The encounter identifier.</param>
        /// <param name="context">The context.</param>
        private static List<DataEntryVariableGroupStatus> GetVariableGroupStatusInternal(int projectId, int subjectId, int? encounterId, SqlContext context) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusForDataEntrySelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));

            // Retrieve the variables
            List<DataEntryVariableGroupStatus> entities = new List<DataEntryVariableGroupStatus>();

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        DataEntryVariableGroupStatus entity = new DataEntryVariableGroupStatus();
                        // Project, subject and encounter come from the arguments, not from the
                        // row, so each entity carries the filters used for the query.
                        entity.ProjectId = projectId;
                        entity.SubjectId = subjectId;
                        entity.EncounterId = encounterId;
                        entity.VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
                        entity.Revision = SqlUtil.ReadIntValue(reader, "Revision");
                        // The status id is cast straight to the enum without range checking.
                        entity.DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
                        entity.IsSigned = SqlUtil.ReadBit(reader, "IsSigned");
                        entity.SignedBy = SqlUtil.ReadNullableIntValue(reader, "SignedBy");
                        entity.SignedDate = SqlUtil.ReadNullableDateTimeValue(reader, "SignedDate");
                        entity.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

                        // Reset is applied before the entity is added, presumably clearing change
                        // flags so a freshly loaded row is not saved back by Save.
                        entities.Add(entity.Reset());
                    }
                }
            }

            return entities;
        }

        /// <summary>
        /// Inserts the business entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        private static void Insert(DataEntryVariableGroupStatus entity, SqlContext context) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusForDataEntryInsert");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", entity.VariableGroupId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("Revision", entity.Revision));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", (int)entity.DataCompletionStatus));
            // LastUpdateDate is sent as null and marked as output, so the database supplies the
            // value and it is read back after the insert.
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true)); 

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmd);

                try {
                    cmd.ExecuteNonQuery();
                    // The entity takes the database time so a later Update sends the value the row
                    // now holds.
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
                } catch (Exception ex) {
                    ctx.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Updates the business entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        private static void Update(int lastUpdateUserId, DataEntryVariableGroupStatus entity, SqlContext context) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusForDataEntryUpdate");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", entity.EncounterId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", entity.VariableGroupId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("Revision", entity.Revision));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", (int)entity.DataCompletionStatus));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IsSigned", entity.IsSigned));
            // SignedBy and SignedDate are marked as output and written back below, so the database
            // may replace the values sent.
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SignedBy", entity.SignedBy, true));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("SignedDate", entity.SignedDate, true));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("LastUpdateUserId", lastUpdateUserId));
            // The current LastUpdateDate is sent and a new one comes back; a stale entity will
            // therefore send an older date than the row holds, and what the procedure does about
            // that is up to it.
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmd);

                try {
                    cmd.ExecuteNonQuery();

                    // The output values are read only after the command succeeds, so on failure
                    // the entity keeps its old values.
                    entity.SignedBy = SqlUtil.GetNullableIntFromOutputParameter(cmd, "SignedBy");
                    entity.SignedDate = SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "SignedDate");
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");

                } catch (Exception ex) {
                    ctx.HandleException(ex);
                }
            }
        }
        #endregion
    }
}
