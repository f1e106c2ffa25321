using CymeVik.Business;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    /// <summary>
    /// Data access class for the data entry pick list definition.
    /// </summary>
    /// <remarks>
    /// The variables must already be fully populated by other data access methods.  
    /// </remarks>
    public static class DataEntryVariablePickListDAO
    {
        #region Public Methods

        /// <summary>
        /// Gets a list of VariablePickListDefinitions for a specific <see cref="VariableDataEntryDefinition"/>
        /// </summary>
        /// <param name="variableId">
        /// Unique id for a variable
        /// </param>
        /// <param name="revision">
        /// Revision to match against the <see cref="VariableDataEntryDefinition"/>
        /// </param>
        /// <param name="context">
        /// Db Context 
        /// </param>
        /// <returns>
        /// List of VariablePickListDefinitions to assign to a <see cref="VariableDataEntryDefinition" />
        /// </returns>
        public static List<DataEntryVariablePickListDefinition> GetPickListsForVariable(
            int variableId,
            int? revision,
            SqlContext context = null)
        {
            // Each call builds its own command, so the parameter names below must match the stored
            // procedure's parameter names exactly; they are bound by name, not by position.
            var command = SqlUtil.CreateSqlCommand("dbo.VariablePickListElementForDataEntryVariableSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            // A null revision is passed to the procedure as a database null, and the procedure
            // decides which revision that selects.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Revision", revision));

            var picklists = new List<DataEntryVariablePickListDefinition>();

            // The context wraps any caller-supplied context, so passing one lets this read share
            // its connection and transaction; with null it works on its own.
            using (var ctx = new SqlContext(context))
            {
                ctx.IntializeCommand(command);

                // Rows are turned into definitions in the order the procedure returns them; no
                // sorting happens here, so DisplayOrder is only carried along, not applied.
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataEntryVariablePickListDefinition pickListDef = GetPickListFromReader(reader);
                        picklists.Add(pickListDef);
                    }

                    // Returning inside both using blocks still disposes the reader and then the
                    // context before the caller gets the list. When no rows match, the list is
                    // empty, never null.
                    return picklists;
                }
            }
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Gets pick list definitions
        /// </summary>
        /// <param name="customerId">
        /// Id of the customer the project belongs to
        /// </param>
        /// <param name="projectId">
        /// Id of the project to retrieve the pick lists for
        /// </param>
        /// <param name="isForDoubleDataEntry">
        /// Whether or not the result set is for a double data entry control
        /// </param>
        /// <param name="currentRevisionOnly">
        /// Whether or not to only return pick lists for the latest revision
        /// </param>
        /// <param name="intervalId">
        /// The id for a <see cref="Interval"/> which will be used to fillter
        /// <see cref="DataEntryVariablePickListDefinition"/> that correspond to the 
        /// specific <see cref="Variable"/>s within the provided <see cref="Interval"/>
        /// </param>
        /// <param name="activeOnly">
        /// Whether or not to only return active pick lists
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// Collection of pick list definition objects for the project
        /// </returns>
        internal static List<DataEntryVariablePickListDefinition> GetPickLists(int customerId, int projectId,
            bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context)
        {
            // This is a plain pass-through, so the internal signature and the private one must
            // keep the same parameter order when either one changes.
            List<DataEntryVariablePickListDefinition> pickLists = GetPickListsInternal(customerId, projectId,
                currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, context);

            return (pickLists);
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Gets pick list definitions
        /// </summary>
        /// <param name="customerId">
        /// Id of the customer the project belongs to
        /// </param>
        /// <param name="projectId">
        /// Id of the project to retrieve the pick lists for
        /// </param>
        /// <param name="isForDoubleDataEntry">
        /// Whether or not the result set is for a double data entry control
        /// </param>
        /// <param name="currentRevisionOnly">
        /// Whether or not to only return pick lists for the latest revision
        /// </param>
        /// <param name="intervalId">
        /// The id for a <see cref="Interval"/> which will be used to fillter
        /// <see cref="DataEntryVariablePickListDefinition"/> that correspond to the 
        /// specific <see cref="Variable"/>s within the provided <see cref="Interval"/>
        /// </param>
        /// <param name="activeOnly">
        /// Whether or not to only return active pick lists
        /// </param>
        /// <param name="context">
        /// Database context
        /// </param>
        /// <returns>
        /// Collection of pick list definition objects for the project
        /// </returns>
        private static List<DataEntryVariablePickListDefinition> GetPickListsInternal(int customerId, int projectId,
             bool currentRevisionOnly, int? intervalId, bool activeOnly, bool isForDoubleDataEntry, SqlContext context)
        {
            // The CustomerId, ProjectId, IntervalId and three flag parameters must line up with
            // the group query in DataEntryVariableGroupDAO, so that the pick lists loaded here
            // belong to the same groups that are loaded there.
            var command = SqlUtil.CreateSqlCommand("dbo.VariablePickListElementForDataEntryListSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("CurrentRevisionOnly", currentRevisionOnly));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateBitParam("ActiveOnly", activeOnly));
            // The parameter is named IsForDoubleEntry, not IsForDoubleDataEntry, to match the
            // procedure.
            command.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleDataEntry));

            var picklists = new List<DataEntryVariablePickListDefinition>();

            using (var ctx = new SqlContext(context))
            {
                // The command has to be initialized by the context before ExecuteReader, because
                // that is where it is given a connection to run on.
                ctx.IntializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Both the per-variable query and the project query go through the same
                        // row mapper, so both procedures must return the same column names.
                        DataEntryVariablePickListDefinition pickListDef = GetPickListFromReader(reader);
                        picklists.Add(pickListDef);
                    }

                    return picklists;
                }
            }
        }

        /// <summary>
        /// Gets a pick list definition off of the reader
        /// </summary>
        /// <param name="reader">
        /// A reader to parse to get the values off of
        /// </param>
        /// <returns>
        /// <see cref="DataEntryVariablePickListDefinition"/> parsed from the reader
        /// </returns>
        private static DataEntryVariablePickListDefinition GetPickListFromReader(SqlDataReader reader)
        {
            // Every column named here must be present in the result set, or the read fails for the
            // whole list. Both the Id and the Identity of the variable and of the element are
            // kept, so a choice can be matched either way.
            var picklist = new DataEntryVariablePickListDefinition
            {
                VariableId = SqlUtil.ReadIntValue(reader, "VariableId"),
                VariableIdentity = SqlUtil.ReadIntValue(reader, "VariableIdentity"),
                VariablePickListElementId = SqlUtil.ReadIntValue(reader, "VariablePickListElementId"),
                VariablePickListElementIdentity = SqlUtil.ReadIntValue(reader, "VariablePickListElementIdentity"),
                DisplayName = SqlUtil.ReadStringValue(reader, "DisplayName"),
                DataEntryOverride = SqlUtil.ReadStringValue(reader, "DataEntryOverride"),
                DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
                IsMissingValue = SqlUtil.ReadTinyIntAsBool(reader, "IsMissingValue"),
                VariablePickListElementValue = SqlUtil.ReadDoubleValue(reader, "VariablePickListElementValue")
            };

            return picklist;
        }

        #endregion Private Methods
    }
}
