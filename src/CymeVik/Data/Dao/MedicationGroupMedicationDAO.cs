/*
 * Loads and saves the medication rows of a medication group, held in the MedicationGroupMedication
 * table of a MedicationGroupDataSet, always over a connection the caller supplies. Unlike the
 * medication and group DAOs, its UpdateData sets insert, update and delete templates. One
 * adapter.Update call therefore writes the table's added, changed and removed rows together.
 */
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao {
	public static class MedicationGroupMedicationDAO {

		/// <summary>
		/// Fill adds the group's member rows to the dataset alongside whatever
		/// MedicationGroupDAO.SelectData loaded into its MedicationGroup table.
		/// </summary>
		public static void SelectListData(SqlConnection connection, MedicationGroupDataSet dataSet, int medicationGroupId) {
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupMedicationListSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", medicationGroupId));

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = connection;

			adapter.Fill(dataSet.MedicationGroupMedication);

		}

		/// <summary>
		/// SqlException from the update goes to SqlUtil.HandleSqlException rather than straight to
		/// the caller.
		/// </summary>
		public static void UpdateData(SqlConnection connection, MedicationGroupDataSet updateDataSet) {
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			adapter.DeleteCommand = CreateDeleteCommand(connection);
			try {
				adapter.Update(updateDataSet.MedicationGroupMedication);
			} catch (SqlException e) {
				SqlUtil.HandleSqlException(e);
			}
		}

		private static SqlCommand CreateInsertCommand(SqlConnection connection) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupMedicationInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId"));
			cmd.Parameters.Add(SqlUtil.CreateDecimalParam("Multiplier"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;
			return cmd;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupMedicationUpdate");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId"));
			cmd.Parameters.Add(SqlUtil.CreateDecimalParam("Multiplier"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			cmd.Connection = connection;
			return cmd;
		}

		/// <summary>
		/// The delete passes only MedicationGroupId and MedicationId, so a member row is addressed
		/// by that pair. Multiplier is sent only by insert and update.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.MedicationGroupMedicationDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId"));

			cmd.Connection = connection;
			return cmd;
		}
	}
}
