/*
 * Declares query operations: add, update, delete, get, list per subject, report details filtered
 * by lists of site and status ids, revisions, comments and variable value revisions. Every member
 * takes a SqlContext, and it is optional everywhere except in GetCurrentStatus.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IQueryServices
	{
		/// <summary>
		/// Add takes a nullable pair of revision action date and index. Update instead takes a
		/// nullable last-update date for the variable value and a comment.
		/// </summary>
		void Add(int lastUpdateUserId, Query query, DateTime? variableValueRevisionActionDate, int? variableValueRevisionActionIndex, SqlContext context = null);

		void Delete(int lastUpdateUserId, int queryId, SqlContext sqlContext = null);

		Query Get(int queryId, SqlContext sqlContext = null);

		List<QueryRevision> GetComments(int queryId, SqlContext sqlContext = null);

		QueryStatus GetCurrentStatus(int queryId, SqlContext context);

		IList<Query> GetList(int projectId, int subjectId, SqlContext sqlContext = null);

		IList<QueryReportDetail> GetReportDetails(int userId, int projectId, IList<int> siteIds, IList<int> statusIds, SqlContext sqlContext = null);

		List<QueryRevision> GetRevisions(int queryId, SqlContext sqlContext = null);

		IList<QueryVariableValueRevision> GetVariableValueRevisions(int queryId, SqlContext sqlContext = null);

		void SaveComment(int queryId, int lastUpdateUserId, string comment, SqlContext sqlContext = null);

		void Update(int lastUpdateUserId, Query query, DateTime? variableValueLastUpdateDate, string comment, SqlContext context = null);
	}
}
