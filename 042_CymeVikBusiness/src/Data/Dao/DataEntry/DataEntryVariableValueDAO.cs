/*
 * Reads and writes data entry variable values through SQL Server stored procedures, with one
 * static method per operation. Reads turn each row into a DataEntryVariableValue, with an optional
 * document, and Reset it so it starts unmodified. Save routes each entity to Delete, Insert or
 * Update by its flags. Inserts and updates read the new LastUpdateDate back from an output
 * parameter and then Reset the entity. Every method except SearchForVariableValue builds its own
 * SqlContext from the context the caller passes, while SearchForVariableValue opens a fresh one.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.VariableGroups.Validation;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    public static class DataEntryVariableValueDAO
    {
        internal static List<DataEntryVariableValue> GetVariableValues(int encounterId, SqlContext context)
        {
            // An encounter id that IsIdForPersistedEntity rejects gets an empty list without a
            // database call.
            return EntityIdManager.IsIdForPersistedEntity(encounterId) ? GetVariableValuesInternal(null, null, encounterId, context) : new List<DataEntryVariableValue>();
        }

        /// <summary>
        /// Looks up values by project and subject, with the encounter parameter sent as null.
        /// </summary>
        internal static List<DataEntryVariableValue> GetVariableValues(int projectId, int subjectId, SqlContext context) 
        {
            return GetVariableValuesInternal(projectId, subjectId, null, context);
        }

        internal static void Save(int userId, int? projectId, int? subjectId, int? encounterId, IEnumerable<DataEntryVariableValue> entities, string changeReason, bool doubleDataEntry, SqlContext context)
        {
            // Both checks run before any entity is touched, so a rejected call writes nothing.
            if (!encounterId.HasValue && !subjectId.HasValue)
            {
                // not yet supported
                throw new Exception("Save not yet supported for universal project variables.");
            }
            if (doubleDataEntry)
            {
                // not yet supported
                throw new Exception("Save not yet supported for double data entry.");
            }
            // Flags are checked in the order Delete, Insert, Modified, so an entity marked both
            // Delete and Insert is deleted, and one with no flag set is skipped. Each remaining
            // entity costs one separate stored procedure call.
            foreach (DataEntryVariableValue entity in entities)
            {
                if (entity.Delete)
                {
                    // projectId, subjectId and encounterId are passed unchanged to every write, so
                    // all entities in one call are saved against the same ids.
                    Delete(userId, projectId, subjectId, encounterId, entity, changeReason, context);
                }
                else if (entity.Insert)
                {
                    Insert(userId, projectId, subjectId, encounterId, entity, context);
                }
                else if (entity.Modified)
                {
                    Update(userId, projectId, subjectId, encounterId, entity, changeReason, context);
                }
            }
        }

        /// <summary>
        /// Returns the VariableValue column of every row the autocomplete procedure returns, in the
        /// order returned, or an empty list when there are none.
        /// </summary>
        public static List<string> SearchForVariableValue(
            int userId, int customerId, int projectId, DateFormat dateFormat, int variableId, string startsWith)
        {
            const string spName = "dbo.VariableValueAutocompleteSelect";
            var command = SqlUtil.CreateSqlCommand(spName);
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // for now hardcode to these roles that are allowed to view unblinded values (it is a master list)
            // these match the roles defined as primaryRoles in QueryStringValidation.CanViewUnblindedSubjects
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId1", SystemRole.SubjectManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId2", SystemRole.SubjectManagementReader.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId3", SystemRole.SubjectManagementSecondary.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId4", SystemRole.SubjectAdministration.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId5", SystemRole.Randomize.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId6", SystemRole.ViewSubjectsTreatment.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            // The date format is sent as its integer enum value, and the prefix as a varchar
            // parameter of size 20.
            command.Parameters.Add(SqlUtil.CreateIntParam("DateFormat", (int)dateFormat));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("StartsWith", 20, startsWith));
            var values = new List<string>();
            // This method takes no caller context, so it opens a new SqlContext of its own.
            using (var context = new SqlContext())
            {
                context.IntializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var value = SqlUtil.ReadStringValue(reader, "VariableValue");
                        values.Add(value);
                    }
                }
            }
            return values;
        }

        #region private methods

        /// <summary>
        /// Callers here pass either project and subject, or only the encounter; the ids left out
        /// are sent as null.
        /// </summary>
        private static List<DataEntryVariableValue> GetVariableValuesInternal(int? projectId, int? subjectId, int? encounterId, SqlContext context)
        {
            const string spName = "dbo.VariableValueForDataEntrySelect";
            var command = SqlUtil.CreateSqlCommand(spName);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            var values = new List<DataEntryVariableValue>();
            // The context built from the caller's context is disposed at the end of this block,
            // along with the reader inside it.
            using (var callContext = new SqlContext(context))
            {
                callContext.IntializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                        var variableTypeId = SqlUtil.ReadIntValue(reader, "VariableTypeId");
                        // The stored type id is mapped back to a VariableType, which the entity
                        // needs at construction.
                        var variableType = VariableType.GetByInt(variableTypeId);
                        var entity = new DataEntryVariableValue(variableId, variableType);
                        entity.VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
                        entity.CategoryId = SqlUtil.ReadIntValue(reader, "CategoryId");
                        // VariableValue is kept as the stored string and is not converted to the
                        // variable's type.
                        entity.Value = SqlUtil.ReadStringValue(reader, "VariableValue");
                        entity.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");
                        var documentId = SqlUtil.ReadNullableIntValue(reader, "DocumentId");
                        // Only rows with a DocumentId get a document, built from the file name and
                        // then given the id; rows without one leave Document unset.
                        if (documentId.HasValue)
                        {
                            var fileName = SqlUtil.ReadStringValue(reader, "FileName", true);
                            entity.Document = new Documents.DataEntryDocument(fileName);
                            entity.Document.DocumentId = documentId.Value;
                            entity.Document.Reset(); // free up resource
                        }
                        // Reset returns the entity, so the entity itself is what goes into the
                        // list; without this call the setters above would leave it marked dirty.
                        values.Add(entity.Reset()); // reset to clear dirty bit
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Sends the entity's current LastUpdateDate as a plain input together with the change
        /// reason. Unlike Insert and Update, nothing is read back and the entity is not Reset.
        /// </summary>
        private static void Delete(int userId, int? projectId, int? subjectId, int? encounterId, DataEntryVariableValue entity, string changeReason, SqlContext context)
        {
            const string spName = "dbo.VariableValueForDataEntryDelete";
            var command = SqlUtil.CreateSqlCommand(spName);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", entity.VariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", entity.VariableType.Id));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", entity.CategoryId));
            // Change reasons are sent as varchar of size 3000, the same size Update uses.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate));
            using (var callContext = new SqlContext(context))
            {
                callContext.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Any failure goes to the call context's HandleException instead of
                    // propagating straight from here.
                    callContext.HandleException(e);
                }
            }
        }

        private static void Insert(int userId, int? projectId, int? subjectId, int? encounterId, DataEntryVariableValue entity, SqlContext context)
        {
            const string spName = "dbo.VariableValueForDataEntryInsert";
            var command = SqlUtil.CreateSqlCommand(spName);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", entity.VariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", entity.VariableType.Id));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", entity.CategoryId));
            // Memo values go into the varchar(max) Memo parameter and VariableValue is sent as
            // null. Every other type uses the 256-character VariableValue parameter and a null
            // Memo. Update repeats the same split.
            if (entity.VariableType == VariableType.Memo)
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, null));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", entity.Value));                
            } 
            else
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, entity.Value));                
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", null));                                
            }
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            // Sent as SqlDateTime.MinValue and marked for output; after execution the returned
            // value becomes entity.LastUpdateDate.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", System.Data.SqlTypes.SqlDateTime.MinValue.Value, true)); // force out parm
            using (var callContext = new SqlContext(context))
            {
                callContext.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                    // The new date is copied before Reset, and both lines sit after
                    // ExecuteNonQuery inside the try, so a failed call leaves the entity's date
                    // and dirty state unchanged.
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
                    entity.Reset(); // clear dirty bit
                }
                catch (Exception e)
                {
                    callContext.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Works like Insert but also sends the change reason. It sends the entity's current
        /// LastUpdateDate as an in-out parameter and replaces it with the returned value on
        /// success.
        /// </summary>
        private static void Update(int userId, int? projectId, int? subjectId, int? encounterId, DataEntryVariableValue entity, string changeReason, SqlContext context)
        {
            const string spName = "dbo.VariableValueForDataEntryUpdate";
            var command = SqlUtil.CreateSqlCommand(spName);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", entity.VariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", entity.VariableType.Id));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", entity.CategoryId));
            if (entity.VariableType == VariableType.Memo)
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, null));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", entity.Value));
            }
            else
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, entity.Value));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", null));
            }
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true)); // force out parm
            using (var callContext = new SqlContext(context))
            {
                callContext.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
                    entity.Reset(); // clear dirty bit
                }
                catch (Exception e)
                {
                    callContext.HandleException(e);
                }
            }
        }

        #endregion
    }
}
