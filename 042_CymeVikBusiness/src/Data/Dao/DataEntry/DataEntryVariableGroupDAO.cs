using CymeVik.Business.Expressions;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// Data access class for data entry variable groups.
    /// </summary>
    /// <remarks>
    /// The variable groups have additional children and must be populated by other data access
    /// classes.  Other methods will loop through the data entry variable groups and retrieve
    /// children.  
    /// </remarks>
    public static class DataEntryVariableGroupDAO
    {
        #region Internal Methods

        /// <summary>
        /// Gets the max last update date for a project's variable groups
        /// </summary>
        /// <param name="projectId">
        /// Unique id for a project
        /// </param>
        /// <returns>
        /// The latest last update date, or null when there is none
        /// </returns>
        internal static DateTime? GetMaxLastUpdateDateForProject(int projectId)
        {
            // This runs in a fresh context that joins no transaction of the caller, so it sees
            // only data that has already been committed.
            var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupForDataEntryMaxLastUpdateDateSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            using (var ctx = new SqlContext())
            {
                ctx.IntializeCommand(command);

                // ExecuteScalar reads just the first column of the first row. When there are no
                // rows it gives null rather than DBNull.
                var result = command.ExecuteScalar();

                // Only DBNull is turned into null here. If the scalar returns a C# null because
                // there are no rows, the cast to DateTime? also gives null, so both cases end up
                // as null.
                return result != DBNull.Value ? (DateTime?)result : null;
            }
        }

        /// <summary>
        /// Gets variable group collection for data entry.
        /// </summary>
        /// <param name="customerId">
        /// Id of the customer the project belongs to
        /// </param>
        /// <param name="projectId">
        /// Id of the project to retrieve the variable groups for
        /// </param>
        /// <param name="currentRevisionOnly">
        /// Whether or not to only return variable groups for the latest revision
        /// </param>
        /// <param name="intervalId">
        /// The id for a <see cref="Interval"/> which will be used to fillter
        /// <see cref="DataEntryVariableGroupDefinition"/>, corresponding to the 
        /// specific location in the protocol, for which to apply the
        /// <see cref="DataEntryScript.ExecutableExpression"/>
        /// </param>
        /// <param name="activeOnly">
        /// Whether or not to only return active variable groups
        /// </param>
        /// <param name="isForDoubleDataEntry">
        /// whether or not the group is for double data entry
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// Collection of variable group objects for the project
        /// </returns>
        internal static List<DataEntryVariableGroupDefinition> GetVariableGroups(int customerId, int projectId,
            bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context)
        {
            // Pass-through to the private loader. The flags have to be the same ones given to
            // DataEntryVariablePickListDAO.GetPickLists, so that the groups and their pick lists
            // stay in step.
            List<DataEntryVariableGroupDefinition> variableGroups = GetVariableGroupsInternal(customerId, projectId,
                currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, context);

            return (variableGroups);
        }

        /// <summary>
        /// this method will retreive the aliases for variables and groups which already exist in the tracking element
        /// </summary>
        /// <param name="intervalId">
        /// Unique id for an <see cref="Interval"/> the data entry will occur at
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// A collection of <see cref="DataEntryScriptAlias"/>
        /// </returns>
        internal static List<DataEntryScriptAlias> GetVariableGroupAndVariableExpressionAliases(int intervalId, SqlContext context)
        {
            // The interval id is required here, unlike in the group and pick list queries, where
            // it may be null.
            return GetVariableGroupAliasesInternal(intervalId, context);
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Gets variable group collection for data entry.
        /// </summary>
        /// <param name="customerId">
        /// Id of the customer the project belongs to
        /// </param>
        /// <param name="projectId">
        /// Id of the project to retrieve the variable groups for
        /// </param>
        /// <param name="isForDoubleDataEntry">
        /// whether or not the group is for double data entry
        /// </param>
        /// <param name="currentRevisionOnly">
        /// Whether or not to only return variable groups for the latest revision
        /// </param>
        /// <param name="intervalId">
        /// The id for a <see cref="Interval"/> which will be used to fillter
        /// <see cref="DataEntryVariableGroupDefinition"/>, corresponding to the 
        /// specific location in the protocol, for which to apply the
        /// <see cref="DataEntryScript.ExecutableExpression"/>
        /// </param>
        /// <param name="activeOnly">
        /// Whether or not to only return active variable groups
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// Collection of variable group objects for the project
        /// </returns>
        private static List<DataEntryVariableGroupDefinition> GetVariableGroupsInternal(int customerId, int projectId,
            bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableGroupForDataEntryListSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly));
            // This is the same parameter set as the pick list query, and it uses the same
            // shortened IsForDoubleEntry name.
            command.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleDataEntry));

            var variableGroups = new List<DataEntryVariableGroupDefinition>();

            using (var ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The integer columns are cast straight to enums, so an id with no
                        // matching enum member still passes through as an undefined value instead
                        // of failing.
                        var group = new DataEntryVariableGroupDefinition
                        {
                            VariableGroupIdentity = SqlUtil.ReadIntValue(reader, "VariableGroupIdentity"),
                            VariableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId"),
                            Revision = SqlUtil.ReadIntValue(reader, "Revision"),
                            AllowDoubleDataEntry = SqlUtil.ReadTinyIntAsBool(reader, "AllowDoubleDataEntry"),
                            AllowSubjectsToEnterData = SqlUtil.ReadTinyIntAsBool(reader, "AllowSubjectsToEnterData"),
                            Category = (VariableGroupCategory)SqlUtil.ReadIntValue(reader, "CategoryId"),
                            CssClass = SqlUtil.ReadStringValue(reader, "CssClass"),
                            CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId"),
                            DefaultAnswerWidth = SqlUtil.ReadIntValue(reader, "DefaultAnswerWidth"),
                            DefaultLeftColumnWidth = SqlUtil.ReadNullableIntValue(reader, "DefaultLeftColumnWidth"),
                            DefaultPromptWidth = SqlUtil.ReadIntValue(reader, "DefaultPromptWidth"),
                            DefaultRightColumnWidth = SqlUtil.ReadNullableIntValue(reader, "DefaultRightColumnWidth"),
                            Description = SqlUtil.ReadStringValue(reader, "Description"),
                            DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
                            DisplayRequiredFieldIndicators = SqlUtil.ReadTinyIntAsBool(reader, "DisplayRequiredFieldIndicators"),
                            DisplayVariableNumbers = SqlUtil.ReadTinyIntAsBool(reader, "DisplayVariableNumbers"),
                            LayoutTemplateType = (LayoutTemplateType)SqlUtil.ReadIntValue(reader, "LayoutTemplateId"),
                            LayoutTemplateHeader = SqlUtil.ReadStringValue(reader, "LayoutTemplateHeader"),
                            LayoutTemplateOverrideHeader = SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideHeader"),
                            LayoutTemplate = SqlUtil.ReadStringValue(reader, "LayoutTemplate"),
                            LayoutTemplateOverrideFooter = SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideFooter"),
                            LayoutTemplateFooter = SqlUtil.ReadStringValue(reader, "LayoutTemplateFooter"),
                            Layout = SqlUtil.ReadStringValue(reader, "Layout"),
                            IsNameDisplayed = SqlUtil.ReadTinyIntAsBool(reader, "IsNameDisplayed"),
                            IsElectronicSignatureRequired = SqlUtil.ReadTinyIntAsBool(reader, "IsElectronicSignatureRequired"),
                            HasPageBreakBefore = SqlUtil.ReadTinyIntAsBool(reader, "HasPageBreakBefore"),
                            VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName"),
                            LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
                        };

                        // The script columns come on the same row as the group, so a group has at
                        // most one dependency script.
                        var dep = SqlUtil.ReadStringValue(reader, "ExecutableExpression");
                        // An empty expression is treated the same as a null one: Dependency stays
                        // null, and callers must check for null before using it.
                        if (!String.IsNullOrEmpty(dep))
                        { // should have a non empty value since a task can have a null dependency, it just doesn't exist in the record.
                            group.Dependency = new DataEntryScript();

                            group.Dependency.ExecutableExpression = dep;
                            group.Dependency.ExecutableUserDefinedFunctions = SqlUtil.ReadStringValue(reader, "ExecutableUserDefinedFunctions");
                            // This is read with ReadBit, unlike the tinyint flags above, so the
                            // procedure must return this column as bit.
                            group.Dependency.HasAssignments = SqlUtil.ReadBit(reader, "ExpressionHasAssignments");
                        }

                        variableGroups.Add(group);
                    }

                    return variableGroups;
                }
            }
        }

        /// <summary>
        /// this method will retreive the aliases for variables and groups which already exist in the tracking element
        /// </summary>
        /// <param name="intervalId">
        /// Unique id for an <see cref="Interval"/> the data entry will occur at
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// A collection of <see cref="DataEntryScriptAlias"/>
        /// </returns>
        private static List<DataEntryScriptAlias> GetVariableGroupAliasesInternal(int intervalId, SqlContext context)
        {
            // The aliases are limited to those already recorded for the interval, so a group or
            // variable with no row there has no alias.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupAndVariableExpressionAliasForDataEntryListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));

            var aliases = new List<DataEntryScriptAlias>();

            using (var ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var alias = new DataEntryScriptAlias
                        {
                            VariableGroupId = SqlUtil.ReadNullableIntValue(reader, "VariableGroupId"),
                            VariableId = SqlUtil.ReadNullableIntValue(reader, "VariableId"),

                            AliasVariableId = SqlUtil.ReadIntValue(reader, "AliasVariableId"),
                            VariableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "AliasVariableTypeId")),
                            Alias = SqlUtil.ReadStringValue(reader, "VariableAlias")
                        };

                        aliases.Add(alias);
                    }

                    return aliases;
                }
            }
        }
        #endregion Private Methods
    }
}
