/*
 * Reads the ConversationMessageUser rows of one conversation through a compiled LINQ query on an
 * untracked ConversationDataContext. When a SqlContext is given, the query shares its connection
 * and transaction.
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
  public static class ConversationMessageUserDAO
  {
    



    public static System.Collections.Generic.IList<ConversationMessageUser> GetConversationList(int conversationId
      , SqlContext context )
    {


      // A null context falls back to a parameterless ConversationDataContext.
      using (ConversationDataContext con = GetDataContextForSelect(context))
      {
         // ToList reads the rows before the context is disposed; a conversation with no rows gives
         // an empty list, not null.
         return CompiledQueryExecutor.Execute(con, LinqQuery.GetConversationListQuery, conversationId ).ToList();
      }
    }
    private static ConversationDataContext GetDataContextForSelect()
    {
      return new ConversationDataContext { ObjectTrackingEnabled = false };
    }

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



   private static class LinqQuery
    {
      /// <summary>
      /// Filters on the conversation id only, so rows come back in whatever order the database
      /// returns them.
      /// </summary>
      internal static readonly Expression<Func<ConversationDataContext, int, IQueryable<ConversationMessageUser>>> GetConversationListQuery =
       (db, conversationId) =>


        db.ConversationMessageUser.Where( cmu => cmu.ConversationId == conversationId );
    }
  }
}
