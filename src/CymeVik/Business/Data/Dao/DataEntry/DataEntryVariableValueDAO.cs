/*
 * Reads and writes the values of data-entry variables for one project and subject through stored
 * procedures, with SqlUtil building the parameters and reading the columns. Every read turns each
 * row into a value object, converts the stored string with SetValueFromString according to the
 * row's variable type, and for data-entry values calls Reset before adding it to the list. Save
 * walks a list of edited values and sends each one to a delete, insert or update procedure, and
 * those three helpers share one set of parameters. The write methods catch exceptions and pass
 * them to the context's HandleException; the read methods do not catch. Every method except the
 * autocomplete search runs its command inside a SqlContext built from the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.DataEntry;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Business.Documents;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// Stateless, so each call builds its own SqlCommand and the only shared state is the
    /// SqlContext the caller passes in.
    /// </summary>
    public static class DataEntryVariableValueDAO
    {
        /// <summary>
        /// Narrowest read: the interval is always sent, while the encounter and custom entity
        /// revision may be null and go through the nullable parameter helper. The procedure decides
        /// how a null filter narrows the rows.
        /// </summary>
        internal static List<DataEntryVariableValue> GetVariableValues(int projectId, int subjectId, int intervalId, int? encounterId, int? customEntityRevisionId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand(@"dbo.VariableValueForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId));

            var variableValues = new List<DataEntryVariableValue>();
            // The reader is nested inside the context, so it is closed before the context is
            // disposed.
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                    ReadVariableValues(reader, variableValues);
            }

            return variableValues;
        }

        /// <summary>
        /// Same procedure as the overload above, but interval, encounter and custom entity revision
        /// are all sent as null. Which rows come back for a whole subject depends on how the
        /// procedure treats those nulls.
        /// </summary>
        internal static List<DataEntryVariableValue> GetVariableValues(int projectId, int subjectId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand(@"dbo.VariableValueForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", null));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", null));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", null));

            var variableValues = new List<DataEntryVariableValue>();
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                    ReadVariableValues(reader, variableValues);
            }

            return variableValues;
        }

        /// <summary>
        /// Builds DisplayVariableValue objects keyed by encounter rather than by variable group.
        /// Reset is not called on these rows.
        /// </summary>
        internal static IList<DisplayVariableValue> GetEncounterDisplayVariableValues(int projectId, int subjectId, int? intersectedEncounterId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.EncounterDisplayVariableValuesListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntersectedEncounterId", intersectedEncounterId));

            var variableValues = new List<DisplayVariableValue>();
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var encounterId = SqlUtil.ReadIntValue(reader, "EncounterId");
                        // VariableId and SystemVariableId are both read as nullable, so a row can
                        // describe either an ordinary variable or a system variable.
                        var variableId = SqlUtil.ReadNullableIntValue(reader, "VariableId");
                        var systemVariableId = SqlUtil.ReadNullableIntValue(reader, "SystemVariableId");
                        // VariableTypeId is mapped through VariableType.GetByInt before the value
                        // string is parsed, because SetValueFromString needs the type to convert
                        // the text.
                        var variableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));

                        var variableValue = new DisplayVariableValue(encounterId, variableId, systemVariableId, variableType);
                        var stringValue = SqlUtil.ReadStringValue(reader, "VariableValue");
                        variableValue.SetValueFromString(stringValue, variableType);
                        variableValues.Add(variableValue);
                    }
                }
            }

            return variableValues;
        }

        /// <summary>
        /// Reads system variable values, which carry no Enabled or Hidden columns here.
        /// </summary>
        internal static IList<DataEntryVariableValue> GetSystemVariableValues(int projectId, int subjectId, int? encounterId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SystemVariableValueForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));

            var variableValues = new List<DataEntryVariableValue>();
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                        var variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
                        var variableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));
                        // RequiredTypeId is cast straight to the enum with no range check, so an
                        // id the enum does not define still becomes a RequiredType value.
                        var requiredType = (RequiredType)SqlUtil.ReadIntValue(reader, "RequiredTypeId");

                        var variableValue = new DataEntryVariableValue(variableId, variableGroupId, variableType, requiredType);
                        var stringValue = SqlUtil.ReadStringValue(reader, "VariableValue");
                        variableValue.SetValueFromString(stringValue, variableType);
                        // Enabled is forced to true because the row has no Enabled column to read.
                        variableValue.Enabled = true;
                        // LastUpdateDate is read with the non-nullable reader here, unlike
                        // ReadVariableValues, which allows a missing date.
                        variableValue.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

                        // Reset runs after every field is set, and whatever it returns is what
                        // goes into the list.
                        variableValues.Add(variableValue.Reset());
                    }
                }
            }

            return variableValues;
        }

        /// <summary>
        /// Writes the subject-level system fields in one procedure call and then stores the
        /// refreshed last-update dates back on the data object.
        /// </summary>
        internal static void SaveSystemVariableValues(int lastUpdateUserId, int customerId, int projectId, int subjectId, int? encounterId,
            ChangedDataEntryData data, SqlContext context)
        {
            // Nothing is sent and the stored dates are left alone when no system field has
            // changed.
            if (!data.HasAnySystemDataChanged)
                return;

            var command = SqlUtil.CreateSqlCommand("dbo.SystemVariableValueForDataEntrySave");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            // Each field is optional: the null-conditional operator sends null when the field
            // object is absent, and the boxed Value is cast to the parameter's type. Text fields
            // are sized at 80 characters and the middle initial at one.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, (string)data.ReferenceId?.Value));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80, (string)data.FirstName?.Value));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80, (string)data.LastName?.Value));
            command.Parameters.Add(SqlUtil.CreateCharParam("MiddleInitial", 1, (string)data.MiddleInitial?.Value));
            // The Delete flags are sent apart from the values, so the procedure can tell a field
            // being cleared from a field that was simply not sent.
            command.Parameters.Add(SqlUtil.CreateBitParam("DeleteFirstName", data.DeleteFirstName));
            command.Parameters.Add(SqlUtil.CreateBitParam("DeleteLastName", data.DeleteLastName));
            command.Parameters.Add(SqlUtil.CreateBitParam("DeleteMiddleInitial", data.DeleteMiddleInitial));
            // Created with the extra true flag and read back after execution at the next stage, so
            // this date goes in with the current value and comes back with the new one.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("SubjectLastUpdateDate", data.SubjectLastUpdateDate, true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, (string)data.ProjectSpecificId?.Value));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", (int?)data.SiteId?.Value));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ScreeningDate", (DateTime?)data.ScreeningDate?.Value));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", (DateTime?)data.EnrollmentDate?.Value));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ProjectSubjectLastUpdateDate", data.ProjectSubjectLastUpdateDate, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                    // Both dates are copied back from the output parameters so that the next save
                    // of this data sends the dates the database now holds.
                    data.SubjectLastUpdateDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "SubjectLastUpdateDate");
                    data.ProjectSubjectLastUpdateDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "ProjectSubjectLastUpdateDate");
                }
                catch (Exception ex)
                {
                    // Failures go to the context's handler, so the output dates are not copied
                    // when execution fails. If the handler returns normally,
                    // UpdateLastUpdateDateOnData below still runs.
                    sqlContext.HandleException(ex);
                }
            }

            // Runs after the context block ends, and copies the refreshed dates onto the rest of
            // the data.
            data.UpdateLastUpdateDateOnData();
        }

        /// <summary>
        /// Calls the delete procedure for hidden variables, scoped by subject with the encounter
        /// and custom entity revision optional. It returns nothing to the caller.
        /// </summary>
        internal static void FlushHiddenVariables(int projectId, int subjectId, int? encounterId, int? customEntityRevisionId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupHiddenVariableForDataEntryDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Handles each value on its own command, in list order. Delete takes priority over Insert,
        /// and Insert over Update. An update happens only when the value changed or is disabled or
        /// hidden; otherwise the value is skipped. For example, a value flagged both Delete and
        /// Insert is only deleted.
        /// </summary>
        internal static void Save(int userId, int projectId, int subjectId, int? encounterId, IList<DataEntryVariableValue> variableValues, int? customEntityRevisionId, int? sourceCustomEntityRevisionId, IDictionary<int, DataEntryVariableDefinition> variableDictionary, string changeReason, SqlContext context)
        {
            foreach (DataEntryVariableValue variableValue in variableValues)
            {
                // variableDictionary must hold a definition for every value's VariableId; the
                // dictionary indexer throws KeyNotFoundException for a missing id.
                var variableDefinition = variableDictionary[variableValue.VariableId];
                VariableGroupCategory category = variableDefinition.Category;
                // History is tracked only when a custom entity revision id is present and the
                // definition asks for it. For example, with customEntityRevisionId null and
                // TrackHistory true, trackHistory is false.
                bool trackHistory = customEntityRevisionId.HasValue && variableDefinition.TrackHistory;

                if (variableValue.Delete)
                    Delete(userId, projectId, subjectId, encounterId, variableValue, customEntityRevisionId, sourceCustomEntityRevisionId, category, trackHistory, changeReason, context);
                else if (variableValue.Insert)
                    Insert(userId, projectId, subjectId, encounterId, variableValue, customEntityRevisionId, category, trackHistory, changeReason, context);
                else if (variableValue.ValueModified || variableValue.DisabledOrHidden)
                    Update(userId, projectId, subjectId, encounterId, variableValue, customEntityRevisionId, sourceCustomEntityRevisionId, category, trackHistory, changeReason, context);
            }
      }

      /// <summary>
      /// Returns autocomplete suggestions for one variable as plain strings. It opens its own
      /// SqlContext with false instead of taking a caller's context, and it has no exception
      /// handling of its own.
      /// </summary>
      public static List<string> SearchForVariableValue(int userId, int customerId, int projectId, DateFormat dateFormat, int variableId, string startsWith)
      {
         var command = SqlUtil.CreateSqlCommand("dbo.VariableValueAutocompleteSelect");
         command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
         command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
         command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

         // limit the autocomplete to subjects that the user can access
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId1", UserRole.SubjectManagement.RoleId));
         // The allowed roles go as six separately named parameters, so changing this list also
         // means changing the parameter names the procedure accepts.
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId2", UserRole.SubjectManagementReader.RoleId));
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId3", UserRole.SubjectManagementSecondary.RoleId));
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId4", UserRole.SubjectAdministration.RoleId));
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId5", UserRole.Randomize.RoleId));
         command.Parameters.Add(SqlUtil.CreateIntParam("RoleId6", UserRole.ViewSubjectsTreatment.RoleId));

         command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
         // The date format is sent as its integer enum value, so the procedure can format stored
         // dates into the strings that are returned.
         command.Parameters.Add(SqlUtil.CreateIntParam("DateFormat", (int)dateFormat));
         // The prefix is sent as varchar(20).
         command.Parameters.Add(SqlUtil.CreateVarcharParam("StartsWith", 20, startsWith));

         List<string> values = new List<string>();

         using (var sqlContext = new SqlContext(false))
         {
            sqlContext.InitializeCommand(command);
            using (SqlDataReader reader = command.ExecuteReader())
            {
               while (reader.Read())
               {
                  string value = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                  values.Add(value);
               }
            }
         }

         return values;
      }

        #region Save Helpers

        /// <summary>
        /// The delete command takes the common parameters plus the source revision and the change
        /// reason (up to 3000 characters), but no value parameters.
        /// </summary>
        private static void Delete(int userId, int projectId, int subjectId, int? encounterId, DataEntryVariableValue entity, int? customEntityRevisionId, int? sourceCustomEntityRevisionId, VariableGroupCategory category, bool trackHistory, string changeReason, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.VariableValueForDataEntryDelete");
            SetCommonParameters(userId, projectId, subjectId, encounterId, entity, customEntityRevisionId, category, trackHistory, command);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SourceCustomEntityRevisionId", sourceCustomEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// The insert command sends the common parameters and the value, without a source revision
        /// or a change reason parameter.
        /// </summary>
        private static void Insert(int userId, int projectId, int subjectId, int? encounterId, DataEntryVariableValue entity, int? customEntityRevisionId, VariableGroupCategory category, bool trackHistory, string changeReason, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.VariableValueForDataEntryInsert");
            SetCommonParameters(userId, projectId, subjectId, encounterId, entity, customEntityRevisionId, category, trackHistory, command);

            // Exactly one of the two value parameters carries the text. Memo variables use the
            // varchar(max) Memo parameter and every other type uses VariableValue at 256
            // characters, with the other parameter sent as null.
            if (entity.VariableType == VariableType.Memo)
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, null));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", entity.ToStringValue()));
            }
            else
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, entity.ToStringValue()));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", null));
            }

            // The in-memory date is set from the local clock before the command runs, and only
            // when the value itself changed, so a flag-only change keeps the old date. It is not
            // read back from the database.
            if (entity.ValueModified)
                entity.LastUpdateDate = DateTime.Now;

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Also reached when only the Enabled or Hidden state changed; the ValueModified bit sent
        /// in the common parameters lets the procedure tell the two cases apart. It sends the same
        /// value parameters as Insert, plus the source revision and the change reason.
        /// </summary>
        private static void Update(int userId, int projectId, int subjectId, int? encounterId, DataEntryVariableValue entity, int? customEntityRevisionId, int? sourceCustomEntityRevisionId, VariableGroupCategory category, bool trackHistory, string changeReason, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.VariableValueForDataEntryUpdate");
            SetCommonParameters(userId, projectId, subjectId, encounterId, entity, customEntityRevisionId, category, trackHistory, command);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SourceCustomEntityRevisionId", sourceCustomEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));

            // The Memo split follows the same rule as in Insert, so both procedures receive the
            // value in the same parameter for a given type.
            if (entity.VariableType == VariableType.Memo)
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, null));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", entity.ToStringValue()));
            }
            else
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, entity.ToStringValue()));
                command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", null));
            }

            if (entity.ValueModified)
                entity.LastUpdateDate = DateTime.Now;

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Adds the parameters that Delete, Insert and Update all share, so a procedure change
        /// affecting these names needs only this method. CategoryId is the enum cast to int, and
        /// the variable type is sent by its Id.
        /// </summary>
        private static void SetCommonParameters(int userId, int projectId, int subjectId, int? encounterId, DataEntryVariableValue entity, int? customEntityRevisionId, VariableGroupCategory category, bool trackHistory, SqlCommand command)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", entity.VariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", entity.VariableType.Id));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", entity.VariableGroupId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", (int)category));
            command.Parameters.Add(SqlUtil.CreateBitParam("TrackHistory", trackHistory));
            command.Parameters.Add(SqlUtil.CreateBitParam("Enabled", entity.Enabled));
            command.Parameters.Add(SqlUtil.CreateBitParam("Hidden", entity.Hidden));
            // ValueModified goes with Enabled and Hidden, so the procedure can handle a row that
            // changed only in its flags.
            command.Parameters.Add(SqlUtil.CreateBitParam("ValueModified", entity.ValueModified));
            // The caller's user id is recorded as the last updater on every write.
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
        }

        #endregion

        #region Read Helper

        /// <summary>
        /// Maps each row into a DataEntryVariableValue, reading Enabled, Hidden and a nullable
        /// LastUpdateDate, and attaches a document only when the row carries one.
        /// </summary>
        private static void ReadVariableValues(SqlDataReader reader, List<DataEntryVariableValue> variableValues)
        {
            while (reader.Read())
            {
                int variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                VariableType variableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));
                RequiredType requiredType = (RequiredType)SqlUtil.ReadIntValue(reader, "RequiredTypeId");
                int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");

                DataEntryVariableValue variableValue = new DataEntryVariableValue(variableId, variableGroupId, variableType, requiredType);
                string stringValue = SqlUtil.ReadStringValue(reader, "VariableValue");
                variableValue.SetValueFromString(stringValue, variableType);
                variableValue.Enabled = SqlUtil.ReadBit(reader, "Enabled");
                variableValue.Hidden = SqlUtil.ReadBit(reader, "Hidden");
                variableValue.LastUpdateDate = SqlUtil.ReadNullableDateTimeValue(reader, "LastUpdateDate");

                // A non-null DocumentGlobalId is what marks a row with an attached document;
                // FileName and DocumentId are read only in that case.
                Guid? documentGlobalId = SqlUtil.ReadNullableGuidValue(reader, "DocumentGlobalId");
                if (documentGlobalId.HasValue)
                {
                    var document = new DataEntryDocument(documentGlobalId.Value);
                    document.FileName = SqlUtil.ReadStringValue(reader, "FileName");
                    document.DocumentId = SqlUtil.ReadIntValue(reader, "DocumentId");
                    document.DocumentGlobalId = documentGlobalId.Value;

                    variableValue.Document = document;
                    // The document is reset after its fields are filled, so setting them is not
                    // treated as a change on the document.
                    document.Reset();
                }

                // The value is reset only after its document is attached, so the attachment is
                // part of the state it starts from.
                variableValues.Add(variableValue.Reset());
            }
        }
       #endregion
   }
}
