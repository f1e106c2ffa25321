/*
 * Reads, creates and deletes security token rows through named database commands, and purges
 * expired ones. Each method first builds its command and parameters. It then opens a SqlContext
 * and attaches the command with InitializeCommand before running it. Insert does this inside
 * ExecuteTransaction and copies the id the command assigns back onto the token.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Data.Core;
using SecurityToken = CymeVik.Business.Security.SecurityToken;

namespace CymeVik.Business.Data.Dao.Security
{
	public class SecurityTokenDAO
	{
        /// <summary>
        /// Wraps the caller's context in a new SqlContext. A failure while running the delete
        /// command is logged and swallowed rather than thrown, so a failed purge does not stop the
        /// caller.
        /// </summary>
        public static void Clean(SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenDeleteExpired");
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Loggers.Error.Error(ex, "Exception while cleaning Security Tokens");
                }
            }
        }

        /// <summary>
        /// Unlike Clean, this does not catch exceptions, so a failed delete reaches the caller
        /// through SqlContext.Execute.
        /// </summary>
        public static void Delete(int securityTokenId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", securityTokenId));

            SqlContext.Execute(context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns null when no row matches. Id is copied from the argument rather than read from
        /// the row. The stored type id is cast directly to SecurityTokenType, so the integer values
        /// in the database must match that enum.
        /// </summary>
        public static SecurityToken Get(int securityTokenId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", securityTokenId));
            using (var context = new SqlContext())
            {
                context.InitializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
	                if (reader.Read())
	                {
		                var record = new SecurityToken
		                {
			                Id = securityTokenId,
			                UserId = SqlUtil.ReadIntValue(reader, "UserId"),
			                Type = (SecurityTokenType)SqlUtil.ReadIntValue(reader, "SecurityTokenTypeId"),
			                ExpirationDate = SqlUtil.ReadDateTimeValue(reader, "ExpirationDate")
                        };
                        return record;
	                }
                }
            }

            return null;
        }

        public static void Insert(SecurityToken entity)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenInsert");
            // The id parameter is created with a third argument of true and read back after
            // execution. Whatever Id the caller set is overwritten by the value the command
            // returns.
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", entity.Id, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenTypeId", (int)entity.Type));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpirationDate", entity.ExpirationDate));

            SqlContext.ExecuteTransaction(context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();

                // The id is read inside the transaction delegate after ExecuteNonQuery has
                // returned. If the insert throws, entity.Id keeps its previous value.
                entity.Id = SqlUtil.GetIntFromOutputParameter(command, "SecurityTokenId");
            });
        }
	}
}
