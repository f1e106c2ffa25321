/*
 * Reads and writes subject variable data through stored procedures only. SelectListData runs one
 * procedure per table and fills the tables of a single VariableDataEntryDataSet in turn through
 * one reused adapter; some tables are filled only in certain cases. UpdateData sends the row
 * changes of the groups that are not ignored through the insert, update and delete procedures,
 * then resets enrollment status when variables were modified. SelectDocument and AddDocument pass
 * document content between a stream and the database through ImageUtils. Apart from the first
 * SelectListData overload, which opens and closes its own connection, callers supply the
 * connection and own it.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Data.SqlTypes;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
  /// <summary>
  /// Data access object class for the entity ProjectSubjectVariable.
  /// </summary>
	public sealed class ProjectSubjectVariableDAO
	{
    /// <summary>
    /// Retrieves the list of ProjectSubjectVariable for this project's variable group.
    /// </summary>
    /// <param name="projectId">Indicate the project id.</param>
		/// <param name="subjectId">The subject id.</param>
    /// <param name="variableGroupId">The variable group id.</param>
    public static VariableDataEntryDataSet SelectListData(
      int projectId,
      SqlInt32 subjectId,
			SqlInt32 variableGroupId)
    {
      // The finally block closes the connection even when a fill throws.
      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      try
      {
        connection.Open();
        return SelectListData(connection, projectId, subjectId, variableGroupId);
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// Works on a caller's connection and never closes it. If that connection is closed,
    /// SqlDataAdapter.Fill opens and closes it for each table, so keeping it open avoids doing that
    /// once per table.
    /// </summary>
    public static VariableDataEntryDataSet SelectListData(
      SqlConnection connection,
      int projectId,
      SqlInt32 subjectId,
      SqlInt32 variableGroupId)
    {
      VariableDataEntryDataSet returnDataSet =
        new VariableDataEntryDataSet();
      // One adapter serves every query. Its SelectCommand is replaced before each Fill, and each
      // command's Connection is set at that point because none of the commands is created with
      // one.
      SqlDataAdapter adapter = new SqlDataAdapter();

      // Variable list
      SqlCommand selectVariableListCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableListSelect");

      selectVariableListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      // subjectId may be null here. The variable, group, pick list, missing value and alias lists
      // are still queried with it, while the value, hidden variable and status lists below are
      // skipped in that case.
      selectVariableListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariableGroup list
      SqlCommand selectVariableGroupListCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupListSelect");

      selectVariableGroupListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableGroupListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableGroupListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariablePickListElement list
      SqlCommand selectVariablePickListElementListCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariablePickListElementListSelect");

      selectVariablePickListElementListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariablePickListElementListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariablePickListElementListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariableMissingValue list
      SqlCommand selectVariableMissingValueListCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableMissingValueListSelect");

      selectVariableMissingValueListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableMissingValueListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableMissingValueListCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariableGroup Set expression
      SqlCommand selectVariableGroupSetExpressionCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExecutableExpressionSelect");

      // The set expression and its alias list are filtered by project alone, not by subject or
      // group.
      selectVariableGroupSetExpressionCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      // VariableGroup Set Alias
      SqlCommand selectVariableGroupSetAliasCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasDataEntryListSelect");

      selectVariableGroupSetAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      // VariableGroup Alias
      SqlCommand selectVariableGroupAliasCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupExpressionAliasListSelect");

      selectVariableGroupAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableGroupAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableGroupAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // Variable Alias
      SqlCommand selectVariableAliasCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableExpressionAliasListSelect");

      selectVariableAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableAliasCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariableValue
      SqlCommand selectVariableValueCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueSelect");

      selectVariableValueCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableValueCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      selectVariableValueCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // VariableGroupStatus
      SqlCommand selectVariableGroupStatusCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupVersionAndStatusSelect");

      selectVariableGroupStatusCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectVariableGroupStatusCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      // CategoryId is fixed at 2 on every call rather than taken from an argument.
      selectVariableGroupStatusCommand.Parameters.Add(
        SqlUtil.CreateIntParam("CategoryId", 2, false));

      selectVariableGroupStatusCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableGroupId", variableGroupId, false));

      // Hidden variables
      SqlCommand selectHiddenVariableCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupHiddenVariableListSelect");

      // Takes no VariableGroupId, so the hidden variables are not narrowed to the requested group.
      selectHiddenVariableCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      selectHiddenVariableCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      adapter.SelectCommand = selectVariableListCommand;
      adapter.SelectCommand.Connection = connection;
      // Each Fill names its target table, so rows land in that typed table whatever the procedure
      // calls its result set.
      adapter.Fill(returnDataSet, returnDataSet.Variable.TableName);

      adapter.SelectCommand = selectVariableGroupListCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariableGroup.TableName);

      adapter.SelectCommand = selectVariablePickListElementListCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariablePickListElement.TableName);

      adapter.SelectCommand = selectVariableMissingValueListCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariableMissingValue.TableName);

      adapter.SelectCommand = selectVariableGroupSetExpressionCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariableGroupSetExpression.TableName);

      // The set expression aliases are loaded only when exactly one set expression row came back.
      // Zero rows or two rows leave VariableGroupSetExpressionAlias empty.
      if (returnDataSet.VariableGroupSetExpression.Count == 1)
      {
        adapter.SelectCommand = selectVariableGroupSetAliasCommand;
        adapter.SelectCommand.Connection = connection;
        adapter.Fill(returnDataSet, returnDataSet.VariableGroupSetExpressionAlias.TableName);
      }

      adapter.SelectCommand = selectVariableGroupAliasCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariableGroupExpressionAlias.TableName);
      
      adapter.SelectCommand = selectVariableAliasCommand;
      adapter.SelectCommand.Connection = connection;
      adapter.Fill(returnDataSet, returnDataSet.VariableExpressionAlias.TableName);

      // Subject-specific data, only when a subject is given
      if (!subjectId.IsNull)
      {
        // Without a subject, VariableValue, HiddenVariable and VariableGroupStatus stay empty in
        // the returned dataset.
        adapter.SelectCommand = selectVariableValueCommand;
        adapter.SelectCommand.Connection = connection;
        adapter.Fill(returnDataSet, returnDataSet.VariableValue.TableName);

        adapter.SelectCommand = selectHiddenVariableCommand;
        adapter.SelectCommand.Connection = connection;
        adapter.Fill(returnDataSet, returnDataSet.HiddenVariable.TableName);

        adapter.SelectCommand = selectVariableGroupStatusCommand;
        adapter.SelectCommand.Connection = connection;
        adapter.Fill(returnDataSet, returnDataSet.VariableGroupStatus.TableName);
      }

      // Fill accepts the rows it loads by default, so they come back Unchanged and only later
      // edits count as changes for UpdateData.
      return returnDataSet;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="userId">The user id.</param>
    /// <param name="projectId">The project id.</param>
    /// <param name="subjectId">The subject id.</param>
    /// <param name="updateDataSet">The update data set.</param>
    /// <param name="variableGroupsToIgnore">The variable groups to ignore.</param>
    /// <param name="modifiedVariables">The modified variables.</param>
    public static void UpdateData(
      SqlConnection connection,
      int userId,
      int projectId,
      int subjectId,
      VariableDataEntryDataSet updateDataSet,
      IList variableGroupsToIgnore,
      string modifiedVariables)
    {
      // The reset command is built up front but runs only after adapter.Update succeeds, and only
      // when modifiedVariables is non-empty. modifiedVariables must not be null, because its
      // Length is read after the rows have already been written.
      SqlCommand resetCommand =
        CreateCommandToResetEnrollmentStatus(
          connection,
          userId,
          projectId,
          subjectId,
          modifiedVariables);

      // Update picks the command from each row's state: insert for Added, update for Modified,
      // delete for Deleted. Unchanged rows are skipped.
      SqlDataAdapter adapter = new SqlDataAdapter();
      adapter.InsertCommand = CreateInsertCommand(connection);
      adapter.UpdateCommand = CreateUpdateCommand(connection);
      adapter.DeleteCommand = CreateDeleteCommand(connection);

      // Every element of variableGroupsToIgnore must be a boxed int, or Cast throws before
      // anything is written. Rows of ignored groups are not passed to Update, so they keep their
      // pending changes. For example, ignoring group 3 leaves group 3's edited rows Modified while
      // the other groups' rows are saved and accepted.
      DataRow[] rows =
        VariableDataEntryDataSetUtils.GetRowsForNonIgnoredVariableGroups(
          updateDataSet, variableGroupsToIgnore.Cast<int>().ToList()).ToArray();

      try
      {
        // No transaction is started in this method. If a row fails partway through, rows sent
        // before it have already reached the database.
        adapter.Update(rows);

        if (modifiedVariables.Length != 0)
        {
          resetCommand.ExecuteNonQuery();
        }
      }
      catch (SqlException exception)
      {
        // Only SqlException is routed to HandleSqlException; other exceptions propagate. If Update
        // throws, the reset command never runs.
        SqlUtil.HandleSqlException(exception);
      }
    }

    /// <summary>
    /// Selects one document by project, subject and variable on the supplied connection, which this
    /// method does not open. ImageUtils reads the content into info.Stream, and its string result
    /// is returned as is.
    /// </summary>
    public static string SelectDocument(
      SqlConnection connection,
      BinaryDocumentInfo info)
    {
      SqlCommand command = SqlUtil.CreateSqlCommand(
       "dbo.ProjectSubjectVariableValueDocumentSelect");

      command.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", info.ProjectId, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", info.SubjectId, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("VariableId", info.VariableId, false));

      command.Connection = connection;

      return ImageUtils.SelectDocument(command, info.Stream);
    }

    /// <summary>
    /// Stores a document in two steps handed to ImageUtils. The insert procedure creates the value
    /// row, with the file name as VariableValue, and carries a pointer parameter. The update
    /// procedure receives the pointer, an offset and a data block of up to maxBufferLength bytes
    /// through parameters that ImageUtils sets itself.
    /// </summary>
    public static void AddDocument(
      SqlConnection connection,
      BinaryDocumentInfo info)
    {
      // Declared size of the Data image parameter, which is the largest block one update call can
      // carry.
      int maxBufferLength = 1024;

      SqlCommand insertCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueDocumentInsert");

      insertCommand.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", info.ProjectId, false));

      insertCommand.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", info.SubjectId, false));

      insertCommand.Parameters.Add(
        SqlUtil.CreateIntParam("VariableId", info.VariableId, false));

      // The file name is stored as the variable value in a varchar declared at 256.
      insertCommand.Parameters.Add(
        SqlUtil.CreateVarcharParam("VariableValue", 256, info.FileName, false));

      insertCommand.Parameters.Add(
        SqlUtil.CreateIntParam("LastUpdateUserId", info.UserId, false));

      insertCommand.Parameters.Add(
        SqlUtil.CreateBinaryPointerParam("Pointer", true));

      insertCommand.Connection = connection;

      SqlCommand updateCommand =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueDocumentUpdate");

      updateCommand.Parameters.Add(
        SqlUtil.CreateBinaryPointerParam("Pointer", false));

      updateCommand.Parameters.Add(
        SqlUtil.CreateIntParam("Offset", false));

      updateCommand.Parameters.Add(
        SqlUtil.CreateImageParam("Data", maxBufferLength, false));

      updateCommand.Connection = connection;

      ImageUtils.AddDocument(
        connection,
        insertCommand,
        updateCommand,
        updateCommand.Parameters["@Pointer"],
        updateCommand.Parameters["@Offset"],
        updateCommand.Parameters["@Data"],
        info.Stream);
    }

    #region private
    /// <summary>
    /// Builds the command that UpdateData runs after saving. It passes the modified variable list
    /// as one varchar declared at 5000 characters, together with the user, project and subject.
    /// </summary>
    private static SqlCommand CreateCommandToResetEnrollmentStatus(
      SqlConnection connection,
      int userId,
      int projectId,
      int subjectId,
      string modifiedVariables)
    {
      SqlCommand command =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectResetEnrollmentStatus");

      command.Parameters.Add(
        SqlUtil.CreateIntParam("LastUpdateUserId", userId, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", projectId, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", subjectId, false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("VariableList", 5000, modifiedVariables, false));

      command.Connection = connection;

      return command;
    }

    /// <summary>
    /// No parameter values are set here; each must get its value from the row being saved when
    /// adapter.Update runs this command.
    /// </summary>
    private static SqlCommand CreateInsertCommand(SqlConnection connection)
    {
      SqlCommand command =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueInsert");

      command.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("VariableId", false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("VariableValue", 256, false));

      command.Parameters.Add(
        SqlUtil.CreateTextParam("Memo"));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("NewPickListValue", 256, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("LastUpdateUserId", false));

      command.Parameters.Add(
        SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      command.Connection = connection;

      return command;
    }

    private static SqlCommand CreateUpdateCommand(SqlConnection connection)
    {
      SqlCommand command =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueUpdate");

      command.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("VariableId", false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("VariableValue", 256, false));

      // Adds a second parameter bound to the VariableValue column under the name OldVariableValue,
      // so the procedure receives it alongside the new VariableValue.
      command.Parameters.Add(
        SqlUtil.CreateVarcharOriginalParam(
          "VariableValue", "OldVariableValue", 256));

      command.Parameters.Add(
        SqlUtil.CreateTextParam("Memo"));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("ChangeReason", 3000, true));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("OldPickListValue", 256, false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("NewPickListValue", 256, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("LastUpdateUserId", false));

      command.Parameters.Add(
        SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      command.Connection = connection;

      return command;
    }

    /// <summary>
    /// Unlike the update command, this one sends no new value, memo or new pick list value; it
    /// sends only the old value, the change reason and the old pick list value with the user.
    /// </summary>
    private static SqlCommand CreateDeleteCommand(SqlConnection connection)
    {
      SqlCommand command =
        SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableValueDelete");

      command.Parameters.Add(
        SqlUtil.CreateIntParam("ProjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("SubjectId", false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("VariableId", false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharOriginalParam(
          "VariableValue", "OldVariableValue", 256));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("ChangeReason", 3000, false));

      command.Parameters.Add(
        SqlUtil.CreateVarcharParam("OldPickListValue", 256, false));

      command.Parameters.Add(
        SqlUtil.CreateIntParam("LastUpdateUserId", false));

      command.Connection = connection;

      return command;
    }

		/// <summary>
		/// The private constructor means the class cannot be instantiated from outside, so it is
		/// used only through its static methods.
		/// </summary>
		private ProjectSubjectVariableDAO()
		{
		}
    #endregion
	}
}
