/*
 * Thin service over the query DAOs. Every member forwards its arguments to QueryDAO, or to
 * QueryStatusDAO for variable-value revisions, and passes any SqlContext through unchanged. Update
 * is the only method that checks the query before writing, running QueryMetadata validation first.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data;
using CymeVik.Business.Data.Dao.Queries;
using CymeVik.Business.Metadata;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class QueryServices : IQueryServices
    {
        public void Delete(int lastUpdateUserId, int queryId, SqlContext sqlContext = null)
        {
            QueryDAO.Delete(lastUpdateUserId, queryId, sqlContext);
        }

        public Query Get(int queryId, SqlContext sqlContext = null)
        {
            return QueryDAO.Get(queryId, sqlContext);
        }

        public List<QueryRevision> GetComments(int queryId, SqlContext sqlContext = null)
        {
            return QueryDAO.GetComments(queryId, sqlContext);
        }

        /// <summary>
        /// Unlike the other members, this one gives the context no default, so the caller must
        /// supply one, though null can still be passed.
        /// </summary>
        public QueryStatus GetCurrentStatus(int queryId, SqlContext context)
        {
            return QueryDAO.GetStatus(queryId, context);
        }

        public IList<Query> GetList(int projectId, int subjectId, SqlContext sqlContext = null)
        {
            return QueryDAO.GetList(projectId, subjectId, sqlContext);
        }

        public IList<QueryReportDetail> GetReportDetails(int userId, int projectId, IList<int> siteIds, IList<int> statusIds, SqlContext sqlContext = null)
        {
            return QueryDAO.GetReportDetails(userId, projectId, siteIds, statusIds, sqlContext);
        }

        public List<QueryRevision> GetRevisions(int queryId, SqlContext sqlContext = null)
        {
            return QueryDAO.GetRevisions(queryId, sqlContext);
        }

        public IList<QueryVariableValueRevision> GetVariableValueRevisions(int queryId, SqlContext sqlContext = null)
        {
            return QueryStatusDAO.GetVariableValueRevisions(queryId, sqlContext);
        }

        /// <summary>
        /// Inserts without the QueryMetadata check that Update applies. The revision date and index
        /// go to the DAO as given, nulls included.
        /// </summary>
        public void Add(int lastUpdateUserId, Query query, DateTime? variableValueRevisionActionDate, int? variableValueRevisionActionIndex, SqlContext context = null)
        {
            QueryDAO.Add(lastUpdateUserId, query, variableValueRevisionActionDate, variableValueRevisionActionIndex, context);
        }

        public void Update(int lastUpdateUserId, Query query, DateTime? variableValueLastUpdateDate, string comment, SqlContext context = null)
        {
            // If Validate throws, the update never reaches the DAO.
            new QueryMetadata().Validate(query);

            QueryDAO.Update(lastUpdateUserId, query, variableValueLastUpdateDate, comment, context);
        }

        public void SaveComment(int queryId, int lastUpdateUserId, string comment, SqlContext sqlContext = null)
        {
            QueryDAO.SaveComment(queryId, lastUpdateUserId, comment, sqlContext);
        }
    }
}
