/*
 * Manages medication groups through stored procedures. It copies a group and returns the new id,
 * lists a project's groups as a typed table or as MedicationGroupImpl objects, looks up a group's
 * data export name, deletes a group, and writes rows back with insert and update templates.
 * SelectData and UpdateData act on the MedicationGroup table of a MedicationGroupDataSet over the
 * caller's connection. That is the same dataset whose MedicationGroupMedication table
 * MedicationGroupMedicationDAO fills and saves. The other public methods take a connection from
 * SqlConnectionFactory; SelectListData leaves opening and closing to Fill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

using CymeVik.Business.MedicationsNS;

namespace CymeVik.Data.Dao {
	public static class MedicationGroupDAO{

		/// <summary>
		/// Runs dbo.MedicationGroupCopy for the customer, the group and the acting user, then
		/// returns the NewMedicationGroupId parameter read back after execution.
		/// </summary>
		public static int? Copy(int userId, int customerId, int medicationGroupId) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupCopy");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", medicationGroupId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("NewMedicationGroupId", medicationGroupId, true));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();
				cmd.ExecuteNonQuery();
				int? returnValue = SqlUtil.GetNullableIntFromOutputParameter(cmd, "NewMedicationGroupId");
				return returnValue;
			} catch (SqlException e){
				SqlUtil.HandleSqlException(e);
			} finally {
				connection.Close();
			}
			return null;
		}

		/// <summary>
		/// Fill opens the closed factory connection itself and closes it afterwards, and the result
		/// is a new table on each call.
		/// </summary>
		public static MedicationGroupDataSet.MedicationGroupDataTable SelectListData(int projectId){
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupListSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			MedicationGroupDataSet.MedicationGroupDataTable dataTable = new MedicationGroupDataSet.MedicationGroupDataTable();
			adapter.Fill(dataTable);

			return dataTable;
		}

		/// <summary>
		/// Fills only dataSet.MedicationGroup on the caller's connection and returns nothing.
		/// MedicationGroupMedicationDAO.SelectListData fills the member table of the same dataset.
		/// </summary>
		public static void SelectData(SqlConnection connection, MedicationGroupDataSet dataSet, int medicationGroupId){
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", medicationGroupId));

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = connection;

			adapter.Fill(dataSet.MedicationGroup);
		}

		/// <summary>
		/// Builds one MedicationGroupImpl per row. The reader closes at the end of its using block,
		/// before the finally block closes the connection.
		/// </summary>
		public static List<IMedicationGroup> GetAllProjectMedicationGroups(int projectId) {

			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupAllForProjectSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();

				List<IMedicationGroup> results = new List<IMedicationGroup>();
				using (SqlDataReader rdr = cmd.ExecuteReader()) {

					while (rdr.Read()) {

						Int32 medicationGroupId = rdr.GetInt32(rdr.GetOrdinal("MedicationGroupId"));
						// GetString throws on NULL, so MedicationGroupName, DataExportName and
						// UnitOfMeasure must be non-null. Description alone goes through
						// SqlUtil.ReadStringValue.
						string medicationGroupName = rdr.GetString(rdr.GetOrdinal("MedicationGroupName"));
						string description = SqlUtil.ReadStringValue(rdr, "Description", false);
						string dataExportName = rdr.GetString(rdr.GetOrdinal("DataExportName"));
						string unitOfMeasure = rdr.GetString(rdr.GetOrdinal("UnitOfMeasure"));

						results.Add(new MedicationGroupImpl(medicationGroupId, medicationGroupName, description, dataExportName, unitOfMeasure));
					}
				}
				return results;
			} finally {
				connection.Close();
			}
		}

		public static string GetDataExportName(int medicationGroupId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupDataExportNameSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", medicationGroupId));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;

			try {
				connection.Open();
				// When the procedure yields no row, ExecuteScalar returns null, which the cast
				// passes through.
				string dataExportName = (string)cmd.ExecuteScalar();
				return dataExportName;
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// Open is inside the try here, so an SqlException from opening also goes to
		/// SqlUtil.HandleSqlException.
		/// </summary>
		public static void Delete(int medicationGroupId) {
			var connection = SqlConnectionFactory.Instance.Connection;
			var cmd = CreateDeleteCommand(connection, medicationGroupId);

			try {
				connection.Open();
				cmd.ExecuteNonQuery();
			} catch (SqlException e) {
				SqlUtil.HandleSqlException(e);
			} finally {
				connection.Close();
			}
		}
	
		/// <summary>
		/// Writes added and modified MedicationGroup rows only. No DeleteCommand is set, and
		/// removal goes through Delete.
		/// </summary>
		public static void UpdateData(SqlConnection connection, MedicationGroupDataSet updateDataSet) {
			var adapter = new SqlDataAdapter();
			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			try {
				adapter.Update(updateDataSet.MedicationGroup);
			} catch (SqlException e) {
				SqlUtil.HandleSqlException(e);
			}
		}

		/// <summary>
		/// This is a template without values that adapter.Update runs once per added row. It
		/// matches the update template except for the procedure name and the true flag on
		/// MedicationGroupId. MedicationGroupName is 80 wide here, against 120 for a medication's
		/// TradeName.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection){
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", true));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("MedicationGroupName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("UnitOfMeasure", 20));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;
			return cmd;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupUpdate");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("MedicationGroupName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("UnitOfMeasure", 20));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;
			return cmd;
		}

        private static SqlCommand CreateDeleteCommand(SqlConnection connection, int medicationGroupId) {
            var cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupDelete");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", medicationGroupId));

            cmd.Connection = connection;

            return cmd;
        }
	}
}
