/*
 * Reads output intervals for a group in two ways. One is a standalone IntervalDataTable from
 * dbo.OutputIntervalAsIntervalSelect; the other fills an OutputIntervalDataSet over the caller's
 * connection. That dataset's table is saved back through DataTableCommands.
 */
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao{
	public static class OutputIntervalDAO{
		/// <summary>
		/// Uses the factory connection and lets Fill open and close it, returning a new table on
		/// each call.
		/// </summary>
		public static IntervalDataSet.IntervalDataTable SelectListData(int outputIntervalGroupId){
			SqlCommand selectCmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalAsIntervalSelect");

			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", outputIntervalGroupId));

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = selectCmd;
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			IntervalDataSet.IntervalDataTable dataTable = new IntervalDataSet.IntervalDataTable();
			adapter.Fill(dataTable);

			return dataTable;
		}

		public static void SelectListData(SqlConnection connection, OutputIntervalDataSet dataSet, int outputIntervalGroupId){
			DataTableCommands.Fill(connection, null, "dbo.OutputIntervalListSelect", new[] { SqlUtil.CreateIntParam("OutputIntervalGroupId", outputIntervalGroupId) }, dataSet.OutputInterval);
		}

		/// <summary>
		/// Writes the added, changed and deleted output intervals through dbo.OutputIntervalInsert,
		/// Update and Delete.
		/// </summary>
		public static void UpdateData(SqlConnection connection, OutputIntervalDataSet dataSet){
			DataTableCommands.Update(connection, null, dataSet.OutputInterval);
		}
	}
}
