namespace CymeVik.Data.Dao
{
    using System.Data.SqlClient;
    using CymeVik.Data.Core;
    using CymeVik.Data.Xsd;

    /// <summary>
    /// Provides data retrieval support for the template variable group list page.
    /// </summary>
    public static class TemplateVariableGroupDAO
    {
        /// <summary>
        /// Retrieves the TemplateVariableGroup table entities for the provided category id.
        /// </summary>
        /// <param name="categoryId">Category Id to return Template Variable Groups for.</param>
        /// <returns>Set of Variable Group entities.</returns>
        public static VariableGroupLinkDataSet.VariableGroupDataTable SelectTemplateVariableGroupList(int categoryId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TemplateVariableGroupListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", categoryId, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = command;
            // The adapter opens and closes this connection itself when it is not already open.
            dataAdapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            var _dataSet = new VariableGroupLinkDataSet.VariableGroupDataTable();
            // A category with no template groups gives an empty table rather than null.
            dataAdapter.Fill(_dataSet);

            return _dataSet;
        }
    }
}
