/*
 * Loads and saves the RecodedVariableValueElement table of a DataSetDataSet through stored
 * procedures, using SqlDataAdapter for both directions. DataSetFacade calls SelectListData and
 * UpdateData last in its sequence, on its shared connection. By then the parent
 * RecodedVariableValue rows have been saved and their new ids copied onto the added element rows,
 * and those ids are what the insert and update procedures receive.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Data access object that updates the RecodedVariableValueElement table via stored procedures.
	/// </summary>
	public sealed class RecodedVariableValueElementDAO
	{
		/// <summary>
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="dataSetId"></param>
		/// <param name="dataSet"></param>
		public static void SelectListData(
			SqlConnection connection,
			SqlInt32 dataSetId,
			DataSetDataSet dataSet)
		{
			SqlCommand sqlCommand = SqlUtil.CreateSqlCommand(
				"dbo.RecodedVariableValueElementListSelect");

			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

			SqlDataAdapter dataAdapter = new SqlDataAdapter();

			dataAdapter.SelectCommand = sqlCommand;
			dataAdapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

			// Fill adds the selected rows to the RecodedVariableValueElement table of the dataset
			// passed in, so the tables DataSetFacade filled earlier stay in place.
			dataAdapter.Fill(dataSet, dataSet.RecodedVariableValueElement.TableName);
		}

		/// <summary>
		///		Saves all dataset data.
		///		Before updating, the method first checks the data and determines if 
		///		Deletes, Inserts, or Updates are needed.
		/// </summary>
		/// <param name="updateDataSet"></param>
		public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
		{
			//the connection needs to be passed in so we can add it to the insert, update, delete 
			//commands
			SqlDataAdapter dataAdapter = new SqlDataAdapter();

			// Update picks a command for each row from its RowState: added rows run the insert,
			// modified rows run the update and deleted rows run the delete, while unchanged rows
			// send nothing.
			dataAdapter.InsertCommand = CreateInsertCommand(connection);
			dataAdapter.UpdateCommand = CreateUpdateCommand(connection);
			dataAdapter.DeleteCommand = CreateDeleteCommand(connection);

			try
			{
				dataAdapter.Update(updateDataSet, updateDataSet.RecodedVariableValueElement.TableName);
			}
			catch (SqlException se)
			{
				// SQL errors from any row are passed to SqlUtil.HandleSqlException instead of
				// being thrown straight out.
				SqlUtil.HandleSqlException(se);
			}
		}

		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueElementInsert");

			// The id and LastUpdateDate are created with the flag set to true, the same flag
			// ImageUtils sets on the Pointer parameter it reads back after the insert runs.
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueElementId", true));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("VariablePickListElementId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDecimalParam("BeginValue", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDecimalParam("EndValue", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));


			sqlCommand.Connection = connection;
			return sqlCommand;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueElementUpdate");

			// Unlike the insert, the id parameter here has the flag false, and only LastUpdateDate
			// keeps it true.
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueElementId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("VariablePickListElementId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDecimalParam("BeginValue", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDecimalParam("EndValue", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));


			sqlCommand.Connection = connection;
			return sqlCommand;
		}

		private static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueElementDelete");

			// Deleting needs only the element id of the removed row.
			sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueElementId", false));

			sqlCommand.Connection = connection;
			return sqlCommand;
		}

		private RecodedVariableValueElementDAO()
		{}
	}
}
