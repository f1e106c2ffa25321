/*
 * Reads and writes medication records through stored procedures. The lookups run a command on a
 * connection from SqlConnectionFactory and close it in a finally block. The list methods either
 * fill a typed MedicationDataSet table or build MedicationImpl objects. UpdateData pushes a
 * table's added and changed rows back through the insert and update command templates built by the
 * private factories. SelectData and UpdateData work on the caller's connection and leave its
 * lifetime to the caller, while the other public methods get their own. SqlException from Delete
 * and UpdateData goes to SqlUtil.HandleSqlException, and the read methods let it propagate.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using CymeVik.Business.MedicationsNS;

namespace CymeVik.Data.Dao {
	public static class MedicationDAO {

		/// <summary>
		/// Runs dbo.MedicationGetIdFromTradeNameSelect with the customer, an optional id to leave
		/// out and the trade name. It returns the MedicationId parameter read back after execution,
		/// so the caller must handle a null result.
		/// </summary>
		public static int? SelectMedicationIdFromTradeName(int customerId, int? medicationIdToIgnore, string tradeName) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGetIdFromTradeNameSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("MedicationIdToIgnore", medicationIdToIgnore));
			// The size 120 matches the TradeName size used by the insert and update templates
			// below.
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("TradeName", 120, tradeName));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("MedicationId", null, true));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();
				cmd.ExecuteNonQuery();
				int? returnValue = SqlUtil.GetNullableIntFromOutputParameter(cmd, "MedicationId");
				return returnValue;
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// Fills the caller's table on the caller's connection and returns that same instance. Fill
		/// adds to any rows already there, so one table can collect several medications. If the
		/// connection is closed, Fill opens it and closes it again afterwards.
		/// </summary>
		public static MedicationDataSet.MedicationDataTable SelectData(SqlConnection connection, MedicationDataSet.MedicationDataTable dataTable, int medicationId) {
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.MedicationSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId));

			var adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(dataTable);

			return dataTable;
		}

		/// <summary>
		/// Never opens the connection itself: SqlDataAdapter.Fill opens a closed connection and
		/// closes it when done, so no try/finally is used here.
		/// </summary>
		public static MedicationDataSet.MedicationDataTable SelectListData(int customerId, bool includeHasDataFlag) {
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.MedicationListSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			selectCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeHasDataFlag", includeHasDataFlag));

			var adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			var dataTable = new MedicationDataSet.MedicationDataTable();
			adapter.Fill(dataTable);

			return dataTable;
		}

		/// <summary>
		/// The list is built inside the try, so the reader's using block closes the reader before
		/// the finally block closes the connection.
		/// </summary>
		public static List<IMedication> GetAllProjectMedications(int projectId) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationAllForProjectSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();

				List<IMedication> results = new List<IMedication>();
				using (SqlDataReader rdr = cmd.ExecuteReader()) {

					while (rdr.Read()) {

						// GetString throws on a NULL column, so TradeName, GenericName,
						// UnitOfMeasure and DataExportName must be non-null. Only Description goes
						// through SqlUtil.ReadStringValue.
						int medicationId = rdr.GetInt32(rdr.GetOrdinal("MedicationId"));
						string tradeName = rdr.GetString(rdr.GetOrdinal("TradeName"));
						string genericName = rdr.GetString(rdr.GetOrdinal("GenericName"));
						string description = SqlUtil.ReadStringValue(rdr, "Description", false);
						string unitOfMeasure = rdr.GetString(rdr.GetOrdinal("UnitOfMeasure"));
						string dataExportName = rdr.GetString(rdr.GetOrdinal("DataExportName"));

						// The constructor takes genericName before tradeName and dataExportName
						// before unitOfMeasure, an order unlike the reads above.
						results.Add(new MedicationImpl(medicationId, genericName, tradeName, description, dataExportName, unitOfMeasure));
					}
				}
				return results;
			} finally {
				connection.Close();
			}
		}

		public static string GetDataExportName(int medicationId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationDataExportNameSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();
				// ExecuteScalar returns null when the procedure yields no row, and the cast then
				// gives a null name.
				string dataExportName = (string)cmd.ExecuteScalar();
				return dataExportName;
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// Open sits before the try, so a failure to open propagates directly and only execution
		/// errors reach SqlUtil.HandleSqlException.
		/// </summary>
		public static void Delete(int medicationId) {
			var connection = SqlConnectionFactory.Instance.Connection;
			var cmd = CreateDeleteCommand(connection, medicationId);
			connection.Open();
			try {
				cmd.ExecuteNonQuery();
			} catch (SqlException e) {
				SqlUtil.HandleSqlException(e);
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// Sends added rows through dbo.MedicationInsert and modified rows through
		/// dbo.MedicationUpdate on the caller's connection. No DeleteCommand is set, and removal
		/// goes through Delete instead.
		/// </summary>
		public static void UpdateData(SqlConnection connection, MedicationDataSet.MedicationDataTable dataTable) {
			var adapter = new SqlDataAdapter();
			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			try {
				adapter.Update(dataTable);
			} catch (SqlException e) {
				SqlUtil.HandleSqlException(e);
			}
		}

		/// <summary>
		/// The parameters get no values here, because adapter.Update runs this template once per
		/// added row. It differs from the update template only in the procedure name and the extra
		/// true flag on MedicationId.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", true));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId"));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("TradeName", 120));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("GenericName", 120));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("UnitOfMeasure", 20));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;

			return cmd;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationUpdate");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId"));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("TradeName", 120));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("GenericName", 120));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("UnitOfMeasure", 20));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;

			return cmd;
		}

		/// <summary>
		/// Unlike the insert and update templates, this one carries its value, because Delete runs
		/// it directly rather than through an adapter.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection, int medicationId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId));

			cmd.Connection = connection;

			return cmd;
		}
	}
}
