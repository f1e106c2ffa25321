/*
 * Keeps the links between a medication and its classes. SelectListData fills a caller's table with
 * the links of one medication, and UpdateData writes back the links added to or removed from that
 * table.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	public static class MedicationClassMedicationDAO
	{
		public static MedicationDataSet.MedicationClassMedicationDataTable SelectListData(SqlConnection connection, MedicationDataSet.MedicationClassMedicationDataTable dataTable, int medicationId)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.MedicationClassMedicationListSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId, false));

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.SelectCommand = selectCommand;
			// The query runs on the factory connection, which Fill opens and closes itself; the
			// table passed in is filled and that same instance is returned.
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			adapter.Fill(dataTable);

			return dataTable;
		}

		public static void UpdateData(SqlConnection connection, MedicationDataSet.MedicationClassMedicationDataTable dataTable)
		{
			// Only insert and delete are set, so a link is added or removed but never edited; a
			// modified row makes Update throw for lack of an update command.
			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.DeleteCommand = CreateDeleteCommand(connection);

			try
			{
				adapter.Update(dataTable);
			}
			catch (SqlException ex)
			{
				SqlUtil.HandleSqlException(ex);
			}
		}

		static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.MedicationClassMedicationInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.MedicationClassMedicationDelete");

			// A link is identified only by its pair of ids, so the delete passes nothing else.
			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationClassId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));

			command.Connection = connection;

			return command;
		}
	}
}
