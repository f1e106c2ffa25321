using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	// methods in this class should be named for the Sql Stored Procedures they execute
	// for more information see Filter
	public static class FilterVariableDAO
	{
		/// <summary>
		/// <para> Call Sql stored procedure to select all <see cref="FilterVariable"/> rows associated with the given FilterId. </para>
		/// <para> Note: The method uses a data adapter to fill the FilterVariable table of a FilterDataSet. </para>
		/// </summary>
		public static void SelectData( SqlConnection connection, int filterId, FilterDataSet dataSet )
		{
			// set up a command
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.FilterVariableListSelect" );

			// add params
			cmd.Parameters.Add( SqlUtil.CreateIntParam( "FilterId", filterId ) );

			// execute command, fill table adapter
			SqlDataAdapter da = new SqlDataAdapter();
			// Fill opens a closed connection and closes it again afterwards. An already open
			// connection is left open.
			da.SelectCommand = cmd;
			da.SelectCommand.Connection = connection;

			// Rows are added to whatever the table already holds. Existing rows are refreshed only
			// when the table has a primary key.
			da.Fill( dataSet.FilterVariable );
		}

		/// <summary>
		/// Call a Sql stored procedure to update <see cref="FilterVariable"/>.  Makes no decisions about open or closing the connection.
		/// </summary>
		public static void UpdateData( SqlConnection connection, FilterDataSet updateDataSet )
		{
			SqlDataAdapter da = new SqlDataAdapter();
			// All three commands are set because Update picks one per row by its RowState. A
			// changed row with no matching command makes Update throw.
			da.InsertCommand = CreateInsertCommand( connection );
			da.UpdateCommand = CreateUpdateCommand( connection );
			da.DeleteCommand = CreateDeleteCommand( connection );

			try
			{
				// Only SqlException is handled. A DBConcurrencyException from a command that
				// affects no rows goes on to the caller.
				da.Update( updateDataSet.FilterVariable );
			}
			catch( SqlException e ) { SqlUtil.HandleSqlException( e ); }
		}

		/// <summary>
		/// Delete ONLY from <see cref="FilterVariable"/>.
		/// </summary>
		private static SqlCommand CreateDeleteCommand( SqlConnection connection )
		{
			// set up a command
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.FilterVariableDelete" );

			// add params unique to this command
			cmd.Parameters.Add( SqlUtil.CreateIntParam( "FilterVariableId" ) );

			// The adapter runs each command on that command's own connection, so each builder must
			// set it.
			cmd.Connection = connection;

			return cmd;
		}

		private static SqlCommand CreateInsertCommand( SqlConnection connection )
		{
			// set up a command
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.FilterVariableInsert" );

			// add params unique to this command
			cmd.Parameters.Add( SqlUtil.CreateIntParam( "FilterVariableId", true ) );

			// add common parameters
			AddCommonParameters( cmd );

			cmd.Connection = connection;

			return cmd;
		}

		private static SqlCommand CreateUpdateCommand( SqlConnection connection )
		{
			// set up a command
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.FilterVariableUpdate" );

			cmd.Parameters.Add( SqlUtil.CreateIntParam( "FilterVariableId" ) );

			// add common parameters
			AddCommonParameters( cmd );

			cmd.Connection = connection;

			return cmd;
		}

		/// <summary>
		/// Insert and update share this list, so both procedures get the same columns, and a change
		/// here alters both.
		/// </summary>
		private static void AddCommonParameters( SqlCommand command )
		{
			command.Parameters.Add( SqlUtil.CreateIntParam( "FilterId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "CategoryId" ) );
			command.Parameters.Add( SqlUtil.CreateVarcharParam( "DataSetVariableAlias", 5 ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "ProjectId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "MedicationId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "MedicationGroupId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "VariableId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "SystemVariableId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "IntervalId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "OutputIntervalId" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam( "LastUpdateUserId" ) );
			command.Parameters.Add( SqlUtil.CreateDateTimeParam( "LastUpdateDate", true ) );
		}
	}
}
