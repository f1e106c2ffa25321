/*
 * Combines QueryDAO and QueryHistoryDAO so callers receive Query objects with their History lists
 * filled and saved together. Each internal method opens the shared factory connection and closes
 * it in finally. Reads fetch queries and histories separately and join them in memory by QueryId.
 * Writes save queries first and histories second, inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.QueryNS;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Data.Facade
{
  public static class QueryFacade
  {
    /// <summary>
    /// Both selects must return the same set of queries, because AddHistoryToQueries expects every
    /// history's QueryId to have a matching query.
    /// </summary>
    internal static List<Query> GetOpenProjectSubjectQueries(int projectId, int subjectId)
    {
      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      try
      {
        var queries = QueryDAO.GetOpenProjectSubjectQueries(connection, projectId, subjectId);
        var queryHistories = QueryHistoryDAO.GetOpenProjectSubjectQueryHistories(connection, projectId, subjectId);

        AddHistoryToQueries(queries, queryHistories);

        return queries;
      }
      finally
      {
        connection.Close();
      }
    }

    internal static List<Query> GetOpenEncounterQueries(int projectId, int subjectId, int encounterId)
    {
      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      try
      {
        var queries = QueryDAO.GetOpenEncounterQueries(connection, projectId, subjectId, encounterId);
        var queryHistories = QueryHistoryDAO.GetOpenEncounterQueryHistories(connection, projectId, subjectId, encounterId);

        AddHistoryToQueries(queries, queryHistories);

        return queries;
      }
      finally
      {
        connection.Close();
      }
    }

    internal static Query GetQuery(int queryId)
    {
      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      try
      {
        var query = QueryDAO.GetQuery(connection, queryId);
        // Histories are fetched even when no query exists; they are then discarded and null is
        // returned.
        var histories = QueryHistoryDAO.GetQueryHistories(connection, queryId);

        if (query != null)
        {
          query.History.AddRange(histories);
        }
        return query;
      }
      finally
      {
        connection.Close();
      }
    }

    internal static void Update(Query query)
    {
      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      // Query and history writes share this transaction, so either both are saved or neither is.
      var transaction = connection.BeginTransaction();

      try
      {
        // Queries are written before histories, so an insert has already set query.QueryId when
        // the history rows are saved.
        QueryDAO.Update(connection, transaction, query);
        QueryHistoryDAO.Update(connection, transaction, query.History);

        transaction.Commit();
      }
      catch (Exception ex)
      {
        // Any exception rolls back; a SqlException is also passed to HandleSqlException before the
        // original exception is rethrown.
        transaction.Rollback();

        if (ex is SqlException)
        {
          SqlUtil.HandleSqlException((SqlException) ex);
        }

        throw;
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// The caller owns the open connection and the transaction, including the commit and rollback;
    /// nothing is opened or closed here.
    /// </summary>
    public static void Update(SqlConnection connection, SqlTransaction transaction, IList<Query> queries)
    {
      if (queries == null)
      {
        return;
      }

      // insert or update the Query table
      QueryDAO.Update(connection, transaction, queries);

      // insert or update the QueryHistory table
      var histories = new List<QueryHistory>();

      // All queries' histories are collected into one list so a single QueryHistoryDAO.Update call
      // writes them.
      foreach (var query in queries)
      {
        histories.AddRange(query.History);
      }

      QueryHistoryDAO.Update(connection, transaction, histories);
    }

    static void AddHistoryToQueries(List<Query> queries, List<QueryHistory> histories)
    {
      // ToDictionary throws if two queries share a QueryId.
      Dictionary<int, Query> dictionary = queries.ToDictionary(q => q.QueryId);

      foreach (var history in histories)
      {
        // The indexer throws KeyNotFoundException when a history's QueryId has no matching query
        // in the list.
        var query = dictionary[history.QueryId];
        query.History.Add(history);
      }
    }
  }
}
