/*
 * Adds and removes hidden-variable rows for a subject's variable group by passing the
 * HiddenVariable table of a VariableDataEntryDataSet through one data adapter. Added rows go to
 * the insert procedure and deleted rows to the delete procedure. Both commands are prepared by the
 * caller's SqlContext, and both use the same four key columns.
 */
#region Imports

using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Data.Dao
{
	public static class ProjectSubjectVariableGroupHiddenVariableDAO
	{
        #region Public Methods

        /// <summary>
        /// Only an insert and a delete command are given to the adapter, so this method writes
        /// added and deleted rows of the table.
        /// </summary>
        public static void UpdateData(SqlContext context, VariableDataEntryDataSet updateDataSet)
        {
            new SqlDataAdapter {
                InsertCommand = ProjectSubjectVariableGroupHiddenVariableDAO.CreateInsertCommand(context),
                DeleteCommand = ProjectSubjectVariableGroupHiddenVariableDAO.CreateDeleteCommand(context),
            }.Update(updateDataSet.HiddenVariable);
        }

        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupHiddenVariableInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            context.InitializeCommand(command);
            return command;
        }

        /// <summary>
        /// The delete procedure takes the same four key columns as the insert; parameters are
        /// matched by name, so their differing order does not change which values are sent.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupHiddenVariableDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            context.InitializeCommand(command);
            return command;
        }

        #endregion
	}
}
