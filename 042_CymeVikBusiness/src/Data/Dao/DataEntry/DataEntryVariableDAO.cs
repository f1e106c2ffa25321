using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry {
    /// <summary>
    /// Data Access object for Variable tables utilized by Data Entry.
    /// </summary>
    public static class DataEntryVariableDAO {

        #region Internal methods for Data Entry Business Entities (non-generic methods)

        /// <summary>
        /// Gets a Business Entity - DataEntryVariableDefinition from the database.
        /// </summary>
        /// <param name="variableId">The identifying variable Id of the record to retrieve.</param>
        /// <param name="revision">The selected specific revision of the variable.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>The Business Entities - DataEntryVariableDefinition.</returns>
        internal static DataEntryVariableDefinition GetVariable(int variableId, int? revision, SqlContext context) {
            // A null revision is sent as a database null, so the procedure decides which revision
            // is returned.
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableForDataEntrySelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision));

            // The context wraps the caller's context so the read can join an open transaction;
            // when none is given it presumably opens its own.
            using (SqlContext ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    // Only the first row is read; any further rows returned by the procedure are
                    // ignored.
                    if (reader.Read()) {
                        return ReadVariableDataFromReader(reader);
                    }
                }
            }

            // Null means no variable matched this id and revision, so callers must check for it.
            return null;

        }


        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableDefinition from the database.
        /// </summary>
        /// <param name="customerId">The identifying customerId value for the items returned.</param>
        /// <param name="projectId">The identifying projectId value for the items returned.</param>
        /// <param name="currentRevisionOnly">Flag denoting whether to return only the current (most recent) revision for the variables.</param>
        /// <param name="intervalId">The identifying intervalId value for the items returned (if null, ignored).</param>
        /// <param name="activeOnly">Flag denoting whether to return only variables that are active.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableDefinition.</returns>
        internal static List<DataEntryVariableDefinition> GetVariables(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context) {
            // Subject and encounter are passed as null so the procedure does not filter on them.
            return GetVariablesInternal(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, null, null, context);
        }

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableDefinition from the database for a particular encounter.
        /// </summary>
        /// <param name="customerId">The identifying customerId value for the items returned.</param>
        /// <param name="projectId">The identifying projectId value for other variable records to be checked.</param>
        /// <param name="encounterId">The identifying encounterId value for the items returned.</param>
        /// <param name="isForDoubleDataEntry">Flag denoting whether to return variable for double data entry.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableDefinition.</returns>
        internal static List<DataEntryVariableDefinition> GetVariablesForEncounter(int customerId, int projectId, int encounterId, bool isForDoubleDataEntry, SqlContext context) {
            // The encounter form always reads all revisions and only active variables, because the
            // revision flag is false and the active flag is true here.
            return GetVariablesInternal(customerId, projectId, false, null, true, isForDoubleDataEntry, null, encounterId, context);
        }

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableDefinition from the database for a particular subject.
        /// </summary>
        /// <param name="customerId">The identifying customerId value for the items returned.</param>
        /// <param name="projectId">The identifying projectId value for other variable records to be checked.</param>
        /// <param name="subjectId">The identifying subjectId value for the items returned.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableDefinition.</returns>
        internal static List<DataEntryVariableDefinition> GetVariablesForProjectSubject(int customerId, int projectId, int subjectId, SqlContext context) {
            // A subject lookup is never for double data entry, reads all revisions and keeps only
            // active variables.
            return GetVariablesInternal(customerId, projectId, false, null, true, false, subjectId, null, context);
        }

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableDefinition from the database.
        /// </summary>
        /// <param name="customerId">The identifying customerId value for the items returned.</param>
        /// <param name="projectId">The identifying projectId value for the items returned.</param>
        /// <param name="currentRevisionOnly">Flag denoting whether to return only the current (most recent) revision for the variables.</param>
        /// <param name="intervalId">The identifying intervalId value for the items returned (if null, ignored).</param>
        /// <param name="activeOnly">Flag denoting whether to return only variables that are active.</param>
        /// <param name="subjectId">The identifying subjectId value for the items returned.</param>
        /// <param name="encounterId">The identifying encounterId value for the items returned.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableDefinition.</returns>
        private static List<DataEntryVariableDefinition> GetVariablesInternal(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, int? subjectId, int? encounterId, SqlContext context) {
            // Every filter is always sent, with unused ones as nulls, so a single procedure serves
            // all three public entry points.
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleDataEntry));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));

            // Retrieve the variables
            List<DataEntryVariableDefinition> list = new List<DataEntryVariableDefinition>();

            using (SqlContext ctx = new SqlContext(context)) {
                ctx.IntializeCommand(cmd);

                // The list is returned from inside the using blocks, so the reader and context are
                // disposed after it is filled; an empty result gives an empty list, not null.
                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        DataEntryVariableDefinition entity = ReadVariableDataFromReader(reader);
                        list.Add(entity);
                    }
                    return list;
                }
            }


        }

        /// <summary>
        /// Reads the data from the database row into a business entity.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private static DataEntryVariableDefinition ReadVariableDataFromReader(SqlDataReader reader) {
            // Column names here must match the result sets of both variable procedures, since both
            // share this reader method.
            DataEntryVariableDefinition entity = new DataEntryVariableDefinition();
            entity.VariableIdentity = SqlUtil.ReadIntValue(reader, "VariableIdentity");
            entity.VariableId = SqlUtil.ReadIntValue(reader, "VariableId");
            entity.Revision = SqlUtil.ReadIntValue(reader, "Revision");
            entity.AllowDoubleDataEntry = SqlUtil.ReadTinyIntAsBool(reader, "AllowDoubleDataEntry");
            entity.AnswerControlSuffix = SqlUtil.ReadStringValue(reader, "AnswerControlSuffix");
            entity.AnswerWidth = SqlUtil.ReadNullableIntValue(reader, "AnswerWidth");
            entity.CssClass = SqlUtil.ReadStringValue(reader, "CssClass");
            entity.DataEntryPrompt = SqlUtil.ReadStringValue(reader, "DataEntryPrompt");
            entity.DataExportName = SqlUtil.ReadStringValue(reader, "DataExportName");
            entity.DecimalPoints = SqlUtil.ReadNullableIntValue(reader, "DecimalPoints");
            entity.DefaultValue = SqlUtil.ReadStringValue(reader, "DefaultValue");
            entity.Description = SqlUtil.ReadStringValue(reader, "Description");
            entity.DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
            entity.DisplayRequiredFieldIndicator = SqlUtil.ReadTinyIntAsBool(reader, "DisplayRequiredFieldIndicator");

            // A calculation object is built only when an expression is present; a null or empty
            // expression leaves NumericCalculation unset, so callers must check for null.
            String expression = SqlUtil.ReadStringValue(reader, "ExecutableExpression");
            if (!String.IsNullOrEmpty(expression)) {
                entity.NumericCalculation = new Expressions.DataEntryScript();
                entity.NumericCalculation.ExecutableExpression = expression;
                entity.NumericCalculation.ExecutableUserDefinedFunctions = SqlUtil.ReadStringValue(reader, "ExecutableUserDefinedFunctions");
                // The same column also fills IncludeMissingValuesForExpression below, so the two
                // flags always agree.
                entity.NumericCalculation.IncludeMissingValues = SqlUtil.ReadTinyIntAsBool(reader, "IncludeMissingValuesForExpression");
            }

            entity.FieldSize = SqlUtil.ReadNullableIntValue(reader, "FieldSize");
            entity.IncludeMissingValuesForExpression = SqlUtil.ReadTinyIntAsBool(reader, "IncludeMissingValuesForExpression");
            entity.IndentLevel = SqlUtil.ReadNullableIntValue(reader, "IndentLevel");
            entity.IsActive = SqlUtil.ReadTinyIntAsBool(reader, "IsActive");
            entity.IsExportable = SqlUtil.ReadTinyIntAsBool(reader, "IsExportable");
            entity.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");
            // LayoutTemplateTypeId is read from the LayoutTemplateId column, not from a column
            // with its own name.
            entity.LayoutTemplateTypeId = SqlUtil.ReadIntValue(reader, "LayoutTemplateId");
            entity.LayoutTemplate = SqlUtil.ReadStringValue(reader, "LayoutTemplate");
            entity.LeftColumnWidth = SqlUtil.ReadNullableIntValue(reader, "LeftColumnWidth");
            entity.MinValue = SqlUtil.ReadStringValue(reader, "MinValue");
            entity.MaxValue = SqlUtil.ReadStringValue(reader, "MaxValue");
            entity.NotNumbered = SqlUtil.ReadTinyIntAsBool(reader, "NotNumbered");
            entity.NumberOfTextLines = SqlUtil.ReadNullableIntValue(reader, "NumberOfTextLines");
            entity.PromptWidth = SqlUtil.ReadNullableIntValue(reader, "PromptWidth");
            // The integer is cast straight to the enum, so an id with no matching member still
            // loads as an unnamed enum value.
            entity.RequiredType = (Common.Core.Enums.RequiredType)SqlUtil.ReadIntValue(reader, "RequiredTypeId");
            entity.RightColumnWidth = SqlUtil.ReadNullableIntValue(reader, "RightColumnWidth");
            entity.SubjectSearchParameter = SqlUtil.ReadBit(reader, "SubjectSearchParameter");
            entity.VariableGroupIdentity = SqlUtil.ReadIntValue(reader, "VariableGroupIdentity");
            entity.VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
            entity.VariableName = SqlUtil.ReadStringValue(reader, "VariableName");
            // VariableType is looked up by its integer id rather than cast, unlike RequiredType
            // above.
            entity.VariableType = Common.Core.Enums.VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));

            return entity;
        }
        #endregion

    }
}
