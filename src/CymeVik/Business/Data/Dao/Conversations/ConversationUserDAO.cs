/*
 * Reads conversation membership through compiled LINQ queries on untracked contexts and writes it
 * through stored procedures built with SqlUtil. Each write opens a SqlContext over the caller's,
 * calls InitializeCommand before executing, and passes failures to HandleException. Output
 * parameters bring server results back: the LastUpdateDate of an insert and the IsLastWatchingUser
 * flag when watching stops. Membership rows can be inserted but not updated.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Conversations
{
  public static class ConversationUserDAO
  {

    public static System.Collections.Generic.IList<ConversationUser> GetConversationList(int conversationId, bool useAlias
      , SqlContext context )
    {


      // A null SqlContext falls back to a parameterless context. Either way tracking is off, and
      // ToList reads the rows before disposal.
      using (ConversationDataContext con = GetDataContextForSelect(context))
      {
         return CompiledQueryExecutor.Execute(con, LinqQuery.GetConversationListQuery, conversationId, useAlias ).ToList();
      }
    }


    /// <summary>
    /// Conversations of one user, the one with the newest message first; see GetUserListQuery.
    /// </summary>
    public static System.Collections.Generic.IList<ConversationUser> GetUserList(int userId, bool useAlias
      , SqlContext context )
    {


      using (ConversationDataContext con = GetDataContextForSelect(context))
      {
         return CompiledQueryExecutor.Execute(con, LinqQuery.GetUserListQuery, userId, useAlias ).ToList();
      }
    }



    public static bool IsUserInConversation(int userId, int conversationId
      , SqlContext context )
    {


      using (ConversationDataContext con = GetDataContextForSelect(context))
      {
         // Returns a single bool; no rows are read, only whether a matching membership exists.
         return CompiledQueryExecutor.Execute(con, LinqQuery.IsUserInConversationQuery, userId, conversationId );
      }
    }


    /// <summary>
    /// Returns nothing and reads no output; the procedure decides what the date marks as read.
    /// </summary>
    public static void SetReadStatus(int userId, int conversationId, DateTime lastMessageReadCreateDate
      , SqlContext context)
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ConversationUserMarkMessagesAsReadUpdate");

      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
      cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastMessageReadCreateDate", lastMessageReadCreateDate));

      using (SqlContext sqlContext = new SqlContext(context, false))
      {
        sqlContext.InitializeCommand(cmd);
        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
    }


    public static bool StopWatching(int userId, int conversationId
      , SqlContext context)
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ConversationUserStopWatchingUpdate");

      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
      // An output-only bit set by the procedure and read back after execution.
      cmd.Parameters.Add(SqlUtil.CreateBitParam("IsLastWatchingUser", isOutput: true));

      using (SqlContext sqlContext = new SqlContext(context, false))
      {
        sqlContext.InitializeCommand(cmd);
        try
        {
          cmd.ExecuteNonQuery();
          // Read only after ExecuteNonQuery has run, since output parameters are filled then.
          return SqlUtil.GetBoolFromOutputParameter(cmd, "IsLastWatchingUser");
        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
      // Reached only when HandleException returns instead of throwing, so a handled failure
      // reports false.
      return false;
    }


    public static void Save(System.Collections.Generic.IList<ConversationUser> users, SqlContext context)
    {
      // Null or empty input does nothing. Otherwise each user is saved in turn through the same
      // SqlContext, so the inserts made before a failure have already run.
      if (users == null || users.Any() == false)
        return;

      foreach (ConversationUser ent in users)
      {
        Save(ent, context);
      }
    }

    /// <summary>
    /// A new entity is inserted, and a modified existing entity throws because these rows are
    /// insert-only. An unmodified existing entity is only reset. Reset runs once Insert returns.
    /// </summary>
    internal static void Save(ConversationUser entity, SqlContext context)
    {
      if (entity.IsInsert())
      {
        Insert(entity, context);
      }
      else if (entity.IsModified)
      {
        throw new Exception("ConversationUser records cannot be updated");
      }
      entity.Reset();
    }

    private static void Insert(ConversationUser entity, SqlContext context)
    {
      SqlCommand cmd = CreateInsertCommand(entity);

      using (SqlContext sqlContext = new SqlContext(context, false))
      {
        sqlContext.InitializeCommand(cmd);
        try
        {
          cmd.ExecuteNonQuery();
          // Copies the LastUpdateDate the procedure returns back onto the entity, so after Save
          // the entity holds the stored value.
          entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");


        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
    }


    private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
    {
      // Positive depths clamp to zero and share one cache entry under this DAO's name; negative
      // depths pass through unchanged.
      if (childDepth > 0)
        childDepth = 0;

      DataLoadOptions loadOptions = LoadOptionsCache.Get("ConversationUserDAO", childDepth);
      if (loadOptions != null)
        return loadOptions;

      loadOptions = new DataLoadOptions();


      return LoadOptionsCache.Add("ConversationUserDAO", childDepth, loadOptions);
    }



    private static ConversationDataContext GetDataContextForUpdate()
    {
      return new ConversationDataContext { DeferredLoadingEnabled = false };
    }

    /// <summary>
    /// A given SqlContext supplies the connection and transaction. Deferred loading is off, so
    /// navigation properties are not queried lazily.
    /// </summary>
    private static ConversationDataContext GetDataContextForUpdate(SqlContext sqlContext)
    {
      if (sqlContext == null)
        return GetDataContextForUpdate();

      return new ConversationDataContext(sqlContext.Connection)
      {
        Transaction = sqlContext.Transaction,
        DeferredLoadingEnabled = false
      };
    }


    private static ConversationDataContext GetDataContextForSelect()
    {
      return new ConversationDataContext { ObjectTrackingEnabled = false };
    }

    /// <summary>
    /// Built like the update context, but with object tracking off, for read-only queries.
    /// </summary>
    private static ConversationDataContext GetDataContextForSelect(SqlContext sqlContext)
    {
      if (sqlContext == null)
        return GetDataContextForSelect();

      return new ConversationDataContext(sqlContext.Connection)
      {
        Transaction = sqlContext.Transaction,
        ObjectTrackingEnabled = false
      };
    }


    private static SqlCommand CreateInsertCommand(ConversationUser entity)
    {
      SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ConversationUserInsert");

      cmd.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", entity.ConversationId));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
      // Sent as an output parameter that carries the entity's current value in; Insert reads the
      // procedure's value back after execution.
      cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, isOutput: true));




      return cmd;
    }

   private static class LinqQuery
    {
      internal static readonly Expression<Func<ConversationDataContext, int, bool, IQueryable<ConversationUser>>> GetConversationListQuery =
       (db, conversationId, useAlias) =>
        from cu in
          db.ConversationUser.Where(cu => cu.ConversationId == conversationId)

        orderby cu.Conversation.CreateDate descending
        select cu;
      /// <summary>
      /// Sorts by the CreateDate of each conversation's newest message, descending. The cast to
      /// DateTime? lets Max return null for a conversation without messages instead of failing. SQL
      /// Server sorts nulls lowest, so those conversations come last.
      /// </summary>
      internal static readonly Expression<Func<ConversationDataContext, int, bool, IQueryable<ConversationUser>>> GetUserListQuery =
       (db, userId, useAlias) =>
        from cu in
          db.ConversationUser.Where(cu => cu.UserId == userId)

        orderby db.GetTable<ConversationMessage>().Where(m => m.ConversationId == cu.ConversationId).Max(m => (DateTime?)m.CreateDate) descending
        select cu;
      /// <summary>
      /// Any becomes an existence check, so the database only has to find one matching row.
      /// </summary>
      internal static readonly Expression<Func<ConversationDataContext, int, int, bool>> IsUserInConversationQuery =
       (db, userId, conversationId) =>


        db.ConversationUser.Any( cu => cu.UserId == userId && cu.ConversationId == conversationId );
    }
  }
}
