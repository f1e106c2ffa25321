/*
 * Wraps the Conversation stored procedures. Each read opens a SqlContext from the caller's
 * context, runs one procedure and copies each row onto a new object with
 * DataTableCommands.SetProperties. ExecuteNonQuery serves the calls that return nothing, here and
 * in ConversationMessageDAO. Conversations read through ReadList are reset so they start
 * unmodified. Save writes a conversation and then takes its id and dates back from output
 * parameters. GetNewActivity reads messages, documents and message users from one call as
 * consecutive result sets.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Conversations
{
  /// <summary>
  /// Conversations between the users of a project, through the Conversation stored procedures.
  /// A row is read onto the entity's properties of the same names.
  /// </summary>
  public static class ConversationDAO
  {
    public static Conversation Get(int conversationId, SqlContext context)
    {
      var list = ReadList("dbo.ConversationSelect", context, SqlUtil.CreateIntParam("ConversationId", conversationId));
      // Only the first row is used, and an empty result gives null rather than an exception.
      return list.Count == 0 ? null : list[0];
    }

    /// <summary>
    /// A page of the conversations the user takes part in, latest message first.
    /// </summary>
    public static IList<Conversation> GetUserList(int userId, int? skip, int? take, SqlContext context)
    {
      // A null skip or take is sent as a nullable parameter, so paging is left entirely to the
      // procedure.
      return ReadList("dbo.ConversationListByUserSelect", context,
        SqlUtil.CreateIntParam("UserId", userId),
        SqlUtil.CreateNullableIntParam("Skip", skip),
        SqlUtil.CreateNullableIntParam("Take", take));
    }

    public static IList<ConversationSummary> GetSummaries(int userId, SqlContext context)
    {
      var result = new List<ConversationSummary>();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationSummaryListSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            // Each row becomes a new ConversationSummary, and an empty result returns an empty
            // list, not null.
            result.Add(DataTableCommands.SetProperties(reader, new ConversationSummary()));
          }
        }
      }
      return result;
    }

    public static int GetUnreadMessageCount(int userId, int conversationId, SqlContext context)
    {
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationUnreadMessageCountSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
        // The count comes back through this parameter, read by GetIntFromOutputParameter after
        // ExecuteNonQuery, and not from a result set.
        command.Parameters.Add(SqlUtil.CreateIntParam("UnreadMessageCount", true));
        command.ExecuteNonQuery();
        return SqlUtil.GetIntFromOutputParameter(command, "UnreadMessageCount");
      }
    }

    /// <summary>
    /// Count and latest update of the conversations the user takes part in, for change polling.
    /// </summary>
    public static EntityModificationStatistics GetModifiedStatisticsForUser(int userId, SqlContext context)
    {
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationModifiedStatisticsSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          // Only the first row is read; with no row, EntityModificationStatistics.NoData is
          // returned instead of null.
          return reader.Read() ? DataTableCommands.SetProperties(reader, new EntityModificationStatistics()) : EntityModificationStatistics.NoData;
        }
      }
    }

    /// <summary>
    /// The messages of the conversation created after the date, with their documents and
    /// per-user states, as three result sets.
    /// </summary>
    public static ConversationMessageActivity GetNewActivity(int userId, int conversationId, DateTime activityAfterDate, SqlContext context)
    {
      var activity = new ConversationMessageActivity();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationNewActivitySelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
        command.Parameters.Add(SqlUtil.CreateDateTimeParam("ActivityAfterDate", activityAfterDate));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            // The first result set holds the messages; an empty set leaves Messages empty, and
            // reading still moves on to the next set.
            activity.Messages.Add(DataTableCommands.SetProperties(reader, new ConversationMessage()));
          }
          // NextResult is false when the procedure produced fewer sets, so a missing document or
          // user set leaves that list empty instead of failing.
          if (reader.NextResult())
          {
            while (reader.Read())
            {
              activity.MessageDocuments.Add(DataTableCommands.SetProperties(reader, new Business.Documents.DataEntryDocument()));
            }
          }
          if (reader.NextResult())
          {
            while (reader.Read())
            {
              activity.MessageUsers.Add(DataTableCommands.SetProperties(reader, new ConversationMessageUser()));
            }
          }
        }
      }
      return activity;
    }

    /// <summary>
    /// The conversations with messages the user has not been notified of yet.
    /// </summary>
    public static IList<ConversationNotificationData> GetForUserNotifications(int userId, SqlContext context)
    {
      var result = new List<ConversationNotificationData>();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationForUserNotificationsSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            result.Add(DataTableCommands.SetProperties(reader, new ConversationNotificationData()));
          }
        }
      }
      return result;
    }

    public static void SetAllMessagesAsNotified(int userId, int conversationId, SqlContext context)
    {
      // Goes through the shared ExecuteNonQuery helper, which returns nothing, so the caller
      // cannot tell how many rows changed.
      ExecuteNonQuery("dbo.ConversationMessagesNotifiedUpdate", context,
        SqlUtil.CreateIntParam("UserId", userId), SqlUtil.CreateIntParam("ConversationId", conversationId));
    }

    public static void SetCloseStatus(int conversationId, int userId, bool isClosed, bool isSystemClose, SqlContext context)
    {
      ExecuteNonQuery("dbo.ConversationCloseStatusUpdate", context,
        SqlUtil.CreateIntParam("UserId", userId), SqlUtil.CreateIntParam("ConversationId", conversationId),
        SqlUtil.CreateBitParam("IsClosed", isClosed, false), SqlUtil.CreateBitParam("IsSystemClose", isSystemClose, false));
    }

    /// <summary>
    /// Inserts a new conversation (its id, create date and last update date come back) or
    /// updates the topic of an existing one, then marks it unmodified.
    /// </summary>
    public static void Save(Conversation conversation, SqlContext context)
    {
      // Insert or update is decided by the Conversation's own IsInsert test, unlike
      // ConversationMessageDAO.Save, which checks for an id of zero or less.
      bool isInsert = conversation.IsInsert();
      // The command is built without a context and attached later by InitializeCommand, so all
      // parameters exist before any connection work.
      SqlCommand command = SqlUtil.CreateSqlCommand(isInsert ? "dbo.ConversationInsert" : "dbo.ConversationUpdate");
      // Passed with isInsert, and the id is read back from this parameter after the call, which on
      // insert yields the new identity.
      command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversation.ConversationId, isInsert));
      command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", conversation.CustomerId));
      command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", conversation.ProjectId));
      command.Parameters.Add(SqlUtil.CreateIntParam("CreateByUserId", conversation.CreateByUserId));
      command.Parameters.Add(SqlUtil.CreateVarcharParam("Topic", 80, conversation.Topic));
      command.Parameters.Add(SqlUtil.CreateGuidParam("GlobalId", conversation.GlobalId));
      // Both dates are passed with true and read back after execution, so the stored dates replace
      // the local ones.
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("CreateDate", conversation.CreateDate, true));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", conversation.LastUpdateDate, true));
      using (var sqlContext = new SqlContext(context))
      {
        sqlContext.InitializeCommand(command);
        command.ExecuteNonQuery();
      }
      // These reads run after the using block; output parameter values remain on the command once
      // ExecuteNonQuery has returned.
      conversation.ConversationId = SqlUtil.GetIntFromOutputParameter(command, "ConversationId");
      conversation.CreateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "CreateDate");
      conversation.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
      // Reset is called last, after the stored id and dates are assigned, so those assignments do
      // not leave the conversation marked as changed.
      conversation.Reset();
    }

    /// <summary>
    /// Shared by Get and GetUserList. It runs the named procedure with the given parameters and
    /// resets each Conversation after its properties are set, so values copied from the row are not
    /// counted as changes.
    /// </summary>
    private static List<Conversation> ReadList(string storedProcedureName, SqlContext context, params SqlParameter[] parameters)
    {
      var result = new List<Conversation>();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, sqlContext);
        command.Parameters.AddRange(parameters);
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            var conversation = DataTableCommands.SetProperties(reader, new Conversation());
            conversation.Reset();
            result.Add(conversation);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Internal so ConversationMessageDAO can reuse it. The context is handed to SqlContext as
    /// given, including the null that SetDeleteStatus passes.
    /// </summary>
    internal static void ExecuteNonQuery(string storedProcedureName, SqlContext context, params SqlParameter[] parameters)
    {
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, sqlContext);
        command.Parameters.AddRange(parameters);
        command.ExecuteNonQuery();
      }
    }
  }
}
