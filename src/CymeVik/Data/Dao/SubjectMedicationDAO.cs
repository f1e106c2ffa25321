/*
 * Reads, checks and saves subject medication records through stored procedures. DoesMatchExist and
 * the two select methods each pass their arguments as parameters and return either a flag or a
 * typed table. UpdateData hands a whole typed data set to a data adapter whose insert and update
 * commands come from the private factory methods. Delete runs a command from CreateDeleteCommand
 * inside a SqlContext. Connections come from SqlConnectionFactory.Instance, and the one method
 * that opens its connection explicitly closes it in a finally block.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using System;
using System.Data.SqlClient;

namespace CymeVik.Data.Dao
{
	public static class SubjectMedicationDAO
	{
		/// <summary>
		/// Asks the database whether a medication record for the subject matches every given field;
		/// a null end date or route is sent through the nullable parameter helpers. The method
		/// returns true only when the scalar result is exactly 1, so 0, 2 or any other integer
		/// gives false.
		/// </summary>
		public static bool DoesMatchExist(
			int subjectId,
			int medicationId,
			DateTime beginDate,
			DateTime? endDate,
			double dose,
			double timesPerDay,
			int? administrationRouteId)
		{
			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectMedicationDoesMatchExist");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId));
			selectCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("BeginDate", beginDate));
			selectCommand.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EndDate", endDate));
			selectCommand.Parameters.Add(SqlUtil.CreateDecimalParam("Dose", dose));
			selectCommand.Parameters.Add(SqlUtil.CreateDecimalParam("TimesPerDay", timesPerDay));
			selectCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("AdministrationRouteId", administrationRouteId));

			var connection = SqlConnectionFactory.Instance.Connection;
			selectCommand.Connection = connection;

			try
			{
				connection.Open();
				// The cast needs the first column of the first row to be an int; a null or
				// non-integer result throws here rather than returning false.
				var innerResultValue = ((int) selectCommand.ExecuteScalar());
				return innerResultValue == 1;
			}
			finally
			{
				// This runs even when execution or the cast throws, so the factory connection is
				// not left open.
				connection.Close();
			}
		}
		/// <summary>
		/// Fill opens and closes a closed connection itself, which is why no Open or Close appears
		/// here. A subject with no rows yields an empty table, not null.
		/// </summary>
		public static SubjectMedicationDataSet.SubjectMedicationDataTable SelectListData(int subjectId)
		{
			var selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectMedicationListSelect");
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

			var da = new SqlDataAdapter();
			da.SelectCommand = selectCommand;
			da.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			var dataTable = new SubjectMedicationDataSet.SubjectMedicationDataTable();
			da.Fill(dataTable);
			return dataTable;
		}
		/// <summary>
		/// A whole data set is returned, but only its SubjectMedication table is filled.
		/// </summary>
		public static SubjectMedicationDataSet SelectData(int subjectMedicationId)
		{
			var selectCommand = SqlUtil.CreateSqlCommand(
				"dbo.SubjectMedicationSelect");
			var subjectMedicationIdParam = SqlUtil.CreateIntParam("SubjectMedicationId", subjectMedicationId);
			selectCommand.Parameters.Add(subjectMedicationIdParam);

			var da = new SqlDataAdapter();
			da.SelectCommand = selectCommand;
			da.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			var dataSet = new SubjectMedicationDataSet();
			da.Fill(dataSet.SubjectMedication);
			return dataSet;
		}

		/// <summary>
		/// The user id comes first here but second in CreateDeleteCommand, and this call swaps them
		/// into place, so a reordering of either signature must be matched here.
		/// </summary>
		public static void Delete(int updateUserId, int subjectMedicationId, string changeReason, bool rollback)
		{
			var command = CreateDeleteCommand(subjectMedicationId, updateUserId, changeReason, rollback);
			using (var context = new SqlContext())
			{
				// CreateDeleteCommand attaches no connection, and the command is handed to the
				// context before ExecuteNonQuery.
				context.InitializeCommand(command);
				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					// Every exception type, not only SqlException, goes to the context, and the
					// context decides whether it is rethrown.
					context.HandleException(e);
				}
			}
		}

		/// <summary>
		/// The adapter sends each Added row of the SubjectMedication table through the insert
		/// command and each Modified row through the update command. Both commands share one
		/// factory connection, which Update opens and closes as needed.
		/// </summary>
		public static void UpdateData(SubjectMedicationDataSet updateDataSet)
		{
			var connection = SqlConnectionFactory.Instance.Connection;
			var da = new SqlDataAdapter();
			da.InsertCommand = CreateInsertCommand(connection);
			da.UpdateCommand = CreateUpdateCommand(connection);
			try
			{
				da.Update(updateDataSet.SubjectMedication);
			}
			catch (SqlException e)
			{
				// Only SqlException is routed to the helper; other exceptions from Update
				// propagate unchanged.
				SqlUtil.HandleSqlException(e);
			}
		}

		/// <summary>
		/// These are the insert procedure's parameters. Unlike the update command there is no
		/// ChangeReason, and the boolean passed to the helpers is true only for SubjectMedicationId
		/// and LastUpdateDate.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			var insertCmd = SqlUtil.CreateSqlCommand("dbo.SubjectMedicationInsert", null, null);
			insertCmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectMedicationId", true));
			insertCmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId",false));
			insertCmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId",false));
			insertCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("BeginDate",false));
			insertCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("EndDate",false));
			insertCmd.Parameters.Add(SqlUtil.CreateDecimalParam("Dose",false));
			insertCmd.Parameters.Add(SqlUtil.CreateDecimalParam("TimesPerDay",false));
			insertCmd.Parameters.Add(SqlUtil.CreateIntParam("AdministrationRouteId",false));
			insertCmd.Parameters.Add(SqlUtil.CreateVarcharParam("Indication", 250, false));
			insertCmd.Parameters.Add(SqlUtil.CreateVarcharParam("Note", 500, false));
			insertCmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId",false));
			insertCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate",true));
			insertCmd.Connection = connection;
			return insertCmd;
		}

		/// <summary>
		/// Same columns as the insert plus ChangeReason (up to 3000 characters). Here
		/// SubjectMedicationId is passed false, so the boolean is true only for LastUpdateDate.
		/// </summary>
		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			var selectCmd = SqlUtil.CreateSqlCommand("dbo.SubjectMedicationUpdate", null, null);
			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectMedicationId", false));
			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
			selectCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("BeginDate", false));
			selectCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("EndDate", false));
			selectCmd.Parameters.Add(SqlUtil.CreateDecimalParam("Dose", false));
			selectCmd.Parameters.Add(SqlUtil.CreateDecimalParam("TimesPerDay", false));
			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("AdministrationRouteId", false));
			selectCmd.Parameters.Add(SqlUtil.CreateVarcharParam("Indication", 250, false));
			selectCmd.Parameters.Add(SqlUtil.CreateVarcharParam("Note", 500, false));
			selectCmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, false));
			selectCmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			selectCmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
			selectCmd.Connection = connection;
			return selectCmd;
		}

		/// <summary>
		/// The parameter values are fixed when the command is built, and no connection is set.
		/// Rollback is sent as a bit alongside the user id and the reason.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(int subjectMedicationId, int userId, string changeReason, bool rollback)
		{
			var cmd = SqlUtil.CreateSqlCommand("dbo.SubjectMedicationDelete");
			cmd.Parameters.Add(
				SqlUtil.CreateIntParam("SubjectMedicationId", subjectMedicationId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("Rollback", rollback));

			return cmd;
		}
	}
}
