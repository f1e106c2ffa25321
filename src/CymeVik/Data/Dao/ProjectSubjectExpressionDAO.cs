/*
 * Reads, deletes and saves a project's subject expression and its variable aliases through stored
 * procedures, using the two tables of a VariableGroupSetExpressionDataSet. SelectData opens one
 * connection, fills the expression table and then the alias table. Delete and UpdateData each run
 * inside one SqlContext and pass its transaction to every command they build. Within that
 * transaction they write the expression data first and aliases second. They can then reset
 * completion statuses for dependent variable groups, and they finish by stamping the project's
 * change-tracker date. Failures are handed to the context's HandleException.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;


#endregion

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Stateless; every method builds its own commands and adapters, so calls share nothing between
	/// them.
	/// </summary>
	public static class ProjectSubjectExpressionDAO
	{
        #region Public Methods

        /// <summary>
        /// Returns a new data set holding the expression rows for the project and, when at least
        /// one exists, that project's alias rows; with no expression the alias table is left empty.
        /// </summary>
        public static VariableGroupSetExpressionDataSet SelectData(int projectId)
        {
            
            var expressionDataSet = new VariableGroupSetExpressionDataSet();

            var connection = SqlConnectionFactory.Instance.Connection;
            // The connection is opened once here so both Fill calls run on it; a data adapter
            // leaves an already open connection open, and the finally block closes it even if a
            // fill throws.
            connection.Open();
            try
            {
                ProjectSubjectExpressionDAO.SelectExpressionData(connection, projectId, expressionDataSet);

                // With no expression row the alias query is skipped and an empty data set is
                // returned; the finally block still closes the connection.
                if (expressionDataSet.VariableGroupSetExpression.Count == 0)
                {
                    return expressionDataSet;
                }

                ProjectSubjectExpressionDAO.SelectAliasListData(connection, projectId, expressionDataSet);

                return expressionDataSet;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Deletes the project's expression through a single stored procedure call keyed by project
        /// id. It can reset the completion statuses of the given dependent variable groups and then
        /// updates the change-tracker date. Every step uses the context's transaction.
        /// </summary>
        public static void Delete(int projectId, bool setAllCompletionStatusesToUnknown, IList<int> dependentVariableGroupList)
        {
            using (var context = new SqlContext(true))
            {
                try
                {
                    var deleteCommand = ProjectSubjectExpressionDAO.CreateExpressionDeleteCommand(context.Transaction, projectId);
                    deleteCommand.ExecuteNonQuery();

                    // The dependent list is only sent when the flag is set; otherwise
                    // dependentVariableGroupList is not read at all.
                    if (setAllCompletionStatusesToUnknown)
                    {
                        ProjectSubjectExpressionDAO.SetAllEncountersToCompletionStatusesUnknown(
                            context.Connection,
                            context.Transaction,
                            projectId,
                            dependentVariableGroupList);
                    }

                    ProjectDAO.UpdateProjectSubjectExpressionChangeTrackerDate(context, projectId);
                }
                catch (Exception e)
                {
                    // Any exception from the three steps, not only SqlException, goes to the
                    // context.
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Saves pending changes in both tables of the data set in one SqlContext. The adapters
        /// pick the insert, update or delete command for each row from its row state. Rows left
        /// unchanged send nothing to the database.
        /// </summary>
        public static void UpdateData(int projectId, VariableGroupSetExpressionDataSet dataSet, bool setAllCompletionStatusesToUnknown, IList<int> dependentVariableGroupList)
        {
            using (var context = new SqlContext(true))
            {
                var expressionDataAdapter = new SqlDataAdapter();
                // Each Create method binds its command to context.Transaction, so every row
                // written by the adapter joins the same transaction.
                expressionDataAdapter.InsertCommand = ProjectSubjectExpressionDAO.CreateExpressionInsertCommand(context.Transaction);
                expressionDataAdapter.UpdateCommand = ProjectSubjectExpressionDAO.CreateExpressionUpdateCommand(context.Transaction);

                var aliasDataAdapter = new SqlDataAdapter();
                aliasDataAdapter.InsertCommand = ProjectSubjectExpressionDAO.CreateAliasInsertCommand(context.Transaction);
                aliasDataAdapter.UpdateCommand = ProjectSubjectExpressionDAO.CreateAliasUpdateCommand(context.Transaction);
                aliasDataAdapter.DeleteCommand = ProjectSubjectExpressionDAO.CreateAliasDeleteCommand(context.Transaction);

                try
                {
                    // Expression rows are written before alias rows, and the status reset and
                    // tracker date come only after both adapters finish; an exception in an
                    // earlier step skips the later ones.
                    expressionDataAdapter.Update(dataSet.VariableGroupSetExpression);
                    aliasDataAdapter.Update(dataSet.VariableGroupSetExpressionAlias);

                    if (setAllCompletionStatusesToUnknown)
                    {
                        ProjectSubjectExpressionDAO.SetAllEncountersToCompletionStatusesUnknown(
                            context.Connection,
                            context.Transaction,
                            projectId,
                            dependentVariableGroupList);
                    }

                    ProjectDAO.UpdateProjectSubjectExpressionChangeTrackerDate(context, projectId);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        #endregion
      
        #region Private Methods (Expressions)

        /// <summary>
        /// Fills the expression table from dbo.ProjectSubjectExpressionSelect on the caller's
        /// connection, which SelectData has already opened.
        /// </summary>
        private static void SelectExpressionData(SqlConnection connection, int projectId, VariableGroupSetExpressionDataSet dataSet)
        {
            var selectCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionSelect");
            selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            var expressionDataAdapter = new SqlDataAdapter();
            expressionDataAdapter.SelectCommand = selectCommand;
            expressionDataAdapter.SelectCommand.Connection = connection;

            expressionDataAdapter.Fill(dataSet.VariableGroupSetExpression);
        }

        private static SqlCommand CreateExpressionInsertCommand(SqlTransaction transaction)
        {
            var insertCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionInsert");
            ProjectSubjectExpressionDAO.AddCommonProjectSubjectExpressionInsertUpdateParameters(transaction, insertCommand);

            return insertCommand;
        }

        private static SqlCommand CreateExpressionUpdateCommand(SqlTransaction transaction)
        {
            var updateCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionUpdate");
            ProjectSubjectExpressionDAO.AddCommonProjectSubjectExpressionInsertUpdateParameters(transaction, updateCommand);

            return updateCommand;
        }

        /// <summary>
        /// Shared by the insert and update expression commands, so both procedures get the same
        /// parameter names and sizes; Expression is capped at 500 characters, while the function
        /// and executable texts use varchar(max). The parameters get no values here, so they must
        /// be filled from each row when the adapter runs.
        /// </summary>
        private static void AddCommonProjectSubjectExpressionInsertUpdateParameters(SqlTransaction transaction, SqlCommand command)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Expression", 500, false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("UserDefinedFunctions", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableExpression", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableUserDefinedFunctions", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("HasAssignments", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            // SqlCommand requires its Transaction to match the connection's open local
            // transaction; a command left without it fails when executed on that connection.
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }

        /// <summary>
        /// Unlike the adapter commands, this one gets its project id value now, because it is
        /// executed directly rather than per row.
        /// </summary>
        private static SqlCommand CreateExpressionDeleteCommand(SqlTransaction transaction, int projectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            command.Connection = transaction.Connection;
            command.Transaction = transaction;

            return command;
        }

        /// <summary>
        /// Runs dbo.ProjectSubjectExpressionSetAllDependentsToUnknown for the project, passing the
        /// dependent variable group ids as one table-valued parameter, so the whole list costs one
        /// round trip. Connection and transaction come from the caller so the call joins the
        /// caller's transaction.
        /// </summary>
        private static void SetAllEncountersToCompletionStatusesUnknown(
            SqlConnection connection,
            SqlTransaction transaction,
            int projectId,
            IList<int> dependentVariableGroupList)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionSetAllDependentsToUnknown");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateDataTableParam("VariableGroupList", dependentVariableGroupList));

            command.Connection = connection;
            command.Transaction = transaction;

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                // Only SqlException is caught here; other exception types pass straight to the
                // caller, which in Delete and UpdateData is the context's handler.
                SqlUtil.HandleSqlException(e);
            }
        }

        #endregion

        #region Private Methods (Aliases)

        /// <summary>
        /// Fills the alias table on the same open connection as SelectExpressionData; it is called
        /// only after at least one expression row was found.
        /// </summary>
        private static void SelectAliasListData(SqlConnection connection, int projectId, VariableGroupSetExpressionDataSet dataSet)
        {
            var selectCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasListSelect");
            selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            var aliasDataAdapter = new SqlDataAdapter();
            aliasDataAdapter.SelectCommand = selectCommand;
            aliasDataAdapter.SelectCommand.Connection = connection;

            aliasDataAdapter.Fill(dataSet.VariableGroupSetExpressionAlias);
        }

        private static SqlCommand CreateAliasInsertCommand(SqlTransaction transaction)
        {
            var insertCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasInsert");
            // AliasId is created with the flag set to true on insert but false on update and
            // delete, so the insert procedure's id parameter is set up differently from the
            // others.
            insertCommand.Parameters.Add(SqlUtil.CreateIntParam("AliasId", true));
            ProjectSubjectExpressionDAO.AddCommonAliasInsertUpdateParameters(transaction, insertCommand);

            return insertCommand;
        }

        private static SqlCommand CreateAliasUpdateCommand(SqlTransaction transaction)
        {
            var updateCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasUpdate");
            updateCommand.Parameters.Add(SqlUtil.CreateIntParam("AliasId", false));
            ProjectSubjectExpressionDAO.AddCommonAliasInsertUpdateParameters(transaction, updateCommand);

            return updateCommand;
        }

        /// <summary>
        /// Common alias columns for insert and update; VariableAlias is limited to 80 characters.
        /// </summary>
        private static void AddCommonAliasInsertUpdateParameters(SqlTransaction transaction, SqlCommand command)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsExternal", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, false));

            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }

        /// <summary>
        /// Deleting an alias needs only its AliasId; rows marked deleted in the alias table are
        /// removed one call per row.
        /// </summary>
        private static SqlCommand CreateAliasDeleteCommand(SqlTransaction transaction)
        {
            var deleteCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasDelete");
            deleteCommand.Parameters.Add(SqlUtil.CreateIntParam("AliasId", false));

            deleteCommand.Connection = transaction.Connection;
            deleteCommand.Transaction = transaction;

            return deleteCommand;
        }

        #endregion
    }
}
