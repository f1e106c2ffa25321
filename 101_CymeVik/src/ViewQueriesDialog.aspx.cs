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
	/// Returns only the queries in the shared adapter that belong to the requested variable.
	/// </summary>
	protected IList<Query> QueryList_GetData()
	{
		var adapter = Env.Cache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");

		var queries = adapter.Queries;

		var variableId = DataTypeConvert.ToInt(Request.Params["VariableId"]);

		return (from q in queries where q.VariableId == variableId select q).ToList();
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return Env.Context.GetGlobalParameters();
	}
}
