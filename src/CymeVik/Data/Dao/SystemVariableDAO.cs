namespace CymeVik.Data.Dao
{
    using System.Data.SqlClient;
    using CymeVik.Data.Core;
    using CymeVik.Data.Xsd;

    /// <summary>
    /// Database retrieval methods for the System Variables
    /// </summary>
    public static class SystemVariableDAO
    {
        /// <summary>
        /// Retrieves the list of Variable Groups that are System, No Category, and Global
        /// ordered by display order
        /// </summary>
        /// <returns>VariableGroupLink data set containing the Variable Group fields</returns>
        public static VariableGroupLinkDataSet SelectSystemVariableGroupList()
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SystemVariableGroupListSelect");

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = command;
            // The adapter opens and closes this connection itself when it is not already open.
            dataAdapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            var dataSet = new VariableGroupLinkDataSet();
            // Only the VariableGroup table of the returned data set is filled; its other tables
            // stay empty.
            dataAdapter.Fill(dataSet.VariableGroup);

            return dataSet;
        }

        /// <summary>
        /// Retrieves the Variables in a Variable Group from the System, No Category, Global Variable Group
        /// ordered by display order
        /// </summary>
        /// <param name="systemVariableGroupId">The Variable Group Id</param>
        /// <returns>Variable data set containing the entity fields</returns>
        public static VariableDataSet SelectSystemVariableData(int systemVariableGroupId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SystemVariableVariableGroupSelect");
            // The id is passed as a non-null int; a group with no variables gives an empty table.
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableGroupId", systemVariableGroupId, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            var dataSet = new VariableDataSet();
            // Only the Variable table of the returned data set is filled.
            dataAdapter.Fill(dataSet.Variable);

            return dataSet;
        }
    }
}
