/*
 * Static pass-through for queries: deletion goes directly to the data-access class, while reading
 * open queries, reading a single query and updating go through the query facade.
 */
using System.Collections.Generic;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;

namespace CymeVik.Business.QueryNS
{
	public static class QueryManager
	{
		public static void Delete(int queryId)
		{
			QueryDAO.Delete(queryId);
		}

		public static List<Query> GetOpenEncounterQueries(int projectId, int subjectId, int encounterId)
		{
			return QueryFacade.GetOpenEncounterQueries(projectId, subjectId, encounterId);
		}

		public static List<Query> GetOpenProjectSubjectQueries(int projectId, int subjectId)
		{
			return QueryFacade.GetOpenProjectSubjectQueries(projectId, subjectId);
		}

		public static Query GetQuery(int queryId)
		{
			return QueryFacade.GetQuery(queryId);
		}

		public static void Update(Query query)
		{
			QueryFacade.Update(query);
		}
	}
}
