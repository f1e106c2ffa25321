/*
 * Writes and purges user activity records through stored procedures. Add opens its own SqlContext
 * and hands failures to HandleException. Clean runs through a context built from one the caller
 * supplies, and when the delete fails it only logs the error, so the caller carries on.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Users
{
	public static class UserActivityDAO
	{
		public static void Clean(int daysToKeep, SqlContext context)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserActivityDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("DaysToKeep", daysToKeep));

			// Built from the caller's context. If the delete fails, the error is written to the
			// error logger and swallowed instead of reaching the caller.
			using (SqlContext localContext = new SqlContext(context))
			{
				localContext.InitializeCommand(cmd);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception exc)
				{
					Common.Core.Loggers.Error.Error(exc, "Exception while cleaning Page Visits");
				}
			}
		}

		/// <summary>
		/// Id1 to Id4 default to null, so callers pass only the extra ids they have; Description is
		/// sent as a varchar of up to 500 characters.
		/// </summary>
		public static void Add(int userId, int customerId, int projectId, string description, int? id1 = null, int? id2 = null, int? id3 = null, int? id4 = null)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserActivityInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, description));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id1", id1));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id2", id2));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id3", id3));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id4", id4));

			using (SqlContext context = new SqlContext())
			{
				context.InitializeCommand(cmd);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception exc)
				{
					context.HandleException(exc);
				}
			}
		}
	}
}
