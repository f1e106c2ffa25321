/*
 * Reads one query from the page's data cache, keyed by the global parameters plus the query id,
 * and hands that same entity to the summary, attributes and history controls, while saving is
 * refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using CymeVik.Business.QueryNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Core;
using CymeVik.Common.Core.Enums;

public class Queries_Update : UpdateEntityBasePage<Query>
{
	protected Queries_Controls_Summary Summary;
	protected Queries_Controls_Attributes Attributes;
	protected Queries_Controls_HistoryList HistoryList;

	/// <summary>
	/// Returning false means this page never saves.
	/// </summary>
	public override bool OnSave()
	{
		return false;
	}

	protected override IDictionary GetDataCacheParameters()
	{
		var dictionary = ContextManager.Current.GetGlobalParameters();
		// Add, unlike the indexer, throws if the global parameters already hold a "queryId" key.
		dictionary.Add("queryId", EntityId);
		return dictionary;
	}

	protected override Query GetEntity()
	{
		return DataCache.GetCachedObject(SubjectsDataLoaders.Query);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// History rows are taken from the already loaded query.
	/// </summary>
	protected List<QueryHistory> HistoryList_GetData()
	{
		return Entity.History;
	}

	protected Query Attributes_GetData()
	{
		return Entity;
	}

	/// <summary>
	/// Summary and Attributes get the same query instance.
	/// </summary>
	protected Query Summary_GetData()
	{
		return Entity;
	}
}
