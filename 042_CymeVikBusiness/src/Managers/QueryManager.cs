using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Queries;
using CymeVik.Business.Queries;

namespace CymeVik.Business.Managers
{
    /// <summary>
    /// This class contains utility methods for working with CymeVik queries.
    /// </summary>
    public static class QueryManager
    {
        #region delete

        /// <summary>
        /// Deletes a query based on the specified query id.
        /// </summary>
        /// <param name="queryId">The query id.</param>
        public static void Delete(int queryId)
        {
            // The delete goes straight to the DAO, with no existence check. What happens for an
            // unknown id depends on QueryDAO.Delete.
            QueryDAO.Delete(queryId);
        }

        #endregion

        #region select
        
        /// <summary>
        /// Gets a list of all queries for the specified project id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>A list of all queries for the specified project id.</returns>
        public static IList<QueryForDisplay> GetList(int projectId)
        {
            // The list returned by the DAO is handed back as is. An empty list means the project
            // currently has no queries.
            return QueryDAO.GetList(projectId);
        }

        /// <summary>
        /// Gets a query based on the specified query id.
        /// </summary>
        /// <param name="queryId">The query id.</param>
        /// <returns>A single query based on the specified query id.</returns>
        public static Query GetQuery(int queryId)
        {
            // The second argument to GetByKey is passed as true. This method always uses that form
            // of the lookup.
            return QueryDAO.GetByKey(queryId, true);
        }

        #endregion

        #region update

        /// <summary>
        /// Updates the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        public static void Update(Query query)
        {
            // Save is used for both inserting and updating, so the caller must pass a fully
            // populated Query.
            QueryDAO.Save(query);
        }

        #endregion
    }
}
