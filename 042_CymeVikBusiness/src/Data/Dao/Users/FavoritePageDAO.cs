/*
 * Reads, deletes and saves a user's favorite pages through stored procedures. Each call builds its
 * own command and runs it inside a SqlContext. Save picks Insert or Update by the entity's IsNew
 * flag and runs either one inside a single SqlContext created with true. The two private methods
 * only attach their command to the context they are given and execute it, so they depend on Save
 * having created that context. Insert writes the id and display order returned by the procedure
 * back onto the object.
 */
using System;
using System.Collections.Generic;
using CymeVik.Data.Core;
using CymeVik.Business.Users;

namespace CymeVik.Business.Data.Dao.Users
{
    public static class FavoritePageDAO
    {
        #region Public methods

        /// <summary>
        /// Passed to SqlReader in GetList so that the result column FavoritePageId is paired with
        /// the property Id.
        /// </summary>
        public static readonly IDictionary<string, string> NameChangeDictionary = new Dictionary<string, string>() { { "FavoritePageId", "Id" } };

        /// <summary>
        /// Errors from the procedure go to the context's HandleException rather than straight to
        /// the caller; whether they reach the caller depends on that method.
        /// </summary>
        public static void Delete(int favoritePageId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.FavoritePageDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePageId));

            using (var sqlContext = new SqlContext())
            {
                // The command is created outside the context but runs only after IntializeCommand
                // has bound it to that context.
                sqlContext.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    sqlContext.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Returns one FavoritePage per row for the user, in the order the procedure yields them,
        /// or an empty list when there are none. Unlike Delete and Save, exceptions here are not
        /// passed to HandleException.
        /// </summary>
        public static IList<FavoritePage> GetList(int userId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.FavoritePageListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

            var result = new List<FavoritePage>();
            using (var sqlContext = new SqlContext())
            {
                sqlContext.IntializeCommand(command);
                using (var reader = new SqlReader<FavoritePage>(command, NameChangeDictionary))
                {
                    while (reader.Read())
                    {
                        var favoritePage = new FavoritePage();
                        // SetProperties copies the current row onto a freshly created object, so
                        // each list entry is a separate instance.
                        reader.SetProperties(favoritePage);
                        result.Add(favoritePage);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The IsNew flag alone picks the path. An exception from either branch goes to
        /// HandleException of the same context.
        /// </summary>
        public static void Save(FavoritePage favoritePage)
        {
            using (var context = new SqlContext(true))
            {
                try
                {
                    if (favoritePage.IsNew)
                    {
                        Insert(favoritePage, context);
                    }
                    else
                    {
                        Update(favoritePage, context);
                    }
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        #endregion

        #region Private methods

        private static void Insert(FavoritePage favoritePage, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.FavoritePageInsert");
            // FavoritePageId and DisplayOrder carry the extra true flag, and they are the two
            // values read back after execution. The object's Id and DisplayOrder are therefore
            // replaced with whatever the procedure returns.
            command.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePage.Id, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", favoritePage.UserId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, favoritePage.Name));
            // The Page enum is stored as its integer value.
            command.Parameters.Add(SqlUtil.CreateIntParam("PageId", (int)favoritePage.Page));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("DisplayOrder", favoritePage.DisplayOrder, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", favoritePage.CustomerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", favoritePage.ProjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id1", favoritePage.Id1));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id2", favoritePage.Id2));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id3", favoritePage.Id3));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("Id4", favoritePage.Id4));

            context.IntializeCommand(command);
            command.ExecuteNonQuery();
            favoritePage.Id = SqlUtil.GetIntFromOutputParameter(command, "FavoritePageId");
            favoritePage.DisplayOrder = SqlUtil.GetIntFromOutputParameter(command, "DisplayOrder");
        }

        /// <summary>
        /// Only Name and DisplayOrder are sent along with the two ids. Changes made after insertion
        /// to Page, CustomerId, ProjectId or Id1 to Id4 are therefore not written by Save.
        /// </summary>
        private static void Update(FavoritePage favoritePage, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.FavoritePageUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("FavoritePageId", favoritePage.Id));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", favoritePage.UserId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, favoritePage.Name));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("DisplayOrder", favoritePage.DisplayOrder));

            context.IntializeCommand(command);
            command.ExecuteNonQuery();
        }

        #endregion
    }
}
