using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using CymeVik.Core;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Data access functionality, for accessing data for project variables.
	/// </summary>
	public static class ProjectVariableDAO
	{
		/// <summary>
		/// Selects data for adding new data for new variable data for a project. 
		/// The values of the Variables are not selected, but instead all data in the other 6 tables are.
		/// </summary>
		/// <param name="customerId">The customerId.</param>
		/// <returns>VariableDataEntryDataSet setup for inserting new data for a new project</returns>
		public static VariableDataEntryDataSet SelectListDataForNewProject(int customerId)
		{
			// The connection is opened and closed here because SelectListData expects an already
			// open connection and never opens or closes it itself.
			SqlConnection dbConnection = SqlConnectionFactory.Instance.Connection;
			dbConnection.Open();
			try
			{
				// A null projectId makes SelectListData skip the variable-value query, so the
				// returned VariableValue table starts empty and ready for new rows.
				return SelectListData(dbConnection, customerId, null);
			}
			finally
			{
				dbConnection.Close();
			}
		}

		/// <summary>
		/// Selects list data for collecting data for a new or existing project.
		/// If projectId is specified, the existing data is also selected.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="customerId">The customer id.</param>
		/// <param name="projectId">The project id.</param>
		/// <returns>data set containing the relevant project variable data</returns>
		public static VariableDataEntryDataSet SelectListData(SqlConnection connection, int customerId, int? projectId)
		{
			// All six lookup queries take only the customer id, so the lists are the same for
			// every project of one customer; only the value query depends on the project.
			VariableDataEntryDataSet listDataSet = new VariableDataEntryDataSet();
			
			// One adapter is reused for every query. Each step swaps in a new SelectCommand and
			// attaches the shared connection before calling Fill.
			SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();

			// Select Variable List Data.
			SqlCommand selectVariableListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableListSelect");
			selectVariableListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			
			// Select Variable Group List Data.
			SqlCommand selectVariableGroupListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableGroupListSelect");
			selectVariableGroupListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			
			// Select Pick List Element List Data.
			SqlCommand selectPickListElementListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariablePickListElementListSelect");
			selectPickListElementListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

			// Select variable value missing value list data.
			SqlCommand selectVariableMissingValueListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableMissingValueListSelect");
			selectVariableMissingValueListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

			// Select variable group expression alias list data.
			SqlCommand selectVariableGroupExpressionAliasListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableGroupExpressionAliasListSelect");
			selectVariableGroupExpressionAliasListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

			// Select variable expression alias list data.
			SqlCommand selectVariableExpressionAliasListDataCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableExpressionAliasListSelect");
			selectVariableExpressionAliasListDataCommand.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

			// Select VariableValue data.
			SqlCommand selectVariableValueCommand = SqlUtil.CreateSqlCommand("dbo.ProjectVariableValueSelect");
			selectVariableValueCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));

			// Select all data.
			adapter.SelectCommand = selectVariableListDataCommand;
			adapter.SelectCommand.Connection = connection;
			// Each Fill adds rows to a table that is already in the data set, so calling this
			// twice on the same data set would add the rows again.
			adapter.Fill(listDataSet.Variable);
			
			adapter.SelectCommand = selectVariableGroupListDataCommand;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(listDataSet.VariableGroup);
			
			adapter.SelectCommand = selectPickListElementListDataCommand;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(listDataSet.VariablePickListElement);

			adapter.SelectCommand = selectVariableMissingValueListDataCommand;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(listDataSet.VariableMissingValue);

			adapter.SelectCommand = selectVariableGroupExpressionAliasListDataCommand;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(listDataSet.VariableGroupExpressionAlias);

			adapter.SelectCommand = selectVariableExpressionAliasListDataCommand;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill(listDataSet.VariableExpressionAlias);

			// Note that in this case, for performance reasons, no existing variable-values are selected when
			// creating a new project, because there are no existing variable values. When creating a new project,
			// the null value of projectId passed in indicates that no variable values should be selected
			// from the database.
			if (projectId != null)
			{
				adapter.SelectCommand = selectVariableValueCommand;
				adapter.SelectCommand.Connection = connection;
				adapter.Fill(listDataSet.VariableValue);
			}
						
			return listDataSet;
		}

		/// <summary>
		/// Updates the variable data.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="transaction">The transaction.</param>
		/// <param name="userId">The user Id of the signed in user.</param>
		/// <param name="projectId">The project id.</param>
		/// <param name="updateDataSet">The update data set.</param>
		public static void UpdateData(SqlConnection connection, SqlTransaction transaction, int userId, int projectId, VariableDataEntryDataSet updateDataSet)
		{
			// Note that all update logic must go through this central method, because otherwise updates might not be applied in the correct order.
			// For example, if the editor was allowed to delete and to insert a row with the same value of the primary key, there could be an
			// error if the delete were executed before the insert. The current architecture makes inadvertent orderings of updates much less likely to occur.

			// Execute database operations in this order:
			//		a. Insert new rows
			//		b. Update changed rows
			//		c. Delete deleted rows

			SqlCommand insert = CreateInsertCommand(connection, transaction);
			SqlCommand update = CreateUpdateCommand(connection, transaction);
			SqlCommand delete = CreateDeleteCommand(connection, transaction);

			// Only rows from non-ignored variable groups are written. The empty list means no
			// extra groups are excluded here.
			IList<VariableDataEntryDataSet.VariableValueRow> rowList = VariableDataEntryDataSetUtils.GetRowsForNonIgnoredVariableGroups(updateDataSet, new List<int>());
			List<Action> acceptActions = new List<Action>();
			try
			{
				foreach (VariableDataEntryDataSet.VariableValueRow row in rowList)
				{
					DataRowState rowState = row.RowState;
					// Unchanged and detached rows are skipped, so calling this again after a
					// successful save sends nothing to the database.
					if (rowState == DataRowState.Added || rowState == DataRowState.Modified || rowState == DataRowState.Deleted)
					{
						SetParameterValuesForUpdate(userId, projectId, row, rowState, insert, update, delete);
						VariableDataEntryDataSet.VariableValueRow writtenRow = row;

						if (rowState == DataRowState.Added)
						{
							insert.ExecuteNonQuery();
							// The insert procedure returns the stored timestamp as an output
							// parameter. It is copied back into the row so that a later update
							// sends the current value.
							var insertedDate = SqlUtil.GetDateTimeFromOutputParameter(insert, "LastUpdateDate");
							acceptActions.Add(() => writtenRow.LastUpdateDate = insertedDate);
						}
						else if (rowState == DataRowState.Modified)
						{
							update.ExecuteNonQuery();
							var updatedDate = SqlUtil.GetDateTimeFromOutputParameter(update, "LastUpdateDate");
							acceptActions.Add(() => writtenRow.LastUpdateDate = updatedDate);
						}
						else if (rowState == DataRowState.Deleted)
						{
							delete.ExecuteNonQuery();
						}
						// Rows are accepted only after every row has been written. If a later row
						// fails, the rows already written keep their pending changes, so they can
						// be sent again if the transaction is rolled back.
						acceptActions.Add(() => writtenRow.AcceptChanges());
					}
				}

				foreach (Action acceptAction in acceptActions)
				{
					acceptAction();
				}
			}
			catch (SqlException sqlEx)
			{
				// Only SqlException is passed to the handler. Any other exception reaches the
				// caller unchanged.
				SqlUtil.HandleSqlException(sqlEx);
			}
		}

		/// <summary>
		/// These three commands are built once per save and reused for every row, with only their
		/// parameter values changed. They run on the caller's connection and transaction.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectVariableValueInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
			// VariableValue is limited to 256 characters, while Memo has no fixed limit.
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo"));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			// The true flag on LastUpdateDate matches how the value is read back after execution
			// with GetDateTimeFromOutputParameter.
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;
			command.Transaction = transaction;

			return command;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection, SqlTransaction transaction)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectVariableValueUpdate");

			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo"));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;
			command.Transaction = transaction;

			return command;
		}

		private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectVariableValueDelete");

			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));

			command.Connection = connection;
			command.Transaction = transaction;

			return command;
		}

		/// <summary>
		/// Sets the parameter values for update.
		/// </summary>
		/// <param name="userId">The user Id of the signed in user..</param>
		/// <param name="projectId">The project id.</param>
		/// <param name="valueRow">The value row.</param>
		/// <param name="rowState">State of the row.</param>
		/// <param name="insert">The insert.</param>
		/// <param name="update">The update.</param>
		/// <param name="delete">The delete.</param>
		private static void SetParameterValuesForUpdate(int userId, int projectId, VariableDataEntryDataSet.VariableValueRow valueRow,
			DataRowState rowState, SqlCommand insert, SqlCommand update, SqlCommand delete)
		{
			SqlParameterCollection parameters;

			if (rowState == DataRowState.Added)
			{
				parameters = insert.Parameters;
				parameters["@ProjectId"].Value = projectId;
				parameters["@VariableId"].Value = valueRow.VariableId;
				SqlUtil.SetNullableStringParameterValue(parameters, "@VariableValue", valueRow, "VariableValue");
				SqlUtil.SetNullableStringParameterValue(parameters, "@Memo", valueRow, "Memo");
				parameters["@LastUpdateUserId"].Value = userId;
				// A new row has no stored timestamp yet, so DBNull is sent and the procedure
				// supplies the value.
				parameters["@LastUpdateDate"].Value = DBNull.Value;
			}
			else if (rowState == DataRowState.Modified)
			{
				parameters = update.Parameters;
				parameters["@ProjectId"].Value = projectId;
				parameters["@VariableId"].Value = valueRow.VariableId;
				SqlUtil.SetNullableStringParameterValue(parameters, "@VariableValue", valueRow, "VariableValue");
				SqlUtil.SetNullableStringParameterValue(parameters, "@Memo", valueRow, "Memo");
				parameters["@LastUpdateUserId"].Value = userId;
				// The update sends the timestamp loaded with the row, which the procedure can
				// compare with the stored one before it writes.
				parameters["@LastUpdateDate"].Value = valueRow.LastUpdateDate;
			}
			else if (rowState == DataRowState.Deleted)
			{
				parameters = delete.Parameters;
				parameters["@ProjectId"].Value = projectId;

				// Set the variable id to the original value of the primary key. Otherwise,
				// if the primary key field was updated, the delete would not find the correct record.
				parameters["@VariableId"].Value = DataSetUtils.GetOriginalIntValue(valueRow, "VariableId").Value;
			}
		}

		/// <summary>
		/// Writes the stored document of the variable value to the info's stream and returns the
		/// stored file name.
		/// </summary>
		public static string SelectDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectVariableValueDocumentSelect", connection);
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", info.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", info.VariableId));
			return ImageUtils.SelectDocument(command, info.Stream);
		}

		public static void AddDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info)
		{
			ImageUtils.AddVariableValueDocument(connection, "dbo.ProjectVariableValueDocument", info,
				SqlUtil.CreateIntParam("ProjectId", info.ProjectId),
				SqlUtil.CreateIntParam("VariableId", info.VariableId));
		}
	}

}
