using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Specialized Data Access Object used for retrieving and updating recoded variable value properties.   Note that this class
	/// serves as both a Data Access Object and a Data Mapper  as defined by Martin Fowler in Patterns of Enterprise Application 
	/// Architecture
	/// </summary>
	public sealed class RecodedVariableValueDAO
	{
		//
		// Constructors
		//

		private RecodedVariableValueDAO()
		{
		}

		//
		// Static methods
		//

		/// <summary>
		/// Selects the records from the RecodedVariableValue table
		/// that match the input parameter and maps the results into the dataSet.
		/// </summary>
		public static void SelectListData(SqlConnection connection, SqlInt32 dataSetId, DataSetDataSet dataSet)
		{
			//grab our stored proc
			SqlCommand sqlCommandSelect = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueListSelect");

			// Only recoded values belonging to this data set id are returned by the list
			// procedure.
			sqlCommandSelect.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

			//Map our ADO.NET Objects to our sql command
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
			sqlDataAdapter.SelectCommand = sqlCommandSelect;
			sqlDataAdapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			//Map the results to the table
			sqlDataAdapter.Fill(dataSet, dataSet.RecodedVariableValue.TableName);
            
		}

		/// <summary>
		/// Commits all changes to the dataset.  The sql commands are only executed as needed (deleted records
		/// will not attempt to execute the insert and update commands.
		/// </summary>
		public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
		{
			// One adapter carries all three commands, so a single Update call sends each row to
			// the command that matches its row state.
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
			sqlDataAdapter.InsertCommand = RecodedVariableValueDAO.CreateInsertCommand(connection);
			sqlDataAdapter.UpdateCommand = RecodedVariableValueDAO.CreateUpdateCommand(connection);
			sqlDataAdapter.DeleteCommand = RecodedVariableValueDAO.CreateDeleteCommand(connection);

			try
			{
				// Update walks the rows of the RecodedVariableValue table only; added rows run the
				// insert, modified rows the update and deleted rows the delete procedure.
				sqlDataAdapter.Update(updateDataSet, updateDataSet.RecodedVariableValue.TableName);
			}
			catch (SqlException ex)
			{
				// Any SqlException raised part way through goes to the shared handler, so rows
				// sent before the failure stay sent.
				SqlUtil.HandleSqlException(ex);
			}
		}


		/// <summary>
		/// Parameter names must match the dataset column names and the procedure arguments, since
		/// the adapter binds each parameter to the column of the same name.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandInsert = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueInsert");

			// The id is an output parameter on insert, so the key the database assigns is written
			// back into the new row.
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueId", true));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateDecimalParam("RecodedVariableValue", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateSmallIntParam("DisplayOrder", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateTinyIntParam("IsMissingValue", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			// The last update date is also an output, so the row takes the timestamp the procedure
			// sets.
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			sqlCommandInsert.Connection = connection;

            return sqlCommandInsert;
		}

		/// <summary>
		/// Same columns as the insert, but the id is an input here because it selects the row to
		/// change.
		/// </summary>
		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandUpdate = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueUpdate");

			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateDecimalParam("RecodedVariableValue", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateSmallIntParam("DisplayOrder", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateTinyIntParam("IsMissingValue", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			sqlCommandUpdate.Connection = connection;

            return sqlCommandUpdate;
		}

		/// <summary>
		/// A delete needs only the key; the other columns are not sent.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandDelete = SqlUtil.CreateSqlCommand("dbo.RecodedVariableValueDelete");

			sqlCommandDelete.Parameters.Add(SqlUtil.CreateIntParam("RecodedVariableValueId", false));

			sqlCommandDelete.Connection = connection;

            return sqlCommandDelete;
		}
	}
}
