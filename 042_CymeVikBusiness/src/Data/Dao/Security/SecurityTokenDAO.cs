/*
 * Manages security tokens through stored procedures: creating them, loading one by id, deleting
 * one, and purging expired ones. Each method builds its SqlCommand first and then binds it to a
 * SqlContext, either a using-scoped one or one supplied by SqlContext.Execute or
 * ExecuteTransaction.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Data.Core;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.Security{
	public class SecurityTokenDAO
	{
        /// <summary>
        /// Any exception from the purge is logged and swallowed, so a caller never learns whether
        /// the cleanup ran.
        /// </summary>
        public static void Clean() 
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenDeleteExpired");
            using (var context = new SqlContext(false))
            {
                context.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Common.Core.Loggers.Error.Error("Exception while cleaning Security Tokens", ex);
                }
            }
        }
		
    	public static void Delete(int securityTokenId) 
		{
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenDelete");  
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", securityTokenId, false));
			SqlContext.Execute(context => 
				{
                context.IntializeCommand(command);
                command.ExecuteNonQuery();
				});
		}

    
    	public static SecurityToken Get(int securityTokenId) 
		{
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", securityTokenId, false));
            using (var context = new SqlContext(false))
            {
                context.IntializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        SecurityToken entity = new SecurityToken();
                        // The id comes from the argument, not from the row; only the user, type
                        // and expiration are read.
                        entity.Id = securityTokenId;
                        entity.UserId = SqlUtil.ReadIntValue(reader, "UserId");
                        // The stored integer is cast straight to the enum, so a type id with no
                        // matching member still yields a value.
                        entity.Type = (Common.Core.Encryption.SecurityTokenType)SqlUtil.ReadIntValue(reader, "SecurityTokenTypeId");
                        entity.ExpirationDate = SqlUtil.ReadDateTimeValue(reader, "ExpirationDate");
                        return entity;
                    }
                    // No row means no such token, reported as null rather than as an exception.
                    return null;
                }
            }
           
            
		}
	
    	public static void Insert(SecurityToken entity) 
		{
            var command = SqlUtil.CreateSqlCommand("dbo.SecurityTokenInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenId", entity.Id, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SecurityTokenTypeId", (int)entity.Type, false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpirationDate", entity.ExpirationDate, false));
			SqlContext.ExecuteTransaction(context => 
				{
                context.IntializeCommand(command);
                command.ExecuteNonQuery();
                // After the insert, the value of the SecurityTokenId output parameter overwrites
                // entity.Id, so the caller's object carries the new key.
                entity.Id = SqlUtil.GetIntFromOutputParameter(command, "SecurityTokenId");
				});
		}

	}
}
