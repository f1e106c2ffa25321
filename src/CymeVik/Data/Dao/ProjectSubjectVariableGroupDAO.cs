/*
 * Writes per-subject variable group rows for a project through stored procedures. One public
 * method adds a new variable group on a caller-supplied connection and transaction. UpdateData
 * pushes the VariableGroupStatus table of a VariableDataEntryDataSet through one adapter. In that
 * adapter each row's state selects the insert, update or delete procedure, and each command is
 * prepared by the given SqlContext.
 */
#region Imports

using System.Data.SqlClient;

using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// A static class for performing basic data access operations on the ProjectSubject, Subject,
	/// and VariableGroup tables.
	/// </summary>
	public static class ProjectSubjectVariableGroupDAO
	{
        #region Public Methods

        /// <summary>
        /// Calls dbo.ProjectSubjectNewVariableGroupInsert once for a variable group; the caller
        /// owns the connection and transaction, so this call commits or rolls back with the
        /// caller's work.
        /// </summary>
        public static void SetCompletionStatusForNewProjectSubjectVariableGroup(
            SqlConnection connection,
            SqlTransaction transaction,
            int projectId,
            int variableGroupId,
            int variableGroupIdentity,
            VariableGroupCategory category)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectNewVariableGroupInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity));
            // The enum is sent as its underlying integer, so the database ids must match the
            // VariableGroupCategory values.
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", (int) category));

            command.Connection = connection;
            command.Transaction = transaction;
            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                // Only SqlException is routed to SqlUtil.HandleSqlException; any other exception
                // reaches the caller unchanged.
                SqlUtil.HandleSqlException(e);
            }
        }

        public static void UpdateData(SqlContext context, VariableDataEntryDataSet updateDataSet)
        {
		    // A single adapter handles added, modified and deleted rows in one Update call; the
		    // commands are built with the context so they use its connection and transaction.
		    new SqlDataAdapter {
                DeleteCommand = ProjectSubjectVariableGroupDAO.CreateDeleteCommand(context),
                InsertCommand = ProjectSubjectVariableGroupDAO.CreateInsertCommand(context),
                UpdateCommand = ProjectSubjectVariableGroupDAO.CreateUpdateCommand(context),
            }.Update(updateDataSet.VariableGroupStatus);
		}

        /// <summary>
        /// Rows are deleted by the three-part key SubjectId, ProjectId and VariableGroupId, with no
        /// other columns sent.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            context.InitializeCommand(command);
            return command;
        }

        /// <summary>
        /// Insert and update send the same seven parameters, differing only in the procedure name.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(command);
            return command;
        }

        private static SqlCommand CreateUpdateCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(command);
            return command;
        }

        #endregion
	}
}
