using System.Data.SqlClient;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Methods in this class should be named for the Sql Stored Procedures they execute.
	/// </summary>
	// NOTE:  this dao is not associated with a table
	public static class EntityDAO
	{
		/// <summary>
		/// Determine if the given name matches any data export name of the given entity type in the given project.
		/// <para> Match determined by case insensitive comparison. E.g., if 'Future Value' exists and the name is 'FutureValue', that is a match. </para>
		/// <para> Leave variableGroupIdToIgnore null if entityType is not DataSetExportableEntityType.Variable. </para>
		/// <para> Leave context null if the method will stand alone; method can also be used within a transactional context. </para>
		/// </summary>
		public static CodeMatchResult DoesDataExportNameExist(
			int customerId, int? projectId, int? variableGroupIdToIgnore, int entityIdToIgnore, DataSetExportableEntityType entityType, string dataExportName, SqlContext context )
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand( "dbo.A_EntityDoesDataExportNameExist" );

			cmd.Parameters.Add( SqlUtil.CreateIntParam( "CustomerId", customerId ) );
			cmd.Parameters.Add( SqlUtil.CreateNullableIntParam( "ProjectId", projectId ) );
			cmd.Parameters.Add( SqlUtil.CreateNullableIntParam( "VariableGroupIdToIgnore", variableGroupIdToIgnore ) );
			cmd.Parameters.Add( SqlUtil.CreateIntParam( "EntityIdToIgnore", entityIdToIgnore ) );
			// The enum goes in as its integer value and is cast back the same way below, so enum
			// values must match the entity type ids the procedure uses.
			cmd.Parameters.Add( SqlUtil.CreateIntParam( "EntityTypeId", (int) entityType ) );

			cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "DataExportName", 80, dataExportName ) );

			// These three are read back after execution. The two names use the same 80 length as
			// DataExportName.
			cmd.Parameters.Add( SqlUtil.CreateNullableIntParam( "EntityTypeIdOfMatch", null, true ) );
			cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "EntityNameOfMatch", 80, true ) );
			cmd.Parameters.Add( SqlUtil.CreateVarcharParam( "ProjectName", 80, true ) );

			// have to create a new Sql context each time we call this
			using( SqlContext newContext = new SqlContext( context, false ) )
			{
				// initialize context
				newContext.InitializeCommand( cmd );

				// execute command
				cmd.ExecuteNonQuery();

				// get output params
				string entityNameOfMatch = SqlUtil.GetStringFromOutputParameter( cmd, "EntityNameOfMatch", true );

				// No entity name back means no match. Callers get null, not an empty result, so
				// they must check for it.
				if( entityNameOfMatch == null )
				{
					return null;
				}

				// get output params
				DataSetExportableEntityType entityTypeOfMatch = (DataSetExportableEntityType) SqlUtil.GetIntFromOutputParameter( cmd, "EntityTypeIdOfMatch" );
				string projectNameOfMatch = SqlUtil.GetStringFromOutputParameter( cmd, "ProjectName", true );
				// The type name is "Project" only when a project name came back; otherwise it
				// stays null.
				string entityTypeNameOfMatch = projectNameOfMatch == null ? null : "Project";

				// return result
				return new CodeMatchResult( dataExportName, projectNameOfMatch, entityTypeNameOfMatch, entityNameOfMatch, entityTypeOfMatch );
			}
		}
	}
}
