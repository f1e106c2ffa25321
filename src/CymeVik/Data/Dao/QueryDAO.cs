/*
 * Reads, writes and deletes Query records through stored procedures. The read methods use an open
 * connection from the caller and map each row with ReadQuery. Update uses the caller's connection
 * and transaction, builds one insert and one update command, and routes each query to one of them
 * by its IsInsert/IsUpdate state. It then copies the database-generated id and timestamp back onto
 * the object. Delete is the one method that opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.QueryNS;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
  // NOTE: set to internal to discourage developers from calling this class's static methods. all calls should be routed through
  // CymeVik.Data.Facade layer.
  public static class QueryDAO
  {
    /// <summary>
    /// Runs outside any transaction on a connection of its own, which is closed in finally whether
    /// or not the delete succeeds.
    /// </summary>
    internal static void Delete(int queryId)
    {
      SqlConnection connection = SqlConnectionFactory.Instance.Connection;

      // The command is built before the connection is opened; it needs only the connection
      // reference, not an open connection.
      SqlCommand command = CreateDeleteCommand(connection, queryId);

      connection.Open();

      try
      {
        command.ExecuteNonQuery();
      }
      catch (SqlException ex)
      {
        // SqlExceptions are passed to SqlUtil.HandleSqlException; other exception types propagate
        // unchanged.
        SqlUtil.HandleSqlException(ex);
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// The connection must already be open; the facade opens and closes it around this call.
    /// </summary>
    internal static List<Query> GetOpenProjectSubjectQueries(SqlConnection connection, int projectId, int subjectId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryProjectSubjectSelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
      command.Connection = connection;

      return GetQueryListFromCommand(command);
    }

    internal static List<Query> GetOpenEncounterQueries(SqlConnection connection, int projectId, int subjectId, int encounterId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryEncounterSelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId, false));
      command.Connection = connection;

      return GetQueryListFromCommand(command);
    }

    /// <summary>
    /// Returns null when the procedure yields no row; if several rows come back, only the first is
    /// mapped.
    /// </summary>
    internal static Query GetQuery(SqlConnection connection, int queryId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QuerySelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId, false));
      command.Connection = connection;

      using (var reader = command.ExecuteReader())
      {
        if (reader.Read())
        {
          return ReadQuery(reader);
        }
        return null;
      }
    }

    /// <summary>
    /// Both commands are built even though only one of them may run, so that ExecuteQueryUpdate can
    /// choose by the query's state.
    /// </summary>
    internal static void Update(SqlConnection connection, SqlTransaction transaction, Query query)
    {
      var insertCommand = CreateInsertCommand(connection, transaction);
      var updateCommand = CreateUpdateCommand(connection, transaction);

      try
      {
        ExecuteQueryUpdate(query, insertCommand, updateCommand);
      }
      catch (SqlException ex)
      {
        SqlUtil.HandleSqlException(ex);
      }
    }

    /// <summary>
    /// A null list is ignored. An empty list creates the commands but executes nothing.
    /// </summary>
    internal static void Update(SqlConnection connection, SqlTransaction transaction, IList<Query> queries)
    {
      if (queries == null)
      {
        return;
      }

      // One insert and one update command are reused for the whole list; SetParameterValues
      // overwrites every parameter before each execution, so values from one query do not carry
      // over to the next.
      var insertCommand = CreateInsertCommand(connection, transaction);
      var updateCommand = CreateUpdateCommand(connection, transaction);

      try
      {
        foreach (var query in queries)
        {
          ExecuteQueryUpdate(query, insertCommand, updateCommand);
        }
      }
      catch (SqlException ex)
      {
        SqlUtil.HandleSqlException(ex);
      }

    }

    /// <summary>
    /// A query that is neither an insert nor an update is not written, but Reset is still called on
    /// it.
    /// </summary>
    static void ExecuteQueryUpdate(Query query, SqlCommand insertCommand, SqlCommand updateCommand)
    {
      if (query.IsInsert)
      {
        SetParameterValues(insertCommand, query);

        insertCommand.ExecuteNonQuery();

        // The new QueryId and LastUpdateDate are read back from output parameters after execution,
        // so later writes of this object go through the update path with the real key.
        query.QueryId = SqlUtil.GetIntFromOutputParameter(insertCommand, "QueryId");
        query.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(insertCommand, "LastUpdateDate");
      }
      else if (query.IsUpdate)
      {
        SetParameterValues(updateCommand, query);

        updateCommand.ExecuteNonQuery();

        // Only LastUpdateDate comes back on update, because the key already exists.
        query.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(updateCommand, "LastUpdateDate");
      }

      query.Reset();
    }

    /// <summary>
    /// Parameters are looked up by "@"-prefixed names, so these keys must match the names the
    /// SqlUtil factories create; an unknown name makes the collection indexer throw.
    /// </summary>
    static void SetParameterValues(SqlCommand command, Query query)
    {
      // An empty Description is sent as NULL just like a null one, so "" and null are stored the
      // same way.
      command.Parameters["@Description"].Value = !string.IsNullOrEmpty(query.Description) ? (object) query.Description : DBNull.Value;
      command.Parameters["@EncounterId"].Value = !query.EncounterId.HasValue ? DBNull.Value : (object) query.EncounterId.Value;
      command.Parameters["@IsAutoQuery"].Value = query.IsAutoQuery;
      command.Parameters["@IssuerUserId"].Value = !query.IssuerUserId.HasValue ? DBNull.Value : (object) query.IssuerUserId.Value;
      command.Parameters["@LastUpdateDate"].Value = !query.LastUpdateDate.HasValue ? DBNull.Value : (object) query.LastUpdateDate.Value;
      command.Parameters["@ProjectId"].Value = query.ProjectId;
      // QueryId is also set on the insert command, where the value read back after execution
      // replaces it on the query object.
      command.Parameters["@QueryId"].Value = query.QueryId;
      command.Parameters["@QueryName"].Value = query.QueryName;
      command.Parameters["@StatusId"].Value = query.StatusId;
      command.Parameters["@SubjectId"].Value = query.SubjectId;
      command.Parameters["@VariableId"].Value = query.VariableId;
    }

    /// <summary>
    /// Returns an empty list, not null, when no rows match.
    /// </summary>
    static List<Query> GetQueryListFromCommand(SqlCommand command)
    {
      var list = new List<Query>();

      using (var reader = command.ExecuteReader())
      {
        while (reader.Read())
        {
          var query = ReadQuery(reader);
          list.Add(query);
        }
      }

      return list;
    }

    /// <summary>
    /// EncounterDate, IntervalName, VariableName and VariableGroupName are read here but are not
    /// among the parameters SetParameterValues sends back, so they are populated on load only.
    /// </summary>
    static Query ReadQuery(SqlDataReader reader)
    {
      var item = new Query()
      {
        Description = SqlUtil.ReadStringValue(reader, "Description", true),
        EncounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId"),
        EncounterDate = SqlUtil.ReadNullableDateTimeValue(reader, "EncounterDate"),
        IntervalName = SqlUtil.ReadStringValue(reader, "IntervalName", true),
        IsAutoQuery = SqlUtil.ReadTinyIntAsBool(reader, "IsAutoQuery"),
        IssuerUserId = SqlUtil.ReadNullableIntValue(reader, "IssuerUserId"),
        LastUpdateDate = SqlUtil.ReadNullableDateTimeValue(reader, "LastUpdateDate"),
        ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId"),
        QueryId = SqlUtil.ReadIntValue(reader, "QueryId"),
        QueryName = SqlUtil.ReadStringValue(reader, "QueryName", false),
        StatusId = SqlUtil.ReadIntValue(reader, "StatusId"),
        SubjectId = SqlUtil.ReadIntValue(reader, "SubjectId"),
        VariableId = SqlUtil.ReadIntValue(reader, "VariableId"),
        VariableName = SqlUtil.ReadStringValue(reader, "VariableName", true),
        VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName", true)
      };

      return item;
    }

    /// <summary>
    /// The insert and update commands declare the same eleven parameters, so one SetParameterValues
    /// serves both.
    /// </summary>
    static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryInsert");

      // The true argument is used only on QueryId and LastUpdateDate, the two values read back as
      // outputs after the insert.
      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", true));
      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("IssuerUserId", false));
      command.Parameters.Add(SqlUtil.CreateTinyIntParam("IsAutoQuery", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("StatusId", false));
      command.Parameters.Add(SqlUtil.CreateVarcharParam("QueryName", 250, false));
      // Int32.MaxValue is passed as the size for the unbounded description text.
      command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", Int32.MaxValue, false));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      command.Connection = connection;
      command.Transaction = transaction;

      return command;
    }

    static SqlCommand CreateUpdateCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryUpdate");

      // Unlike the insert, QueryId is declared with false here because the key is passed in, not
      // generated.
      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("IssuerUserId", false));
      command.Parameters.Add(SqlUtil.CreateTinyIntParam("IsAutoQuery", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("StatusId", false));
      command.Parameters.Add(SqlUtil.CreateVarcharParam("QueryName", 250, false));
      command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", Int32.MaxValue, false));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      command.Connection = connection;
      command.Transaction = transaction;

      return command;
    }

    /// <summary>
    /// Takes the connection unopened; Delete opens it after the command is built.
    /// </summary>
    static SqlCommand CreateDeleteCommand(SqlConnection connection, int queryId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryDelete");

      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId, false));
      command.Connection = connection;

      return command;
    }
  }
}
