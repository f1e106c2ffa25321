using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Utils;
using CymeVik.Data.Core;


namespace CymeVik.Business.Data.Dao.DataEntry {
    /// <summary>
    /// Data Access object for VariableMissingValue table utilized by Data Entry.
    /// </summary>
    public static class DataEntryVariableMissingValueDAO {

        #region Internal methods for Data Entry Business Entities (non-generic methods)

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableMissingValueDefinition for a single variable from the database.
        /// </summary>           
        /// <param name="variableId">The identifying variable Id of the items returned.</param>
        /// <param name="revision">The selected specific revision of the variable.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableMissingValueDefinition.</returns>
        internal static List<DataEntryVariableMissingValueDefinition> GetMissingValuesForVariable(int variableId, int? revision, SqlContext context = null) {
            // A null revision is sent as a database null, leaving the choice of revision to the
            // procedure.
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableMissingValueForDataEntryVariableSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision));

            // Retrieve the variables
            List<DataEntryVariableMissingValueDefinition> list = new List<DataEntryVariableMissingValueDefinition>();

            // The context defaults to null, so this call can run outside any caller transaction.
            using (SqlContext ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        DataEntryVariableMissingValueDefinition entity = GetMissingValueFromReader(reader);
                        list.Add(entity);
                    }
                    // The list is returned from inside the using blocks; no matching rows gives an
                    // empty list, not null.
                    return list;
                }
            }

        }

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableMissingValueDefinition from the database.
        /// </summary>           
        /// <param name="customerId">The identifying customerId value for the items returned.</param>        
        /// <param name="projectId">The identifying projectId value for the items returned.</param>
        /// <param name="currentRevisionOnly">Flag denoting whether to return only the current (most recent) revision for the variables.</param>
        /// <param name="intervalId">The identifying intervalId value for the items returned (if null, ignored).</param>
        /// <param name="activeOnly">Flag denoting whether to return only variables that are active.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableMissingValueDefinition.</returns>
        internal static List<DataEntryVariableMissingValueDefinition> GetMissingValues(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context) {
            // Unlike the variable lookup, this has no subject or encounter filter.
            return GetMissingValuesInternal(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, context);            
        }

        /// <summary>
        /// Gets a list of Business Entities - DataEntryVariableMissingValueDefinition from the database.
        /// </summary>           
        /// <param name="customerId">The identifying customerId value for the items returned.</param>        
        /// <param name="projectId">The identifying projectId value for the items returned.</param>
        /// <param name="currentRevisionOnly">Flag denoting whether to return only the current (most recent) revision for the variables.</param>
        /// <param name="intervalId">The identifying intervalId value for the items returned (if null, ignored).</param>
        /// <param name="activeOnly">Flag denoting whether to return only variables that are active.</param>
        /// <param name="context">Data context, used for transactions.</param>
        /// <returns>List of Business Entities - DataEntryVariableMissingValueDefinition.</returns>
        private static List<DataEntryVariableMissingValueDefinition> GetMissingValuesInternal(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableMissingValueForDataEntryListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly));
            // These filters match those of the variable list lookup, so both results can be loaded
            // with the same arguments.
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleDataEntry));            

            // Retrieve the variables
            List<DataEntryVariableMissingValueDefinition> list = new List<DataEntryVariableMissingValueDefinition>();

            using (SqlContext ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(cmd);

                using (SqlDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        DataEntryVariableMissingValueDefinition entity = GetMissingValueFromReader(reader);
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
        private static DataEntryVariableMissingValueDefinition GetMissingValueFromReader(SqlDataReader reader) {
            // The column names here must match the result sets of both missing value procedures.
            DataEntryVariableMissingValueDefinition missingValue = new DataEntryVariableMissingValueDefinition();
            missingValue.VariableMissingValueId = SqlUtil.ReadIntValue(reader, "VariableMissingValueId");
            missingValue.VariableId = SqlUtil.ReadIntValue(reader, "VariableId");
            missingValue.VariableIdentity = SqlUtil.ReadIntValue(reader, "VariableIdentity");
            missingValue.DisplayName = SqlUtil.ReadStringValue(reader, "DisplayName");
            missingValue.DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
            // Begin and end are read as doubles, so each missing code is a numeric range; a single
            // code would presumably have begin equal to end.
            missingValue.MissingValueBegin = SqlUtil.ReadDoubleValue(reader, "MissingValueBegin");
            missingValue.MissingValueEnd = SqlUtil.ReadDoubleValue(reader, "MissingValueEnd");

            return missingValue;
        }
        #endregion
    }
}
