/*
 * Inserts or updates a user's per-project notification setting inside a SqlContext supplied by the
 * caller.
 */
using System;
using System.Data.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public class UserProjectAttributeDAO
    {

        /// <summary>
        /// The caller owns the context and this method does not dispose it, so the write runs on
        /// the connection and transaction it already holds.
        /// </summary>
        public static void Save(int userId, int projectId, bool sendNotifications, int lastUpdateUserId,
            SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.UserProjectAttributeInsertUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            // The boolean flag goes into a tinyint parameter rather than a bit.
            command.Parameters.Add(SqlUtil.CreateTinyIntParam("SendNotifications", sendNotifications, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

            try
            {
                // execute command here
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Failures are handed to the context's HandleException instead of propagating
                // straight out of this method.
                context.HandleException(ex);
            }
        }
       
    }
}
