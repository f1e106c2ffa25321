/*
 * Loads and saves the alias rows of one interval through stored procedures. SelectListData fills
 * the IntervalExpressionAlias table of a dataset the caller supplies, and UpdateData later sends
 * that table's pending row changes back on the caller's connection and transaction. The adapter
 * picks insert, update or delete for each row from its row state. The three private helpers build
 * those write commands and are called only from UpdateData.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	public static class IntervalExpressionAliasDAO
	{
		/// <summary>
		/// Fill appends rows into the caller's table rather than returning a new one; if the
		/// connection is closed, Fill opens it and closes it again afterwards.
		/// </summary>
		public static void SelectListData(SqlConnection connection, int intervalId, IntervalDataSet dataSet)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionAliasListSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.SelectCommand = selectCommand;
			adapter.SelectCommand.Connection = connection;

			adapter.Fill(dataSet.IntervalExpressionAlias);
		}

		public static void UpdateData(SqlConnection connection, SqlTransaction transaction, IntervalDataSet updateDataSet)
		{
			// Update runs the matching command for each Added, Modified or Deleted row and skips
			// Unchanged rows, so a table with no pending changes sends nothing to the database.
			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			adapter.DeleteCommand = CreateDeleteCommand(connection);

			// A command on a connection that has a pending local transaction must carry that
			// transaction or executing it throws, so all three commands get it.
			adapter.InsertCommand.Transaction = transaction;
			adapter.UpdateCommand.Transaction = transaction;
			adapter.DeleteCommand.Transaction = transaction;

			try
			{
				adapter.Update(updateDataSet.IntervalExpressionAlias);
			}
			catch (SqlException ex)
			{
				// Errors go to SqlUtil.HandleSqlException instead of being rethrown here, so what
				// the caller sees depends on that method.
				SqlUtil.HandleSqlException(ex);
			}
		}

		/// <summary>
		/// The insert and update commands list the same seven columns; the only difference is the
		/// flag passed for IntervalExpressionAliasId.
		/// </summary>
		static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionAliasInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionAliasId", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsExternalToInterval", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, false));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionAliasUpdate");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionAliasId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsExternalToInterval", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, false));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalExpressionAliasDelete");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionAliasId", false));

			command.Connection = connection;

			return command;
		}
	}
}
