/*
 * Reads and writes conversation messages through stored procedures, reusing
 * ConversationDAO.ExecuteNonQuery for the calls that return nothing. Reads copy each row onto a
 * new ConversationMessage or notification record. Save chooses insert or update from the message
 * id and copies the stored id and dates back onto the message.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Conversations
{
  /// <summary>
  /// The messages of conversations, through the ConversationMessage stored procedures.
  /// </summary>
  public static class ConversationMessageDAO
  {
    /// <summary>
    /// A page of the conversation's messages as the user sees them; messages the creator deleted
    /// are left out unless asked for.
    /// </summary>
    public static IList<ConversationMessage> GetList(int userId, int conversationId, bool includeCreatorDeletions, int? skip, int? take, SqlContext context)
    {
      var result = new List<ConversationMessage>();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationMessageListSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
        // The flag is only passed on as a bit; which deleted messages are left out is decided
        // inside the procedure.
        command.Parameters.Add(SqlUtil.CreateBitParam("IncludeCreatorDeletions", includeCreatorDeletions, false));
        // A null skip and take leave paging to the procedure; for example, skip 20 and take 10 ask
        // for the third page of ten.
        command.Parameters.Add(SqlUtil.CreateNullableIntParam("Skip", skip));
        command.Parameters.Add(SqlUtil.CreateNullableIntParam("Take", take));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            result.Add(DataTableCommands.SetProperties(reader, new ConversationMessage()));
          }
        }
      }
      return result;
    }

    public static EntityModificationStatistics GetModifiedStatisticsForConversationList(int userId, int conversationId, SqlContext context)
    {
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationMessageModifiedStatisticsSelect", sqlContext);
        command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
        command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId));
        using (SqlDataReader reader = command.ExecuteReader())
        {
          // No row yields EntityModificationStatistics.NoData, the same fallback as
          // ConversationDAO.GetModifiedStatisticsForUser.
          return reader.Read() ? DataTableCommands.SetProperties(reader, new EntityModificationStatistics()) : EntityModificationStatistics.NoData;
        }
      }
    }

    /// <summary>
    /// The user's messages not notified yet, grouped per conversation.
    /// </summary>
    public static IList<ConversationNotificationData> GetForUserNotifications(int userId, SqlContext context)
    {
      var result = new List<ConversationNotificationData>();
      using (var sqlContext = new SqlContext(context))
      {
        SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ConversationMessageForUserNotificationsSelect", sqlContext);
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

    /// <summary>
    /// Inserts a new message (its id, create date and last update date come back) or updates an
    /// existing one.
    /// </summary>
    public static void Save(ConversationMessage message, SqlContext context)
    {
      // An id of 0 or less means not stored yet. A new message defaults to 0, so it is inserted
      // and gets its database id back; a message with id 42 is updated.
      bool isInsert = message.ConversationMessageId <= 0;
      SqlCommand command = SqlUtil.CreateSqlCommand(isInsert ? "dbo.ConversationMessageInsert" : "dbo.ConversationMessageUpdate");
      // Passed with isInsert and read back after execution, so an insert returns the new identity
      // through this parameter.
      command.Parameters.Add(SqlUtil.CreateIntParam("ConversationMessageId", message.ConversationMessageId, isInsert));
      command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", message.ConversationId));
      command.Parameters.Add(SqlUtil.CreateIntParam("UserId", message.UserId));
      command.Parameters.Add(SqlUtil.CreateIntParam("TypeId", message.TypeId));
      command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Text", message.Text));
      // A message that is not deleted sends a null DeleteDate.
      command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("DeleteDate", message.DeleteDate));
      command.Parameters.Add(SqlUtil.CreateGuidParam("GlobalId", message.GlobalId));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("CreateDate", message.CreateDate, true));
      command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", message.LastUpdateDate, true));
      using (var sqlContext = new SqlContext(context))
      {
        sqlContext.InitializeCommand(command);
        command.ExecuteNonQuery();
      }
      // The stored id and dates are read from the command after the context is disposed; output
      // values stay on the command.
      message.ConversationMessageId = SqlUtil.GetIntFromOutputParameter(command, "ConversationMessageId");
      message.CreateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "CreateDate");
      message.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
    }

    /// <summary>
    /// Marks the message deleted by the user; the row stays for the other members.
    /// </summary>
    public static void SetDeleteStatus(int userId, int conversationMessageId)
    {
      // A null context is passed, so this call does not join any caller's SqlContext; the method
      // takes none.
      ConversationDAO.ExecuteNonQuery("dbo.ConversationMessageDeleteStatusUpdate", null,
        SqlUtil.CreateIntParam("UserId", userId), SqlUtil.CreateIntParam("ConversationMessageId", conversationMessageId));
    }

    /// <summary>
    /// Removes the messages (and their per-user rows) deleted more than the given days ago.
    /// </summary>
    public static void Clean(int daysToKeep, SqlContext context)
    {
      // For example, daysToKeep 30 is sent as DaysToKeep 30, and the procedure decides which rows
      // are old enough.
      ConversationDAO.ExecuteNonQuery("dbo.ConversationMessageClean", context, SqlUtil.CreateIntParam("DaysToKeep", daysToKeep));
    }
  }
}
