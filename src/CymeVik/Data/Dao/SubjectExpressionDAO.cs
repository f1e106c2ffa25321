/*
 * Reads, deletes and saves one customer's subject expression together with its alias list through
 * stored procedures on a connection from SqlConnectionFactory. SelectData fills the expression
 * table first and loads aliases only if an expression row came back. UpdateData pushes expression
 * rows and then alias rows through two data adapters inside one transaction, and Delete runs a
 * single procedure keyed by customer id. Each public method opens the connection itself and closes
 * it in a finally block; the private helpers only receive that connection.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Xsd;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
	public sealed class SubjectExpressionDAO
	{
		private SubjectExpressionDAO()
		{
		}

		/// <summary>
		/// Returns null rather than an empty data set when the customer has no expression, so
		/// callers must check for null before reading tables.
		/// </summary>
		public static VariableGroupSetExpressionDataSet SelectData( int customerId )
		{
			VariableGroupSetExpressionDataSet dataSet = new VariableGroupSetExpressionDataSet();
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;

			connection.Open();
			try
			{
				// Both fills run on the connection opened above; DbDataAdapter.Fill leaves an
				// already open connection open, so it is opened and closed only once here.
				SelectExpressionData( connection, customerId, dataSet );
				if ( dataSet.VariableGroupSetExpression.Count == 0 )
				{ 
					return null;
				}
				SelectAliasListData( connection, customerId, dataSet );
				return dataSet;
			}
			finally
			{
				connection.Close();
			}
		}
		
		/// <summary>
		/// SqlExceptions go to SqlUtil.HandleSqlException while other exceptions propagate, and the
		/// connection is closed in either case.
		/// </summary>
		public static void Delete( int customerId )
		{
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			SqlCommand deleteCommand = CreateExpressionDeleteCommand( connection, customerId );

			connection.Open();
			try
			{ 
				try
				{
					deleteCommand.ExecuteNonQuery();
				}
				catch ( SqlException sqlEx )
				{
					SqlUtil.HandleSqlException( sqlEx );
				}
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Expects expression rows that are only added or modified and alias rows that are only
		/// added or deleted: the expression adapter has no DeleteCommand and the alias adapter has
		/// no UpdateCommand, and DbDataAdapter.Update throws InvalidOperationException on a row
		/// whose command is absent.
		/// </summary>
		public static void UpdateData( VariableGroupSetExpressionDataSet dataSet )
		{
			SqlTransaction transaction = null;
		
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			SqlDataAdapter expressionUpdateAdapter = new SqlDataAdapter();
			expressionUpdateAdapter.InsertCommand = CreateExpressionInsertCommand( connection );
			expressionUpdateAdapter.UpdateCommand = CreateExpressionUpdateCommand( connection );

			SqlDataAdapter aliasListUpdateAdapter = new SqlDataAdapter();
			aliasListUpdateAdapter.InsertCommand = CreateAliasInsertCommand( connection );
			aliasListUpdateAdapter.DeleteCommand = CreateAliasDeleteCommand( connection );

			connection.Open();
			try
			{
				try
				{
					// Every command is enlisted because SqlClient refuses to run a command on a
					// connection with a pending local transaction unless the command carries that
					// transaction.
					transaction = connection.BeginTransaction();
					expressionUpdateAdapter.InsertCommand.Transaction = transaction;
					expressionUpdateAdapter.UpdateCommand.Transaction = transaction;
					aliasListUpdateAdapter.InsertCommand.Transaction = transaction;
					aliasListUpdateAdapter.DeleteCommand.Transaction = transaction;

					// Expressions are saved before aliases in the same transaction, so a
					// SqlException in either step rolls both back.
					expressionUpdateAdapter.Update( dataSet, dataSet.VariableGroupSetExpression.TableName ); 
					aliasListUpdateAdapter.Update( dataSet, dataSet.VariableGroupSetExpressionAlias.TableName ); 
					
					SqlUtil.CommitTransaction( transaction );
				}
				catch ( SqlException sqlEx )
				{
					SqlUtil.RollbackTransaction( transaction );
					SqlUtil.HandleSqlException( sqlEx );
				}
			}
			finally
			{
				connection.Close();
			}		
		}

		#region Private Methods
		/// <summary>
		/// Fills the VariableGroupSetExpression table by name on the caller's connection and leaves
		/// that connection open.
		/// </summary>
		private static void SelectExpressionData( SqlConnection connection, int customerId, VariableGroupSetExpressionDataSet dataSet )
		{ 
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionSelect" );
			command.Parameters.Add( SqlUtil.CreateIntParam( "CustomerId", customerId, false ) );

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = command;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill( dataSet, dataSet.VariableGroupSetExpression.TableName );
		}

		/// <summary>
		/// Carries the same parameters as the update command, so added and modified expression rows
		/// send the same columns to their procedures.
		/// </summary>
		private static SqlCommand CreateExpressionInsertCommand( SqlConnection connection )
		{ 
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionInsert" );

			command.Parameters.Add( SqlUtil.CreateIntParam("CustomerId", false ) );
			command.Parameters.Add( SqlUtil.CreateVarcharParam("Expression", 500, false ) );
			command.Parameters.Add( SqlUtil.CreateTextParam("UserDefinedFunctions" ) );
			command.Parameters.Add( SqlUtil.CreateTextParam("ExecutableExpression") );
			command.Parameters.Add( SqlUtil.CreateTextParam("ExecutableUserDefinedFunctions" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam("LastUpdateUserId", false ) );
			command.Parameters.Add( SqlUtil.CreateDateTimeParam("LastUpdateDate", true ) );
			command.Connection = connection;

			return command;
		}

		private static SqlCommand CreateExpressionUpdateCommand( SqlConnection connection )
		{ 
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionUpdate" );

			command.Parameters.Add( SqlUtil.CreateIntParam("CustomerId", false ) );
			command.Parameters.Add( SqlUtil.CreateVarcharParam("Expression", 500, false ) );
			command.Parameters.Add( SqlUtil.CreateTextParam("UserDefinedFunctions" ) );
			command.Parameters.Add( SqlUtil.CreateTextParam("ExecutableExpression") );
			command.Parameters.Add( SqlUtil.CreateTextParam("ExecutableUserDefinedFunctions" ) );
			command.Parameters.Add( SqlUtil.CreateIntParam("LastUpdateUserId", false ) );
			command.Parameters.Add( SqlUtil.CreateDateTimeParam("LastUpdateDate", true ) );
			command.Connection = connection;

			return command;
		}

		/// <summary>
		/// The customer id is bound as a value here, unlike the adapter commands, because this
		/// command is executed directly rather than per row.
		/// </summary>
		private static SqlCommand CreateExpressionDeleteCommand( SqlConnection connection, int customerId )
		{ 
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionDelete" );
			command.Parameters.Add( SqlUtil.CreateIntParam("CustomerId", customerId, false ) );
			command.Connection = connection;
			return command;
		}

		private static void SelectAliasListData( SqlConnection connection, int customerId, VariableGroupSetExpressionDataSet dataSet )
		{ 
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionAliasListSelect" );
			command.Parameters.Add( SqlUtil.CreateIntParam( "CustomerId", customerId, false ) );

			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = command;
			adapter.SelectCommand.Connection = connection;
			adapter.Fill( dataSet, dataSet.VariableGroupSetExpressionAlias.TableName );
		}

		/// <summary>
		/// Inserting an alias sends the full alias description, while deleting one sends only
		/// AliasId.
		/// </summary>
		private static SqlCommand CreateAliasInsertCommand( SqlConnection connection )
		{
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionAliasInsert" );

			command.Parameters.Add( SqlUtil.CreateIntParam("AliasId", true ) );
			command.Parameters.Add( SqlUtil.CreateIntParam("CustomerId", false ) );
			command.Parameters.Add( SqlUtil.CreateIntParam("VariableId", false ) );
			command.Parameters.Add( SqlUtil.CreateIntParam("SystemVariableId", false ) );
			command.Parameters.Add( SqlUtil.CreateTinyIntParam("IsExternal", false ) );
			command.Parameters.Add( SqlUtil.CreateTinyIntParam("IsIntermediateVariable", false ) );
			command.Parameters.Add( SqlUtil.CreateVarcharParam("VariableAlias", 80, false ) );
			command.Connection = connection;

			return command;
		}

		private static SqlCommand CreateAliasDeleteCommand( SqlConnection connection )
		{
			SqlCommand command = SqlUtil.CreateSqlCommand( "dbo.SubjectExpressionAliasDelete" );

			command.Parameters.Add( SqlUtil.CreateIntParam("AliasId", false ) );
			command.Connection = connection;

			return command;
		}

		#endregion 
	}
}
