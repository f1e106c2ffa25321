/*
 * Reads and writes the links between intervals and variable groups. GetWhereUsed and
 * SelectIntervalsForVariableGroup take their connection from SqlConnectionFactory and open and
 * close it themselves. The other public methods run on a connection the caller supplies:
 * SelectData returns a fresh link table for one interval, and UpdateData writes that table's
 * pending changes inside the caller's transaction. When asked, UpdateData first sets
 * IgnoreAffectOnDataCompletionStatus on added and deleted rows so that the insert and delete
 * procedures receive it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	public static class IntervalVariableGroupDAO
	{
		public static IList<UsingEntityWithParent> GetWhereUsed(int intervalId, int variableGroupId)
		{
			IList<UsingEntityWithParent> usedBy = new List<UsingEntityWithParent>();

			// declare the SQL command, specify the stored procedure name and type, and add parameters
			var command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupWhereUsed");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));
			// These type ids are fixed constants, not derived from the arguments; only IntervalId
			// and VariableGroupId change between calls.
			command.Parameters.Add(SqlUtil.CreateIntParam("DataSetTypeId", 13, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("EncounterVariableValueTypeId", 24, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("EncounterVariableAuditLogTypeId", 22, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("EncounterVariableDoubleAuditLogTypeId", 23, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("FilterTypeId", 27, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionTypeId", 31, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionTypeId", 47, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTypeId", 52, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectTypeId", 50, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", 1, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("WorkspaceTypeId", 63, false));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			command.Connection = connection;

			try
			{
				// Open sits inside the try so that the finally closes the connection in every
				// case, including after the return below; when no rows come back, the list is
				// returned empty.
				connection.Open();
				using (SqlDataReader rdr = command.ExecuteReader())
				{
					while (rdr.Read())
					{
						UsingEntityWithParent usingEntity = SqlUtil.ReadUsingEntity(rdr);
						usedBy.Add(usingEntity);
					}
				}
				return usedBy;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Unlike the methods that use the factory connection, this one neither opens nor closes
		/// the connection, so the caller must pass one that is already open before ExecuteReader
		/// runs.
		/// </summary>
		public static IList<SubjectIntervalVariableGroupSummary> SelectIntervalVariableGroupsForSubjectDataEntry(SqlConnection connection, int projectId, int subjectId, bool isEnrolled)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupForSubjectSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
			selectCommand.Parameters.Add(SqlUtil.CreateBitParam("IsEnrolled", isEnrolled, false));

			IList<SubjectIntervalVariableGroupSummary> variableGroups = new List<SubjectIntervalVariableGroupSummary>();

			selectCommand.Connection = connection;

			using (SqlDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
					int? encounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId");
					int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
					int revision = SqlUtil.ReadIntValue(reader, "Revision");

					SubjectIntervalVariableGroupSummary sigvgs = new SubjectIntervalVariableGroupSummary(intervalId, encounterId, variableGroupId, revision);
					sigvgs.VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName", true);
					sigvgs.VariableGroupDisplayOrder = SqlUtil.ReadIntValue(reader, "VariableGroupDisplayOrder");
					sigvgs.DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
					// The integer is cast straight to the enum, so an id with no matching member
					// still gives a value instead of an error.
					sigvgs.DataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
					sigvgs.IsSigned = SqlUtil.ReadBit(reader, "IsSigned");
					sigvgs.RequiredVariableCount = SqlUtil.ReadIntValue(reader, "RequiredVariableCount");
					sigvgs.RewardPoints = SqlUtil.ReadIntValue(reader, "RewardPoints");
					sigvgs.RequiredVariableValueCount = SqlUtil.ReadIntValue(reader, "RequiredVariableValueCount");

					variableGroups.Add(sigvgs);
				}
			}

			return variableGroups;
		}

		public static List<int> SelectIntervalsForVariableGroup(int variableGroupId)
		{
			// Every row returned adds one id, in reader order, so an id the procedure returns
			// twice appears twice.
			List<int> intervalIds = new List<int>();

			// declare the SQL command, specify the stored procedure name and type, and add parameters
			var command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupIntervalIdSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			command.Connection = connection;
			connection.Open();

			try
			{
				// execute the command
				using (var rdr = command.ExecuteReader())
				{
					while (rdr.Read())
					{
						int intervalId = SqlUtil.ReadIntValue(rdr, "IntervalId");
						intervalIds.Add(intervalId);
					}
				}
			}
			finally
			{
				connection.Close();
			}
			
			return intervalIds;
		}

		/// <summary>
		/// Each call builds a new table, so results never merge with earlier ones; Fill opens and
		/// closes the connection itself if it was closed.
		/// </summary>
		public static VariableGroupLinkDataSet.VariableGroupDataTable SelectData(SqlConnection connection, int intervalId)
		{
			SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupSelect");

			selectCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.SelectCommand = selectCommand;
			adapter.SelectCommand.Connection = connection;

			VariableGroupLinkDataSet.VariableGroupDataTable dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			adapter.Fill(dataTable);
			return dataTable;
		}

		public static void UpdateData(SqlConnection connection, SqlTransaction transaction, VariableGroupLinkDataSet.VariableGroupDataTable dataTable, bool setAllCompletionStatusesToUnknown)
		{
			// The flag has to be set before the adapter runs because the insert and delete
			// commands read it from the rows; the update command has no such parameter, so
			// modified rows are left as they are.
			if (setAllCompletionStatusesToUnknown)
			{
				SetIgnoreAffectOnDataCompletionStatusToTrue(dataTable);
			}

			SqlDataAdapter adapter = new SqlDataAdapter();

			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			adapter.DeleteCommand = CreateDeleteCommand(connection);
			// All three commands must carry the caller's transaction, or executing them on a
			// connection with a pending transaction throws.
			adapter.InsertCommand.Transaction = transaction;
			adapter.UpdateCommand.Transaction = transaction;
			adapter.DeleteCommand.Transaction = transaction;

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
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowSubjectsToEnterData", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("RewardPoints", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IgnoreAffectOnDataCompletionStatus", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		/// <summary>
		/// The update procedure receives no IgnoreAffectOnDataCompletionStatus value, so a change
		/// to that flag on an existing row is not sent by an update.
		/// </summary>
		static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupUpdate");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowSubjectsToEnterData", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("RewardPoints", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupDelete");

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IgnoreAffectOnDataCompletionStatus", false));

			command.Connection = connection;

			return command;
		}

		static void SetIgnoreAffectOnDataCompletionStatusToTrue(VariableGroupLinkDataSet.VariableGroupDataTable dataTable)
		{
			foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataTable)
			{
				// An added row can be edited directly, so the flag simply goes into the current
				// values that the insert will read.
				if (row.RowState == DataRowState.Added)
				{
					row.IgnoreAffectOnDataCompletionStatus = true;
				}
				else if (row.RowState == DataRowState.Deleted)
				{
					// A deleted row's values cannot be read or written, so the row is first
					// restored to Unchanged with its original values, which also drops any earlier
					// edits. Example: the original flag is false; after the restore the flag is
					// set to true (Modified), accepted (Unchanged, original true), then deleted
					// again, so Update still runs the delete, now with true.
					row.RejectChanges();
					row.IgnoreAffectOnDataCompletionStatus = true;
					// AcceptChanges makes the flag part of the original values, which the delete
					// procedure reads.
					row.AcceptChanges();
					row.Delete();
				}
			}
		}
	}
}
