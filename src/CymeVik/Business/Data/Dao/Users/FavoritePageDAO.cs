/*
 * Stores and reads a user's favorite pages through stored procedures. GetList builds a
 * FavoritePage for each result row through SqlReader, passing NameChangeDictionary along with the
 * command. Save chooses Insert or Update from IsNew and runs either one on a single SqlContext,
 * sending any failure to that context's HandleException. Delete sends failures to HandleException
 * the same way. Insert copies the id and display order produced by the procedure back onto the
 * object.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Users;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Users
{
	public static class FavoritePageDAO
	{
		/// <summary>
		/// Passed to the SqlReader in GetList; it pairs the name FavoritePageId with the Id
		/// property of FavoritePage.
		/// </summary>
		public static readonly IDictionary<string, string> NameChangeDictionary = new Dictionary<string, string>
			{ { "FavoritePageId", "Id" } };

		public static void Delete(int favoritePageId)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.FavoritePageDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePageId));

			using (SqlContext context = new SqlContext())
			{
				context.InitializeCommand(cmd);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception exc)
				{
					// The failure goes to the context instead of being rethrown here, so whether
					// the caller sees an exception depends on HandleException.
					context.HandleException(exc);
				}
			}
		}

		public static IList<FavoritePage> GetList(int userId)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.FavoritePageListSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

			// Starts empty, so a user with no favorites gets an empty list, never null.
			List<FavoritePage> list = new List<FavoritePage>();

			using (SqlContext context = new SqlContext())
			{
				context.InitializeCommand(cmd);

				// Unlike Delete and Save, reading has no catch, so database errors reach the
				// caller directly.
				using (SqlReader<FavoritePage> reader = new SqlReader<FavoritePage>(cmd, NameChangeDictionary))
				{
					while (reader.Read())
					{
						// A new object is created for each row, and SetProperties fills it from
						// the current row.
						FavoritePage item = new FavoritePage();

						reader.SetProperties(item);

						list.Add(item);
					}
				}
			}

			return list;
		}

		public static void Save(FavoritePage favoritePage)
		{
			// Insert and Update both run on this one context, and neither catches, so their
			// exceptions land in the catch below.
			using (SqlContext context = new SqlContext(true))
			{
				try
				{
					if (favoritePage.IsNew)
						Insert(favoritePage, context);
					else
						Update(favoritePage, context);
				}
				catch (Exception exc)
				{
					context.HandleException(exc);
				}
			}
		}

		private static void Insert(FavoritePage favoritePage, SqlContext context)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.FavoritePageInsert");

			// The trailing true matches the two values read back after execution: FavoritePageId
			// and DisplayOrder are read from output parameters of the same names once the
			// procedure has run.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePage.Id, true));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", favoritePage.UserId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, favoritePage.Name));
			// Page is sent as its integer value under the name PageId.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PageId", (int)favoritePage.Page));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("DisplayOrder", favoritePage.DisplayOrder, true));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", favoritePage.CustomerId));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", favoritePage.ProjectId));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id1", favoritePage.Id1));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id2", favoritePage.Id2));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id3", favoritePage.Id3));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("Id4", favoritePage.Id4));

			context.InitializeCommand(cmd);
			cmd.ExecuteNonQuery();

			// These reads must come after ExecuteNonQuery, because output parameter values are
			// only filled once the procedure has run.
			favoritePage.Id = SqlUtil.GetIntFromOutputParameter(cmd, "FavoritePageId");
			favoritePage.DisplayOrder = SqlUtil.GetIntFromOutputParameter(cmd, "DisplayOrder");
		}

		private static void Update(FavoritePage favoritePage, SqlContext context)
		{
			// Sends only the id, user, name and display order, so page, customer, project and Id1
			// to Id4 of an existing favorite are not passed to the procedure.
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.FavoritePageUpdate");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePage.Id));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", favoritePage.UserId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, favoritePage.Name));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("DisplayOrder", favoritePage.DisplayOrder));

			context.InitializeCommand(cmd);
			cmd.ExecuteNonQuery();
		}
	}
}
