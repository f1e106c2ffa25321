using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Specialized Data Access Object used for retrieving and updating a DataSetInputVariable's properties.   Note that this class
	/// serves as both a Data Access Object and a Data Mapper  as defined by Martin Fowler in Patterns of Enterprise Application 
	/// Architecture
	/// </summary>
	public sealed class DataSetInputVariableDAO
	{
		//
		// Constructors
		//

		private DataSetInputVariableDAO()
		{
		}

		//
		// Static methods
		//

		/// <summary>
		/// Selects the records from the DataSetInputVariable table
		/// that match the input parameter and maps the results into the dataSet.
		/// </summary>
		public static void SelectListData(SqlConnection connection, int dataSetId, DataSetDataSet dataSet)
		{
			//grab our stored proc
			SqlCommand sqlCommandSelect = SqlUtil.CreateSqlCommand("dbo.DataSetInputVariableListSelect");

			// Only input variables belonging to this data set id are loaded.
			sqlCommandSelect.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));
            
			//Map our ADO.NET Objects to our sql command
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
			sqlDataAdapter.SelectCommand = sqlCommandSelect;
            // The select runs on the connection the caller passes in.
            sqlDataAdapter.SelectCommand.Connection = connection;

			//Map the results to the appropriate table
			sqlDataAdapter.Fill(dataSet, dataSet.DataSetInputVariable.TableName);
		}

		/// <summary>
		/// Commits all changes to the dataset.  The sql commands are only executed as needed (deleted records
		/// will not attempt to execute the insert and update commands.
		/// </summary>
		public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
		{
			// The three commands share the caller's connection, so Update runs them all on that
			// one connection.
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
			sqlDataAdapter.InsertCommand = DataSetInputVariableDAO.CreateInsertCommand(connection);
			sqlDataAdapter.UpdateCommand = DataSetInputVariableDAO.CreateUpdateCommand(connection);
			sqlDataAdapter.DeleteCommand = DataSetInputVariableDAO.CreateDeleteCommand(connection);

			try
			{
				// Only the DataSetInputVariable table is sent; other tables in the same dataset
				// are left for their own DAOs.
				sqlDataAdapter.Update(updateDataSet, updateDataSet.DataSetInputVariable.TableName);
			}
			catch (SqlException ex)
			{
				// Failures go to the shared handler instead of bubbling up raw; rows sent before
				// the error are not rolled back here.
				SqlUtil.HandleSqlException(ex);
			}
		}


		/// <summary>
		/// Each parameter is bound by name to the matching dataset column, so a renamed column or
		/// argument stops that value from being sent.
		/// </summary>
		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandInsert = SqlUtil.CreateSqlCommand("dbo.DataSetInputVariableInsert");

			// The id is an output on insert, so the database's new key replaces the row's
			// temporary one.
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("DataSetInputVariableId", true));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", false));			
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalId", false));
			// The alias is capped at 5 characters; a longer value in the row will not fit this
			// parameter.
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateVarcharParam("DataSetVariableAlias", 5, false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateTinyIntParam("IsInCalculation", false));
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			// The last update date comes back from the procedure as an output value.
			sqlCommandInsert.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			sqlCommandInsert.Connection = connection;

            return sqlCommandInsert;
		}

		/// <summary>
		/// Same parameter set as the insert, with the id as input to pick the row being changed.
		/// </summary>
		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandUpdate = SqlUtil.CreateSqlCommand("dbo.DataSetInputVariableUpdate");

			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("DataSetInputVariableId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("MedicationGroupId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateVarcharParam("DataSetVariableAlias", 5, false));			
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateTinyIntParam("IsInCalculation", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			sqlCommandUpdate.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			sqlCommandUpdate.Connection = connection;

            return sqlCommandUpdate;
		}

		/// <summary>
		/// Removing a row needs only its key.
		/// </summary>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection)
		{
			SqlCommand sqlCommandDelete = SqlUtil.CreateSqlCommand("dbo.DataSetInputVariableDelete");

			sqlCommandDelete.Parameters.Add(SqlUtil.CreateIntParam("DataSetInputVariableId", false));

			sqlCommandDelete.Connection = connection;

            return sqlCommandDelete;
		}
	}
}
