/*
 * Dialog page that creates or edits a query. GetEntity builds the query once and caches it under
 * "Query". A VariableId request parameter starts a new query for the current subject and variable,
 * tied to an encounter when an encounter holder is cached. Otherwise the query named by the
 * QueryId parameter is loaded. OnSave copies the name and description fields into that query,
 * appends history and updates it through QueryManager.
 */
using System;
using System.Collections;

using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Variables;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;

public class Queries_UpdateQueryDialog : UpdateEntityBasePage<Query>, IDoNotEnforcePageId
{
    private const string CacheKey = "Query";

    protected TextBox Name;
    protected TextArea Description;
    protected SaveAndContinueButton SaveAndContinueButton;

    public Queries_UpdateQueryDialog()
    {
        ResetCache = false;
    }

    protected int? EncounterId
    {
        get 
        {
            // With no encounter holder cached, this returns null, and GetEntity then uses the
            // Query constructor without an encounter.
            if (!DataCache.Contains(EncounterDataLoaders.EncounterHolder))
            {
                return null;
            }
        
            return DataCache.GetCachedObject(EncounterDataLoaders.EncounterHolder).EncounterId;
        }
    }

    protected int SubjectId
    {
        get { return DataCache.GetCachedObject(SubjectsDataLoaders.SubjectWithProjectData).SubjectId; }
    }


    /// <summary>
    /// A new history entry with status Opened is added on every save, and the query is saved
    /// through QueryManager.
    /// </summary>
    public override bool OnSave()
    {
        // The text box values overwrite the entity's name and description on every save.
        Entity.QueryName = Name.Text;
        Entity.Description = Description.Text;
        Entity.AddHistory(QueryStatus.Opened, QueryReason.NotSet, "");

		QueryManager.Update(Entity);

		return true;
    }

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}

	protected override Query GetEntity()
	{
	    if (!DataCache.Contains(CacheKey))
	    {
            var variableId = TypeConvert.ChangeType<int?>(Request.Params["VariableId"]);

            Query query;

	        // Unboxing requires the "projectId" cache parameter to hold an int.
	        var projectId = (int)DataCache.Parameters["projectId"];

	        // When a VariableId is present, a new query is created, and the QueryId parameter is
	        // ignored.
	        if (variableId != null)
	        {
	            query = EncounterId == null 
                            ? new Query(CymeVikPrincipal.Current.UserId, projectId, SubjectId, variableId.Value) 
                            : new Query(CymeVikPrincipal.Current.UserId, projectId, SubjectId, EncounterId.Value, variableId.Value);

	        }
	        else
	        {
	            var queryId = DataTypeConvert.ToInt(Request.Params["QueryId"]);
                query = QueryManager.GetQuery(queryId);
	        }

	        DataCache.AddCachedObject(CacheKey, query);
	    }

	    return DataCache.GetCachedObject<Query>(CacheKey);
	}
}
