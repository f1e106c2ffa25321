/*
 * Static data-access classes load data-entry definitions (variable groups, script aliases,
 * missing-value ranges and pick-list elements) and per-subject variable group statuses from SQL
 * Server stored procedures, and they write status changes, signing and encounter rewards back.
 * Every method follows the same pattern: it builds a SqlCommand through SqlUtil, wraps the
 * caller's SqlContext in a new SqlContext, initializes the command on that context, and then
 * either reads rows into entity objects or runs a non-query. Each class maps rows through a single
 * private factory, so its list query and its single-variable query give entities of the same
 * shape. Write paths send exceptions to the context's HandleException, while read paths have no
 * catch and let exceptions leave the method.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Business.Expressions;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// Read-only access to the variable group definitions and the script aliases that data entry
    /// needs for a project or an interval.
    /// </summary>
    public static class DataEntryVariableGroupDAO
    {
        #region Internal Interface

        /// <summary>
        /// Gets the latest LastUpdateDate across the project's variable groups as a single scalar.
        /// The result is null when the procedure yields SQL NULL. It is also null when there are no
        /// rows, because ExecuteScalar then returns null and unboxing null to DateTime? gives null.
        /// </summary>
        internal static DateTime? GetMaxLastUpdateDateForProject(int customerId, int projectId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupForDataEntryMaxLastUpdateDateSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

            // Unlike the other methods here, this one takes no caller context, so the query always
            // runs in a context created on this line.
            using (SqlContext cx = new SqlContext(false))
            {
                cx.InitializeCommand(cmd);

                var result = cmd.ExecuteScalar();
                // A SQL NULL comes back as DBNull.Value, which cannot be cast to DateTime?, so it
                // has to be tested for before the cast.
                return result == DBNull.Value ? null : (DateTime?)result;
            }
        }

        /// <summary>
        /// Lists the variable-group and variable expression aliases for one interval. In each row,
        /// VariableGroupId and VariableId are read as nullable and may be absent, but
        /// AliasVariableId and the alias type are required columns.
        /// </summary>
        internal static List<DataEntryScriptAlias> GetVariableGroupAndVariableExpressionAliases(
            int intervalId,
            SqlContext context)
        {

            var cmd = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupAndVariableExpressionAliasForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

            var list = new List<DataEntryScriptAlias>();
            // The new context wraps the caller's context, so the query runs inside whatever the
            // caller has open and disposes only this wrapper.
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                // The reader is disposed before the wrapping context, because its using block is
                // nested inside the context's.
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = new DataEntryScriptAlias
                        {
                            VariableGroupId = SqlUtil.ReadNullableIntValue(reader, "VariableGroupId"),
                            VariableId = SqlUtil.ReadNullableIntValue(reader, "VariableId"),
                            AliasVariableId = SqlUtil.ReadIntValue(reader, "AliasVariableId"),
                            VariableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "AliasVariableTypeId")),
                            Alias = SqlUtil.ReadStringValue(reader, "VariableAlias", true)
                        };
                        list.Add(entity);
                    }
                    // Returning inside both using blocks still disposes the reader and the context
                    // after the list is complete. A result with no rows gives an empty list, never
                    // null.
                    return list;
                }
            }
        }

        /// <summary>
        /// Lists variable group definitions filtered by customer, project, revision, interval and
        /// active state. All filtering happens in the procedure. When intervalId is null, it is
        /// sent as a database NULL.
        /// </summary>
        internal static List<DataEntryVariableGroupDefinition> GetVariableGroups(
            int customerId,
            int projectId,
            bool currentRevisionOnly,
            int? intervalId,
            bool activeOnly,
            SqlContext context)
        {

            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly, false));

            var list = new List<DataEntryVariableGroupDefinition>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Uses the shared row factory, so every group comes back with the same set
                        // of fields filled in.
                        var entity = CreateVariableGroupFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// Maps one reader row to a definition. The column names must match the procedure's result
        /// set exactly, and a missing column fails at read time. The enum casts are unchecked, so
        /// an id not defined in VariableGroupCategory or LayoutTemplateType still converts without
        /// error. DefaultLeftColumnWidth and DefaultRightColumnWidth are the only nullable widths;
        /// the answer and prompt widths are read as required ints.
        /// </summary>
        private static DataEntryVariableGroupDefinition CreateVariableGroupFromReader(SqlDataReader reader)
        {
            return new DataEntryVariableGroupDefinition
            {
                VariableGroupIdentity = (Common.Core.DataTypes.Identity)SqlUtil.ReadIntValue(reader, "VariableGroupIdentity"),
                VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId"),
                Revision = SqlUtil.ReadIntValue(reader, "Revision"),
                AllowDoubleDataEntry = SqlUtil.ReadBit(reader, "AllowDoubleDataEntry"),
                AllowSubjectsToEnterData = SqlUtil.ReadBit(reader, "AllowSubjectsToEnterData"),
                Category = (VariableGroupCategory)SqlUtil.ReadIntValue(reader, "CategoryId"),
                CssClass = SqlUtil.ReadStringValue(reader, "CssClass", true),
                CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId"),
                DefaultAnswerWidth = SqlUtil.ReadIntValue(reader, "DefaultAnswerWidth"),
                DefaultLeftColumnWidth = SqlUtil.ReadNullableIntValue(reader, "DefaultLeftColumnWidth"),
                DefaultPromptWidth = SqlUtil.ReadIntValue(reader, "DefaultPromptWidth"),
                DefaultRightColumnWidth = SqlUtil.ReadNullableIntValue(reader, "DefaultRightColumnWidth"),
                Description = SqlUtil.ReadStringValue(reader, "Description", true),
                DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
                DisplayRequiredFieldIndicators = SqlUtil.ReadBit(reader, "DisplayRequiredFieldIndicators"),
                DisplayVariableNumbers = SqlUtil.ReadBit(reader, "DisplayVariableNumbers"),
                LayoutTemplateType = (Business.Variables.LayoutTemplateType)SqlUtil.ReadIntValue(reader, "LayoutTemplateTypeId"),
                LayoutTemplateHeader = SqlUtil.ReadStringValue(reader, "LayoutTemplateHeader", true),
                LayoutTemplateOverrideHeader = SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideHeader", true),
                LayoutTemplate = SqlUtil.ReadStringValue(reader, "LayoutTemplate", true),
                LayoutTemplateOverrideFooter = SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideFooter", true),
                LayoutTemplateFooter = SqlUtil.ReadStringValue(reader, "LayoutTemplateFooter", true),
                Layout = SqlUtil.ReadStringValue(reader, "Layout", true),
                IsNameDisplayed = SqlUtil.ReadBit(reader, "IsNameDisplayed"),
                IsElectronicSignatureRequired = SqlUtil.ReadBit(reader, "IsElectronicSignatureRequired"),
                HasPageBreakBefore = SqlUtil.ReadBit(reader, "HasPageBreakBefore"),
                VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName", true),
                LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"),
            };
        }

        #endregion

    }


    /// <summary>
    /// Reads the per-subject data-entry status of each variable group and writes back completion
    /// status changes and sign or unsign actions, plus issuing rewards for an encounter.
    /// </summary>
    public static class DataEntryVariableGroupStatusDAO
    {
        #region Internal Interface

        /// <summary>
        /// A thin internal entry point that forwards its arguments unchanged to the private query.
        /// </summary>
        internal static IList<DataEntryVariableGroupStatus> GetVariableGroupStatuses(
            int projectId,
            int? intervalId,
            int subjectId,
            int? encounterId,
            int? customEntityRevisionId,
            SqlContext context
            )
        {
            return GetVariableGroupStatusesInternal(projectId, intervalId, subjectId, encounterId, customEntityRevisionId, context);
        }

        /// <summary>
        /// Persists status changes. Each entity is checked in sequence: a Delete or Insert flag
        /// throws at once, and only entities flagged Modified are sent to Update. Because the
        /// Delete and Insert checks come first, an entity flagged both Insert and Modified throws
        /// instead of being updated. Entities earlier in the sequence have already been sent
        /// through the shared context by the time a later one throws. An empty sequence does
        /// nothing.
        /// </summary>
        internal static void Save(
            int projectId,
            int subjectId,
            int? encounterId,
            int? customEntityRevisionId,
            IEnumerable<DataEntryVariableGroupStatus> entities,
            SqlContext context
            )
        {
            using (SqlContext cx = new SqlContext(context, false))
            {
                foreach (var entity in entities)
                {
                    if (entity.Delete)
                    {
                        throw new Exception("Cannot delete Variable Group Status records in this process.");
                    }

                    if (entity.Insert)
                    {
                        throw new Exception("Cannot insert Variable Group Status records in this process.");
                    }

                    if (entity.Modified)
                    {
                        // Update receives the wrapping context cx rather than the caller's
                        // context, so every update in the loop runs on the same context.
                        Update(projectId, subjectId, encounterId, customEntityRevisionId, entity, cx);
                    }
                }
            }
        }



        /// <summary>
        /// Signs or unsigns variable groups, choosing by each entity's IsSigned value. With no
        /// encounter, every entity is sent. With an encounter, only entities in the Interval
        /// category are sent. For example, with encounterId 5, an Interval entity produces a call
        /// and an entity of any other category is skipped silently. Unlike Update, this method does
        /// not read LastUpdateDate back after running, so the entities keep the timestamp they
        /// arrived with.
        /// </summary>
        public static void SignOrUnSign(
            int lastUpdateUserId,
            int projectId,
            int subjectId,
            int? encounterId,
            string changeReason,
            IEnumerable<DataEntryVariableGroupStatus> entities, 
            SqlContext context
            )
        {

            // This context is built with true as its second argument, whereas every other method
            // here passes false.
            using (SqlContext cx = new SqlContext(context, true))
            {
                foreach (var entity in entities)
                {
                    if (encounterId == null || entity.Category == VariableGroupCategory.Interval)
                    {
                        var cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusSigningForDataEntryUpdate");
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
                        cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", entity.VariableGroupId, false));
                        cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", (int)entity.Category, false));
                        cmd.Parameters.Add(SqlUtil.CreateBitParam("IsSigned", entity.IsSigned, false));

                        // The change reason is sent as a varchar limited to 3000 characters, and
                        // the same reason applies to every entity in the call.
                        cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason, false));

                        cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
                        cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));
                        cx.InitializeCommand(cmd);

                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // Failures go to the context's HandleException instead of being thrown
                            // from here, so whether later entities are still processed depends on
                            // what HandleException does.
                            cx.HandleException(ex);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Runs the procedure that issues rewards for one encounter. The parameter order puts
        /// intervalId before encounterId, and because all the arguments are ints, a caller that
        /// swaps them still compiles, so check positional calls when changing the signature.
        /// </summary>
        public static void IssueRewardsForEncounter(int projectId, int subjectId, int intervalId, int encounterId, int lastUpdateUserId, SqlContext context)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EncounterIssueRewards");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    cx.HandleException(ex);
                }
            }

        }


        #endregion

        #region Private Instance Interface

        /// <summary>
        /// Loads the status rows for a subject, optionally narrowed by interval, encounter and
        /// custom entity revision. ProjectId, SubjectId and EncounterId on each entity are copied
        /// from the arguments, not read from the row. customEntityRevisionId is used only as a
        /// filter and is not stored on the entity.
        /// </summary>
        private static IList<DataEntryVariableGroupStatus> GetVariableGroupStatusesInternal(
            int projectId,
            int? intervalId,
            int subjectId,
            int? encounterId,
            int? customEntityRevisionId,
            SqlContext context
            )
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusForDataEntrySelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId, false));

            var list = new List<DataEntryVariableGroupStatus>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = new DataEntryVariableGroupStatus
                        {
                            ProjectId = projectId,
                            SubjectId = subjectId,
                            EncounterId = encounterId,
                            Revision = SqlUtil.ReadIntValue(reader, "Revision"),
                            VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId"),
                            Category = (VariableGroupCategory)SqlUtil.ReadIntValue(reader, "CategoryId"),
                            DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId"),
                            IsSigned = SqlUtil.ReadBit(reader, "IsSigned"),
                            SubjectDataEntered = SqlUtil.ReadBit(reader, "AllowSubjectsToEnterData"),
                            LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"),
                        };
                        // The list stores the value returned by Reset, so each loaded entity
                        // passes through Reset before any caller sees it.
                        list.Add(entity.Reset());
                    }
                }
                // The list is returned after the reader's using block has closed, while the
                // wrapping context is still open until the method exits.
                return list;
            }
        }

        /// <summary>
        /// Writes one entity's completion status. Unlike the other methods, it uses the given
        /// context directly without wrapping it, so the caller must supply a live context; Save
        /// passes its own cx.
        /// </summary>
        private static void Update(
            int projectId,
            int subjectId,
            int? encounterId,
            int? customEntityRevisionId,
            DataEntryVariableGroupStatus entity,
            SqlContext context
            )
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupStatusForDataEntryUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntityRevisionId", customEntityRevisionId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", entity.VariableGroupId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", (int)entity.Category, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", (int)entity.DataCompletionStatus, false));
            // LastUpdateDate is sent with the row and later read back from the same parameter by
            // GetDateTimeFromOutputParameter, so the procedure's new value can reach the entity.
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));
            context.InitializeCommand(cmd);

            try
            {
                cmd.ExecuteNonQuery();
                // The entity is refreshed only after a successful run, which lets a later save of
                // the same entity send the current timestamp. If the call fails, the entity keeps
                // its previous value.
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
            }
            catch (Exception ex)
            {
                context.HandleException(ex);
            }
        }

        #endregion

    }



    /// <summary>
    /// Read-only access to the missing-value ranges defined for variables in data entry.
    /// </summary>
    public static class DataEntryVariableMissingValueDAO
    {
        #region Internal Interface

        /// <summary>
        /// Lists the missing values for one variable. A null revision is sent as a database NULL,
        /// and context defaults to null when callers omit it; in both cases the value is passed
        /// straight to the wrapping SqlContext constructor.
        /// </summary>
        internal static List<DataEntryVariableMissingValueDefinition> GetMissingValuesForVariable(
            int variableId,
            int? revision,
            SqlContext context = null)
        {

            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableMissingValueForDataEntryVariableSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision, false));

            var list = new List<DataEntryVariableMissingValueDefinition>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = GetMissingValueFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// Lists the missing values for a whole project, using the same filter parameters as
        /// GetVariableGroups, so that both result sets can be loaded with matching criteria.
        /// </summary>
        internal static List<DataEntryVariableMissingValueDefinition> GetMissingValues(
            int customerId,
            int projectId,
            bool currentRevisionOnly,
            int? intervalId,
            bool activeOnly,
            SqlContext context)
        {

            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableMissingValueForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly, false));

            var list = new List<DataEntryVariableMissingValueDefinition>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = GetMissingValueFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// Maps one row. MissingValueBegin and MissingValueEnd are read as required doubles
        /// bounding the range, and VariableIdentity is converted to Identity by an explicit cast
        /// from its int column.
        /// </summary>
        private static DataEntryVariableMissingValueDefinition GetMissingValueFromReader(SqlDataReader reader)
        {
            return new DataEntryVariableMissingValueDefinition
            {
                VariableMissingValueId = SqlUtil.ReadIntValue(reader, "VariableMissingValueId"),
                VariableId = SqlUtil.ReadIntValue(reader, "VariableId"),
                VariableIdentity = (Common.Core.DataTypes.Identity)SqlUtil.ReadIntValue(reader, "VariableIdentity"),
                DisplayName = SqlUtil.ReadStringValue(reader, "DisplayName", true),
                DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
                MissingValueBegin = SqlUtil.ReadDoubleValue(reader, "MissingValueBegin"),
                MissingValueEnd = SqlUtil.ReadDoubleValue(reader, "MissingValueEnd"),
            };
        }
        #endregion
    }
    /// <summary>
    /// Read-only access to the pick-list elements of variables, either for one variable or for a
    /// whole project.
    /// </summary>
    public static class DataEntryVariablePickListDAO
    {
        #region Interface

        /// <summary>
        /// Lists the pick-list elements of one variable. This method is public, whereas its
        /// project-wide counterpart is internal. A null revision is sent as a database NULL.
        /// </summary>
        public static List<DataEntryVariablePickListDefinition> GetPickListsForVariable(
            int variableId,
            int? revision,
            SqlContext context = null
            )
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariablePickListElementForDataEntryVariableSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision, false));

            var list = new List<DataEntryVariablePickListDefinition>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = GetPickListFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }
        }


        /// <summary>
        /// Lists the pick-list elements for a project, using the same five filters as the variable
        /// group and missing value queries.
        /// </summary>
        internal static List<DataEntryVariablePickListDefinition> GetPickLists(
            int customerId,
            int projectId,
            bool currentRevisionOnly,
            int? intervalId,
            bool activeOnly,
            SqlContext context)
        {

            var cmd = SqlUtil.CreateSqlCommand("dbo.VariablePickListElementForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly, false));

            var list = new List<DataEntryVariablePickListDefinition>();
            using (SqlContext cx = new SqlContext(context, false))
            {
                cx.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var entity = GetPickListFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// Maps one element row. Both the variable and the element carry an id and an Identity cast
        /// from an int column. The element's value is read as a double, and IsMissingValue comes
        /// from a bit column on the same row.
        /// </summary>
        private static DataEntryVariablePickListDefinition GetPickListFromReader(SqlDataReader reader)
        {
            return new DataEntryVariablePickListDefinition
            {
                VariableId = SqlUtil.ReadIntValue(reader, "VariableId"),
                VariableIdentity = (Common.Core.DataTypes.Identity)SqlUtil.ReadIntValue(reader, "VariableIdentity"),
                VariablePickListElementId = SqlUtil.ReadIntValue(reader, "VariablePickListElementId"),
                VariablePickListElementIdentity = (Common.Core.DataTypes.Identity)SqlUtil.ReadIntValue(reader, "VariablePickListElementIdentity"),
                DisplayName = SqlUtil.ReadStringValue(reader, "DisplayName", true),
                DataEntryOverride = SqlUtil.ReadStringValue(reader, "DataEntryOverride", true),
                DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
                IsMissingValue = SqlUtil.ReadBit(reader, "IsMissingValue"),
                VariablePickListElementValue = SqlUtil.ReadDoubleValue(reader, "VariablePickListElementValue"),
            };
        }

        #endregion
    }

}
