/*
 * Loads a project's stratification factors into a RandomizationDataSet and writes them back. Its
 * write commands are set up through a SqlContext rather than a bare connection.
 */
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao {
	public static class StratificationFactorDAO {
		/// <summary>
		/// Fills the StratificationFactor table of the passed dataset and returns that same
		/// dataset.
		/// </summary>
		public static RandomizationDataSet SelectData(SqlConnection connection, int projectId, RandomizationDataSet dataSet) {
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.StratificationFactorListSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

			var adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(dataSet.StratificationFactor);

			return dataSet;
		}

		/// <summary>
		/// Only added and deleted rows have commands here. SqlException is not caught and reaches
		/// the caller, unlike the other DAOs' UpdateData.
		/// </summary>
		public static void UpdateData(SqlContext context, RandomizationDataSet updateDataSet) {
			var adapter = new SqlDataAdapter();
			adapter.InsertCommand = CreateInsertCommand(context);
			adapter.DeleteCommand = CreateDeleteCommand(context);
			adapter.Update(updateDataSet.StratificationFactor);
		}

		private static SqlCommand CreateInsertCommand(SqlContext context) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.StratificationFactorInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			context.InitializeCommand(cmd);

			return cmd;
		}

		/// <summary>
		/// A row is addressed by ProjectId and VariableId alone, and CategoryId is sent only on
		/// insert.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlContext context) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.StratificationFactorDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));

			context.InitializeCommand(cmd);

			return cmd;
		}
	}
}
