/*
 * Implements IQueryServices as a thin layer over the query data-access classes. Each call is
 * forwarded with its arguments unchanged, and the optional SqlContext is passed through so a
 * caller can group several operations in one context. Nearly every method goes to QueryDAO.
 * Variable-value revisions come from QueryVariableValueRevisionDAO instead. Update is the only
 * method that does work of its own: it runs metadata validation before the write.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Queries;
using CymeVik.Business.Queries;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
  public class QueryServices : IQueryServices
  {
    #region IQueryServices Members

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
    /// Unlike the other methods, the context here is required rather than defaulting to null, and
    /// the call goes to QueryDAO.GetStatus.
    /// </summary>
    public QueryStatus GetCurrentStatus(int queryId, SqlContext context)
    {
      return QueryDAO.GetStatus(queryId, context);
    }

    public IList<Query> GetList(int projectId, int subjectId, SqlContext sqlContext = null)
    {
      return QueryDAO.GetList(projectId, subjectId, sqlContext);
    }

    /// <summary>
    /// The site and status id lists are handed to the DAO unchanged; any filtering by them happens
    /// there.
    /// </summary>
    public IList<QueryReportDetail> GetReportDetails(int userId, int projectId, IList<int> siteIds, IList<int> statusIds,
      SqlContext sqlContext = null)
    {
      return QueryDAO.GetReportDetails(userId, projectId, siteIds, statusIds, sqlContext);
    }

    public List<QueryRevision> GetRevisions(int queryId, SqlContext sqlContext = null)
    {
      return QueryDAO.GetRevisions(queryId, sqlContext);
    }

    public IList<QueryVariableValueRevision> GetVariableValueRevisions(int queryId, SqlContext sqlContext = null)
    {
      return QueryVariableValueRevisionDAO.GetVariableValueRevisions(queryId, sqlContext);
    }

    /// <summary>
    /// The nullable revision action date and index are forwarded as given, and no QueryMetadata
    /// validation is applied on this path.
    /// </summary>
    public void Add(int lastUpdateUserId, Query query, DateTime? variableValueRevisionActionDate,
      int? variableValueRevisionActionIndex, SqlContext context = null)
    {
      QueryDAO.Add(lastUpdateUserId, query, variableValueRevisionActionDate, variableValueRevisionActionIndex, context);
    }

    public void Update(int lastUpdateUserId, Query query, DateTime? variableValueLastUpdateDate, string comment,
      SqlContext context = null)
    {
      // Validation is placed before the DAO call so it runs ahead of any write; its return value,
      // if any, is not used here.
      new Metadata.QueryMetadata().Validate(query);
      QueryDAO.Update(lastUpdateUserId, query, variableValueLastUpdateDate, comment, context);
    }

    public void SaveComment(int queryId, int lastUpdateUserId, string comment, SqlContext sqlContext = null)
    {
      QueryDAO.SaveComment(queryId, lastUpdateUserId, comment, sqlContext);
    }

    #endregion
  }
}
