/*
 * Manages a customer's medication classes through stored procedures, with every public method
 * taking its connection from SqlConnectionFactory rather than from the caller. The name check runs
 * a single scalar query. The two reads return new tables filled by an adapter, Delete removes one
 * class by id with a direct command, and UpdateData writes the added and modified rows of a class
 * table. The private helpers build the write commands; only the delete command receives its id
 * value when it is created, while the insert and update parameters are created empty.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	public static class MedicationClassDAO
	{
		public static bool DoesMedicationClassNameExist(int customerId, int medicationClassIdToIgnore, string medicationClassName)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.MedicationClassDoesNameExistSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassIdToIgnore", medicationClassIdToIgnore, false));
			selectCommand.Parameters.Add(SqlUtil.CreateVarcharParam("MedicationClassName", 80, medicationClassName, false));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			selectCommand.Connection = connection;

			try
			{
				connection.Open();
				// ExecuteScalar returns the first column of the first row; only exactly 1 counts
				// as existing, so 0 or any other number gives false. The class whose id is
				// MedicationClassIdToIgnore is left out of the check.
				return (int)selectCommand.ExecuteScalar() == 1;
			}
			finally
			{
				connection.Close();
			}
		}

		public static MedicationDataSet.MedicationClassDataTable SelectListData(int customerId)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.MedicationClassListSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.SelectCommand = selectCommand;
			// Fill opens the factory connection if it is closed and closes it afterwards, so no
			// explicit Open or Close is needed here.
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			MedicationDataSet.MedicationClassDataTable dataTable = new MedicationDataSet.MedicationClassDataTable();

			adapter.Fill(dataTable);

			return dataTable;
		}

		public static MedicationDataSet.MedicationClassDataTable SelectData(int medicationClassId)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.MedicationClassSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", medicationClassId, false));

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.SelectCommand = selectCommand;
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			MedicationDataSet.MedicationClassDataTable dataTable = new MedicationDataSet.MedicationClassDataTable();

			adapter.Fill(dataTable);

			return dataTable;
		}

		public static void Delete(int medicationClassId)
		{
			var connection = SqlConnectionFactory.Instance.Connection;
			var deleteCommand = CreateDeleteCommand(connection, medicationClassId);

			// Open happens before the try, so the finally closes only a connection that actually
			// opened; an error in Open goes straight to the caller.
			connection.Open();

			try
			{
				deleteCommand.ExecuteNonQuery();
			}
			catch (SqlException ex)
			{
				// Delete failures go to SqlUtil.HandleSqlException instead of being rethrown here.
				SqlUtil.HandleSqlException(ex);
			}
			finally
			{
				connection.Close();
			}
		}

		public static void UpdateData(MedicationDataSet.MedicationClassDataTable dataTable)
		{
			var connection = SqlConnectionFactory.Instance.Connection;
			// Only insert and update commands are set, so a table holding deleted rows makes
			// Update throw for lack of a delete command; removing a class is done through Delete.
			var dataAdapter = new SqlDataAdapter
			{
				InsertCommand = CreateInsertCommand(connection),
				UpdateCommand = CreateUpdateCommand(connection)
			};

			try
			{
				// No transaction is used, so each row's command commits on its own and rows
				// written before a failing row stay written.
				dataAdapter.Update(dataTable);
			}
			catch (SqlException ex)
			{
				SqlUtil.HandleSqlException(ex);
			}
		}

		static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.MedicationClassInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("MedicationClassName", 80, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.MedicationClassUpdate");

			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("MedicationClassName", 80, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateDeleteCommand(SqlConnection connection, int medicationClassId)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.MedicationClassDelete");

			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", medicationClassId, false));

			command.Connection = connection;

			return command;
		}
	}
}
