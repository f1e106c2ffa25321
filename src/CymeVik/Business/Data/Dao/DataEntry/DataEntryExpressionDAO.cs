using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using NLog;
using CymeVik.Business.DataEntry;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// Data access for data-entry scripts. Every method builds a stored-procedure command, runs it
    /// inside a SqlContext wrapping the caller's context, and reads the result sets in the order
    /// the procedure returns them.
    /// </summary>
    public static class DataEntryExpressionDAO
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region public methods


        /// <summary>
        /// Gets a list of all Intervals, Items and UserCalculatedVariables that have embedded Expressions, including the 
        /// VariableIds within the expression for each expression and any relevant Rule that may have been fired in the expression.
        /// This function also associates all relevant PatientSubstitutionVariableIds to their parent Item.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="includeIntervalScripts"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static IEnumerable<ExecutableScript> GetAllExecutableExpressionsForProject(int customerId, int projectId, bool includeIntervalScripts, SqlContext context)
        {
            // Passing a null interval id asks for project-wide scripts; includeIntervalScripts
            // decides whether interval-level scripts come back too.
            return GetExecutableExpressionsInternal(customerId, projectId, null, includeIntervalScripts, context);
        }

        /// <summary>
        /// Gets a list of all Intervals, Items and UserCalculatedVariables that have embedded Expressions, including the 
        /// VariableIds within the expression for each expression and any relevant Rule that may have been fired in the expression.
        /// This function also associates all relevant PatientSubstitutionVariableIds to their parent Item.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="intervalId"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static IEnumerable<ExecutableScript>
            GetAllExecutableExpressionsForInterval(int customerId, int projectId, int intervalId, SqlContext context)
        {
            // Interval-level scripts only, so the project-wide flag is always false here.
            return GetExecutableExpressionsInternal(customerId, projectId, intervalId, false, context);
        }

        /// <summary>
        /// Gets the Screening Executable Expression (and associated VarIds) for the indiciated interval
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ExecutableScript> GetScreeningExecutableExpression(int intervalId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ExecutableScreeningExpressionsForDataEntrySelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            // Shares the same reader as the other script queries, so this procedure must return
            // the same two result sets with the same column names.
            return QueryExecutableExpressions(command, context);
        }

        /// <summary>
        /// Gets the ordered list of Variable Ids used in expressions within the Project.
        /// User Calculated Variables will always have a lower index than the referencing variable.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static HashSet<int> GetAllProjectVariableIdsUsedInExpressions(int customerId, int projectId, SqlContext context)
        {
            SqlCommand command =
                SqlUtil.CreateSqlCommand("dbo.VariableIdsForAllProjectVariablesUsedInExpressions", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // A HashSet drops duplicate ids. Because HashSet<T> does not promise enumeration
            // order, a caller should not depend on the order stated in the summary above.
            HashSet<int> ret = new HashSet<int>();

            // The inner context wraps the caller's context, so this call runs on whatever
            // connection and transaction the caller already holds.
            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ret.Add(SqlUtil.ReadIntValue(reader, "VariableId"));
                    }
                }
            }
            return ret;
        }

        #endregion //public methods
        #region

        /// <summary>
        /// Gets the Ids of all variables used in the expressions of the interval, together with the values of
        /// the variables that are external to the interval but used within its scripts.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="projectId"></param>
        /// <param name="intervalId"></param>
        /// <param name="subjectId"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static (List<DataEntryVariableValue>, HashSet<int>)
            GetAllExpressionVariableIdsAndExternalExpressionValues(int customerId, int projectId, int intervalId, int? subjectId, SqlContext context)
        {
            SqlCommand command =
                SqlUtil.CreateSqlCommand("dbo.VariableIdsInIntervalExpressionsAndExternalVariableValuesForDataEntrySelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            // A null subject id is sent as a database null rather than being left out.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));

            List<DataEntryVariableValue> variableValues = new List<DataEntryVariableValue>();
            HashSet<int> variableIds = new HashSet<int>();

            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // First result set contains variable ids used across all scripts
                    while (reader.Read())
                    {
                        variableIds.Add(SqlUtil.ReadIntValue(reader, "VariableId"));
                    }

                    // Second result set has all Variables that are external to the Interval but used
                    // within Scripts in this interval (like PatientData or Interval-level user calculated variables)
                    if (reader.NextResult())
                    {
                        while (reader.Read())
                        {
                            int variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                            int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
                            string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", false);
                            VariableType variableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));
                            DateTime lastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

                            //Construct the DataEntryVariableValue meant to represent the VariableReference.VariableValue in the Interval

                            DataEntryVariableValue dataEntryVariableValue = new DataEntryVariableValue(variableId,
                                          variableGroupId,
                                          variableType,
                                          RequiredType.NotSet);

                            // The value is parsed using the type from the same row, so a text
                            // value is turned into the typed value this variable expects.
                            dataEntryVariableValue.SetValueFromString(variableValue, variableType);
                            dataEntryVariableValue.LastUpdateDate = lastUpdateDate;

                            //Read Document Info - Only occurs when variable value string is not null
                            Guid? documentGlobalId = SqlUtil.ReadNullableGuidValue(reader, "DocumentGlobalId");
                            // Document details are read only when a document guid is present;
                            // otherwise Document stays unset and the file columns are ignored.
                            if (documentGlobalId != null)
                            {
                                CymeVik.Business.Documents.DataEntryDocument document = new CymeVik.Business.Documents.DataEntryDocument(
                                    (Guid)documentGlobalId);
                                document.FileName = SqlUtil.ReadStringValue(reader, "FileName", true);
                                document.DocumentId = SqlUtil.ReadIntValue(reader, "DocumentId");
                                // Set again after construction so the property matches the guid
                                // read from the row. The document is then reset so this load does
                                // not count as an edit.
                                document.DocumentGlobalId = (Guid)documentGlobalId;
                                dataEntryVariableValue.Document = document;
                                document.Reset();
                            }

                            // Reset has to come last, after the value, date and document are
                            // assigned. Each of those assignments can mark the value as changed,
                            // and this load is not a user edit.
                            variableValues.Add(dataEntryVariableValue.Reset()); // Call reset to set dataEntryVariableValue.HasChanged to false because this is a non-user driven population event
                        }
                    }
                }
            }

            // Tuple order is values first, then ids.
            return (variableValues, variableIds);
        }

        private static IEnumerable<ExecutableScript> GetExecutableExpressionsInternal(int customerId, int projectId, int? intervalId, bool returnAllScriptsInProject, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ExecutableExpressionsForDataEntrySelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            // The bit tells the procedure to return every script in the project and not only those
            // matching the interval id.
            command.Parameters.Add(SqlUtil.CreateBitParam("ReturnAllScriptsInProject", returnAllScriptsInProject));

            return QueryExecutableExpressions(command, context);
        }

        /// <summary>
        /// Builds the lookup key of a script from its type and id
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        private static string CreateScriptKey(string type, int id)
        {
            // Plain concatenation with no separator. For example, type "Item" and id 12 give
            // "Item12", the same key that type "Item1" with id 2 would give.
            return type + id;
        }

        /// <summary>
        /// Reads the executable scripts and their dependent variable ids returned by the command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static IEnumerable<ExecutableScript> QueryExecutableExpressions(SqlCommand command, SqlContext context)
        {
            // Scripts are keyed by type plus id so the rows in the second result set can be
            // attached to their script. Returning the dictionary's Values means callers get the
            // scripts in no promised order.
            Dictionary<string, ExecutableScript> scriptByKey = new Dictionary<string, ExecutableScript>();
            using (SqlContext innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string type = SqlUtil.ReadStringValue(reader, "Type", false);
                        // Convert is an extension on the type text and turns it into the
                        // ScriptType enum. Any text it does not recognise fails here.
                        ScriptType scriptType = type.Convert();
                        int id = SqlUtil.ReadIntValue(reader, "Id");
                        // Cast straight from the stored id. A value with no matching enum member
                        // still goes through as an unnamed number.
                        VariableGroupCategory category = (VariableGroupCategory)SqlUtil.ReadIntValue(reader, "CategoryId");
                        string executableExpression = SqlUtil.ReadStringValue(reader, "ExecutableExpression", false);
                        string executableUserDefinedFunctions = SqlUtil.ReadStringValue(reader, "ExecutableUserDefinedFunctions", false);
                        bool includeMissingValues = SqlUtil.ReadBit(reader, "IncludeMissingValues");
                        string key = CreateScriptKey(type, id);

                        // Add throws on a duplicate key, so the procedure must return each
                        // type-and-id pair only once.
                        scriptByKey.Add(key, new ExecutableScript(scriptType,
                            id,
                            category,
                            executableExpression,
                            executableUserDefinedFunctions,
                            includeMissingValues));
                    }

                    // When there is no second result set, every script keeps an empty dependency
                    // list.
                    if (reader.NextResult())
                    {
                        while (reader.Read())
                        {
                            string type = SqlUtil.ReadStringValue(reader, "Type", false);
                            int id = SqlUtil.ReadIntValue(reader, "Id");
                            int variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                            ExecutableScript expression;

                            if (scriptByKey.TryGetValue(CreateScriptKey(type, id), out expression))
                            {
                                expression.DependentVariableIds.Add(variableId);
                            }
                            else
                            {
                                // A dependency row with no matching script is logged and skipped,
                                // not treated as an error, so the rest of the load still goes
                                // ahead.
                                Logger.Error("DataEntryExpressionDAO: Could not find Expression for alias with Key " + CreateScriptKey(type, id) + " when called for " + command.FormatParametersForPrinting());
                            }
                        }
                    }
                }
            }

            return scriptByKey.Values;
        }

        #endregion
    }
}
