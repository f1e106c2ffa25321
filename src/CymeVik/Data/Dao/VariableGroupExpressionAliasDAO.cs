/*
 * Loads and saves the expression-alias rows of one variable group through stored procedures,
 * working on the VariableGroupExpressionAlias table of a VariableGroupLinkDataSet. SelectListData
 * fills that table for a group identity. Saving is split in two: DeleteData walks the deleted rows
 * and runs the delete procedure by hand, and UpdateData hands only added and modified rows to a
 * SqlDataAdapter. Because UpdateData never touches deleted rows, a full save needs both calls
 * inside the caller's transaction, or pending deletions are never sent. The private factories
 * build one command per procedure and attach the connection, and the transaction too for insert
 * and update.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Data.Dao
{
    public static class VariableGroupExpressionAliasDAO
    {
        /// <summary>
        /// Fill opens the connection if it is closed and closes it again afterwards. It adds rows
        /// to whatever the table already holds, and merges rows by primary key if the typed table
        /// defines one.
        /// </summary>
        public static void SelectListData (SqlConnection connection, int variableGroupIdentity,
                                           VariableGroupLinkDataSet dataSet)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionAliasListSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity", variableGroupIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill (dataSet.VariableGroupExpressionAlias);
        }



        /// <summary>
        /// Every delete shares the CategoryId and ProjectId of the dataset's first VariableGroup
        /// row, so that table must hold at least one row or the [0] index throws. A null ProjectId
        /// is sent as DBNull.Value.
        /// </summary>
        public static void DeleteData (SqlConnection connection, SqlTransaction transaction,
                VariableGroupLinkDataSet updateDataSet)
        {
            VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = updateDataSet.VariableGroup [0];
            int categoryId = variableGroupRow.CategoryId;
            object projectId = variableGroupRow.IsProjectIdNull() ? DBNull.Value : (object) variableGroupRow.ProjectId;
            SqlCommand deleteCommand = CreateDeleteCommand (connection);
            deleteCommand.Transaction = transaction;
            // Deleted rows expose no current values, so each parameter below reads the Original
            // version. Select returns an array snapshot, so the AcceptChanges inside the loop,
            // which removes each deleted row from the table, does not disturb the iteration.
            DataRow [] dataRows = updateDataSet.VariableGroupExpressionAlias.Select ("", "", DataViewRowState.Deleted);

            try
            {
                foreach (DataRow dataRow in dataRows)
                {
                    deleteCommand.Parameters ["@VariableGroupExpressionAliasId"].Value = dataRow ["VariableGroupExpressionAliasId", DataRowVersion.Original];
                    deleteCommand.Parameters ["@ProjectId"].Value = projectId;
                    deleteCommand.Parameters ["@VariableId"].Value = dataRow ["VariableId", DataRowVersion.Original];
                    deleteCommand.Parameters ["@IsExternalToVariableGroup"].Value = dataRow ["IsExternalToVariableGroup", DataRowVersion.Original];
                    deleteCommand.Parameters ["@IsIntermediateVariable"].Value = dataRow ["IsIntermediateVariable", DataRowVersion.Original];
                    deleteCommand.Parameters ["@CategoryId"].Value = categoryId;
                    deleteCommand.ExecuteNonQuery ();
                    // Marks this row as sent at once. If a later row fails, the rows already
                    // processed are gone from the table, while the remaining ones keep their
                    // Deleted state.
                    dataRow.AcceptChanges ();
                }
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException (ex);
            }
        }



        /// <summary>
        /// Only Added and ModifiedCurrent rows are passed, so the adapter needs no DeleteCommand
        /// and deleted rows are left for DeleteData. With no such rows, Update sends nothing.
        /// </summary>
        public static void UpdateData (SqlConnection connection, SqlTransaction transaction,
                VariableGroupLinkDataSet updateDataSet)
        {
            SqlDataAdapter dataAdapter = new SqlDataAdapter ();
            dataAdapter.InsertCommand = CreateInsertCommand (connection, transaction);
            dataAdapter.UpdateCommand = CreateUpdateCommand (connection, transaction);
            DataRow [] dataRows = updateDataSet.VariableGroupExpressionAlias.Select ("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent);

            try
            {
                // For each row the adapter runs InsertCommand or UpdateCommand according to the
                // row state, and accepts the row's changes when that succeeds.
                dataAdapter.Update (dataRows);
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException (ex);
            }
        }



        private static SqlCommand CreateInsertCommand (SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionAliasInsert");

            // The insert and update commands take the same seven parameters. They differ only in
            // the procedure called and in the flag passed for VariableGroupExpressionAliasId,
            // which is true here and false in CreateUpdateCommand.
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupExpressionAliasId", true));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableId"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("SystemVariableId"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsExternalToVariableGroup"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsIntermediateVariable"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("VariableAlias", 80));

            command.Connection = connection;
            command.Transaction = transaction;

            return command;
        }



        private static SqlCommand CreateUpdateCommand (SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionAliasUpdate");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupExpressionAliasId", false));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableId"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("SystemVariableId"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsExternalToVariableGroup"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsIntermediateVariable"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("VariableAlias", 80));

            command.Connection = connection;
            command.Transaction = transaction;

            return command;
        }



        /// <summary>
        /// Unlike the insert and update factories, this one sets no transaction; DeleteData assigns
        /// it after creating the command.
        /// </summary>
        private static SqlCommand CreateDeleteCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionAliasDelete");
			
#pragma warning disable 618
			// CS0618, the compiler warning for use of a member marked Obsolete, is switched off
			// for this call only.
			command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupExpressionAliasId"));
#pragma warning restore 618
            command.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableId"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsExternalToVariableGroup"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsIntermediateVariable"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("CategoryId"));
			
            command.Connection = connection;

            return command;
        }
    }
}
