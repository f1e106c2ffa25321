/*
 * Lists the cached subject's open queries for the VariableId request parameter, narrowed to the
 * cached encounter when one is present. The data cache is kept between requests so subject and
 * encounter objects cached earlier stay reachable, and the projectId comes from the global context
 * parameters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.QueryNS;
using CymeVik.Core;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public class Queries_ViewQueriesDialog : BasePage, IDoNotEnforcePageId
{
	protected QueryListView ListView;

	public Queries_ViewQueriesDialog()
	{
		ResetCache = false;
	}

	/// <summary>
	/// Returns only the subject's open queries (the encounter's, when one is cached) that belong to
	/// the requested variable.
	/// </summary>
	protected IList<Query> QueryList_GetData()
	{
		var projectId = (int)DataCache.Parameters["projectId"];
		var subjectId = DataCache.GetCachedObject(SubjectsDataLoaders.SubjectWithProjectData).SubjectId;

		// When an encounter holder is cached, its EncounterId must have a value, since Value is
		// read directly.
		var queries = DataCache.Contains(EncounterDataLoaders.EncounterHolder)
			? QueryManager.GetOpenEncounterQueries(projectId, subjectId, DataCache.GetCachedObject(EncounterDataLoaders.EncounterHolder).EncounterId.Value)
			: QueryManager.GetOpenProjectSubjectQueries(projectId, subjectId);

		var variableId = DataTypeConvert.ToInt(Request.Params["VariableId"]);

		// The variable filter runs in memory on the manager's result, and ToList returns a
		// materialized list to the list view.
		return (from q in queries where q.VariableId == variableId select q).ToList();
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}
}
