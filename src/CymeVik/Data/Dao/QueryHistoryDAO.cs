/*
 * Reads and writes query history rows through stored procedures. The three select methods each
 * build a command with int parameters, set only its connection, and hand it to
 * GetQueryHistoryListFromCommand, which maps every returned row through ReadQueryHistory. Update
 * builds one insert command, bound to both connection and transaction, and reuses it for each row
 * flagged for insert. SetParameterValues overwrites its values per row, and LastUpdateDate is
 * copied back after each insert. A SqlException raised during the inserts is passed to
 * SqlUtil.HandleSqlException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.QueryNS;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
  public static class QueryHistoryDAO
  {
    /// <summary>
    /// Only ProjectId and SubjectId are passed; which rows come back is decided by the stored
    /// procedure, and every row it yields is returned in reader order.
    /// </summary>
    public static List<QueryHistory> GetOpenProjectSubjectQueryHistories(SqlConnection connection, int projectId, int subjectId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryHistoryProjectSubjectSelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
      command.Connection = connection;

      return GetQueryHistoryListFromCommand(command);
    }

    /// <summary>
    /// Same as the project and subject lookup, with EncounterId added as a third filter parameter.
    /// </summary>
    public static List<QueryHistory> GetOpenEncounterQueryHistories(SqlConnection connection, int projectId, int subjectId, int encounterId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryHistoryEncounterSelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
      command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId, false));
      command.Connection = connection;

      return GetQueryHistoryListFromCommand(command);
    }

    /// <summary>
    /// Returns an empty list, not null, when the query has no history rows.
    /// </summary>
    public static List<QueryHistory> GetQueryHistories(SqlConnection connection, int queryId)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryHistorySelect");

      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId, false));
      command.Connection = connection;

      return GetQueryHistoryListFromCommand(command);
    }

    /// <summary>
    /// A null list is not checked here, unlike QueryDAO.Update. Only rows flagged for insert are
    /// written; existing history is never updated.
    /// </summary>
    public static void Update(SqlConnection connection, SqlTransaction transaction, IList<QueryHistory> queryHistories)
    {
      // Created once before the loop, so a list with no insert rows still builds the command but
      // never executes it.
      var insertCommand = CreateInsertCommand(connection, transaction);

      try
      {
        // A null list throws here before any SQL runs, and that exception is not a SqlException,
        // so the catch below does not see it.
        foreach (var queryHistory in queryHistories)
        {
          if (queryHistory.IsInsert)
          {
            SetParameterValues(insertCommand, queryHistory);

            insertCommand.ExecuteNonQuery();

            // Only LastUpdateDate is read back; no key is taken from the insert.
            queryHistory.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(insertCommand, "LastUpdateDate");

            // Reached only after the insert succeeded and LastUpdateDate was copied, so a row
            // whose insert throws is not reset.
            queryHistory.Reset();
          }
        }
      }
      catch (SqlException ex)
      {
        // An exception stops the loop part way: earlier rows are already inserted and reset, later
        // rows are untouched, and what happens to the earlier inserts depends on the caller's
        // transaction.
        SqlUtil.HandleSqlException(ex);
      }
    }

    /// <summary>
    /// All seven parameters created in CreateInsertCommand are assigned here, so no value from the
    /// previous row carries over to the next insert.
    /// </summary>
    static void SetParameterValues(SqlCommand command, QueryHistory queryHistory)
    {
      command.Parameters["@EventDate"].Value = queryHistory.EventDate;
      // Always sent as NULL; the value used is the one returned after the insert.
      command.Parameters["@LastUpdateDate"].Value = DBNull.Value;
      // Null and empty reasons are both stored as NULL.
      command.Parameters["@OtherReason"].Value = !string.IsNullOrEmpty(queryHistory.OtherReason) ? (object) queryHistory.OtherReason : DBNull.Value;
      command.Parameters["@QueryId"].Value = queryHistory.QueryId;
      command.Parameters["@ReasonId"].Value = queryHistory.ReasonId;
      command.Parameters["@StatusId"].Value = queryHistory.StatusId;
      command.Parameters["@UserId"].Value = queryHistory.UserId;
    }

    /// <summary>
    /// The using block disposes the reader even if mapping a row throws; the connection must
    /// already be open for ExecuteReader.
    /// </summary>
    static List<QueryHistory> GetQueryHistoryListFromCommand(SqlCommand command)
    {
      var list = new List<QueryHistory>();

      using (var reader = command.ExecuteReader())
      {
        while (reader.Read())
        {
          var history = ReadQueryHistory(reader);
          list.Add(history);
        }
      }

      return list;
    }

    static QueryHistory ReadQueryHistory(SqlDataReader reader)
    {
      // EventDate is read from the EventDate column, so after a reload it keeps
      // the EventDate that was inserted.
      var item = new QueryHistory()
      {
        EventDate = SqlUtil.ReadDateTimeValue(reader, "EventDate"),
        LastUpdateDate = SqlUtil.ReadNullableDateTimeValue(reader, "LastUpdateDate"),
        OtherReason = SqlUtil.ReadStringValue(reader, "OtherReason", false),
        QueryId = SqlUtil.ReadIntValue(reader, "QueryId"),
        ReasonId = SqlUtil.ReadIntValue(reader, "ReasonId"),
        StatusId = SqlUtil.ReadIntValue(reader, "StatusId"),
        UserId = SqlUtil.ReadIntValue(reader, "UserId")
      };

      return item;
    }

    static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var command = SqlUtil.CreateSqlCommand("dbo.QueryHistoryInsert");

      command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", false));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("EventDate", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("StatusId", false));
      command.Parameters.Add(SqlUtil.CreateIntParam("ReasonId", false));
      command.Parameters.Add(SqlUtil.CreateVarcharParam("OtherReason", 500, false));
      // The only parameter created with true, and the one Update reads back after each insert.
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      command.Connection = connection;
      command.Transaction = transaction;

      return command;
    }
  }
}
