using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Data query operations. Most methods take an optional context.
  /// </summary>
  public interface IQueryServices
  {
    /// <summary>
    /// The revision date and index are nullable. When both are given, they point the query at one
    /// revision of a variable value.
    /// </summary>
    void Add(int lastUpdateUserId, Query query, DateTime? variableValueRevisionActionDate, int? variableValueRevisionActionIndex, SqlContext context = null);

    /// <summary>
    /// Records the user who deletes the query.
    /// </summary>
    void Delete(int lastUpdateUserId, int queryId, SqlContext sqlContext = null);

    /// <summary>
    /// Loads a single query by its id.
    /// </summary>
    Query Get(int queryId, SqlContext sqlContext = null);

    /// <summary>
    /// All queries for one subject in one project.
    /// </summary>
    IList<Query> GetList(int projectId, int subjectId, SqlContext sqlContext = null);

    /// <summary>
    /// Gets the comment revisions for the query.
    /// </summary>
    /// <param name="queryId">The query id.</param>
    /// <param name="sqlContext">The SqlContext object to work under.</param>
    /// <returns>Empty or populated list.</returns>
    List<QueryRevision> GetComments(int queryId, SqlContext sqlContext = null);

    /// <summary>
    /// Gets the most recent status of a query from the history
    /// </summary>
    /// <param name="queryId">The query id.</param>
    /// <param name="context">The SqlContext object to work under.</param>
    QueryStatus GetCurrentStatus(int queryId, SqlContext context);

    /// <summary>
    /// Gets query report.
    /// </summary>
    /// <param name="userId">The user id executing the call.</param>
    /// <param name="projectId">The non-null project id with queries.</param>
    /// <param name="siteIds">The non-null list of site ids the query report results will be limited to.  Valid query results may or may not have site assignments.  Can NOT be empty.</param>
    /// <param name="statusIds">The non-null list of query status ids the query report results will be limited to.  Can NOT be empty.</param>
    /// <param name="sqlContext">The SqlContext object to work under.</param>
    /// <returns>Empty or populated query report summaries list.</returns>
    IList<QueryReportDetail> GetReportDetails(int userId, int projectId, IList<int> siteIds, IList<int> statusIds, SqlContext sqlContext = null);

    /// <summary>
    /// Gets the revisions for the query.
    /// </summary>
    /// <param name="queryId">The query id.</param>
    /// <param name="sqlContext">The SqlContext object to work under.</param>
    /// <returns>Empty or populated list.</returns>
    List<QueryRevision> GetRevisions(int queryId, SqlContext sqlContext = null);
    
    /// <summary>
    /// Gets the variable value revisions of the query.
    /// </summary>
    /// <param name="queryId">The query id.</param>
    /// <param name="sqlContext">The SqlContext object to work under.</param>
    /// <returns>Empty or populated list.</returns>
    IList<QueryVariableValueRevision> GetVariableValueRevisions(int queryId, SqlContext sqlContext = null);

    /// <summary>
    /// Adds a comment to a query, recorded with the user who wrote it.
    /// </summary>
    void SaveComment(int queryId, int lastUpdateUserId, string comment, SqlContext sqlContext = null);

    /// <summary>
    /// Updates the query status.
    /// </summary>
    /// <param name="lastUpdateUserId">The last update user id</param>
    /// <param name="query">The query to save.</param>
    /// <param name="variableValueLastUpdateDate">The last variable value update date.</param>
    /// <param name="comment">Optional comment.</param>
    /// <param name="context">The context to work under.</param>
    void Update(int lastUpdateUserId, Query query, DateTime? variableValueLastUpdateDate, string comment, SqlContext context = null);
  }
}
