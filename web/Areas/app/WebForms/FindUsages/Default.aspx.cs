/*
 * Builds a list of the places where one chosen entity is used and keeps it in the page's data
 * cache under one fixed key. GetEntity drops that cached list on a first, non-postback load, then,
 * if the key is missing, fills it from a manager call chosen by the page parameters; postbacks
 * find the key present and reuse the list. FormatType supplies the type label text for each row.
 * The constructor switches off history tracking, history reset and cache reset.
 */
using System;
using System.Collections.Generic;
using Osm = CymeVik.Common.Core;
using System.Web.Profile;
using System.Web.SessionState;
using Sdm = CymeVik.Business;
using Dal = CymeVik.Business.Data;
using Core = CymeVik.Web.UI.Core;
using Common = CymeVik.Common;
using Entities = CymeVik.Common.Core.Entities;
using Enums = CymeVik.Common.Core.Enums;
using Utils = CymeVik.Common.Core.Utils;
using DataManagers = CymeVik.Business.Managers;
using WorkspaceManager = CymeVik.Business.Managers.WorkspaceManager;
using VariableManager = CymeVik.Business.Managers.VariableManager;
using VariableManagerV2 = CymeVik.Business.Variables.VariableManager;
using DataSetManager = CymeVik.Business.Managers.DataSetManager;
using IntervalManager = CymeVik.Business.IntervalsNS.IntervalManager;
using VariableGroupManagerV2 = CymeVik.Business.Variables.VariableGroupManager;
using CymeVik.Business.Managers;

public partial class FindUsages_Default : Core.EntityBasePage<IList<Entities.UsingEntityWithParent>>, IRequiresSessionState, Core.Pages.IDoNotEnforcePageId
{
    /// <summary>
    /// One key shared by the clear, fill and read steps in GetEntity, so all three must use this
    /// same value.
    /// </summary>
    private const string FindUsagesCacheKey = "FindUsagesCacheKey";

    /// <summary>
    /// Lets the clear step run at most once per page instance, even if GetEntity is called several
    /// times while handling one request.
    /// </summary>
    private bool _wasCleared;

    #region Protected Properties

    /// <summary>
    /// Casts the context profile to the typed profile class; an InvalidCastException follows if the
    /// context holds another profile type.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Same cast pattern for the application instance, which must be the global_asax type.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #endregion

    #region Constructor

    public FindUsages_Default()
    {
        // All three flags are set to false here, so this page is not recorded in history, does not
        // reset history and does not reset the cache.
        this.AddToHistory = false;
        this.ResetPageHistory = false;
        this.ResetCache = false;
    }

    #endregion

    #region Abstract Implementations

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // The base page receives the global context parameters as its data cache parameters.
        return Core.ContextManager.Current.GetGlobalParameters();
    }

    #endregion

    protected override IList<Entities.UsingEntityWithParent> GetEntity()
    {
        // On a fresh load any list left from an earlier visit is removed so the query runs again;
        // on a postback the list stays and no manager call is made.
        if (!this._wasCleared && !Page.IsPostBack)
        {
            this._wasCleared = true;
            this.DataCache.Remove(FindUsagesCacheKey);
        }

        if (!this.DataCache.Contains(FindUsagesCacheKey))
        {
            bool? isUniversalSubjectVariable = this.PageParameters.Get<bool?>("IsUniversalSubjectVariable");
            // Only an explicit true takes this branch; a false or a missing parameter falls
            // through to the entity-type switch.
            if (isUniversalSubjectVariable.GetValueOrDefault(false) && isUniversalSubjectVariable.HasValue)
            {
                int variableId = this.PageParameters.Get<int>("VariableId");
                this.DataCache.AddCachedObject(FindUsagesCacheKey, VariableManager.GetUniversalSubjectVariableWhereUsed(variableId));
            }
            else
            {
                // Each case below reads its own id parameter. Chart, DataView, File and Table all
                // read "ReferenceableEntity", while the other types use names of their own, so the
                // caller must send the name that matches the type.
                var entityType = this.PageParameters.Get<Enums.EntityType>(
                    "EntityTypeId");
                switch (entityType)
                {
                    case Enums.EntityType.Chart:
                        int chartDefinitionId = this.PageParameters.Get<int>("ReferenceableEntity");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetChartDefinitionWhereUsed(chartDefinitionId));
                        break;
                    case Enums.EntityType.DataSet:
                        int dataSetId = this.PageParameters.Get<int>("DataSetId");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetWorkspaceDataSetWhereUsed(dataSetId));
                        break;
                    case Enums.EntityType.DataSetOutputVariable:
                        int dataSetOutputVariableId = this.PageParameters.Get<int>("DataSetOutputVariableId");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, DataSetManager.GetDataSetOutputVariableWhereUsed(dataSetOutputVariableId));
                        break;
                    case Enums.EntityType.DataView:
                        int dataViewDefinitionId = this.PageParameters.Get<int>("ReferenceableEntity");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetDataViewDefinitionWhereUsed(dataViewDefinitionId));
                        break;
                    case Enums.EntityType.DataViewItem:
                        int dataViewItemDefinitionId = this.PageParameters.Get<int>("DataViewItemDefinitionId");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetDataViewItemDefinitionWhereUsed(dataViewItemDefinitionId));
                        break;
                    case Enums.EntityType.File:
                        int fileDefinitionId = this.PageParameters.Get<int>("ReferenceableEntity");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetFileDefinitionWhereUsed(fileDefinitionId));
                        break;
                    case Enums.EntityType.Interval:
                        int intervalId = this.PageParameters.Get<int>("IntervalId");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, IntervalManager.GetWhereUsed(intervalId));
                        break;
                    case Enums.EntityType.IntervalVariableGroup:
                        // Reads the same "IntervalId" parameter as the Interval case, but also
                        // passes the variable group id to the two-argument GetWhereUsed.
                        int intervalIdForVariableCell = this.PageParameters.Get<int>("IntervalId");
                        int variableGroupId = this.PageParameters.Get<int>("VariableGroupId");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, IntervalManager.GetWhereUsed(intervalIdForVariableCell, variableGroupId));
                        break;
                    case Enums.EntityType.Table:
                        int tableDefinitionId = this.PageParameters.Get<int>("ReferenceableEntity");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, WorkspaceManager.GetTableDefinitionWhereUsed(tableDefinitionId));
                        break;
                    case Enums.EntityType.VariableGroup:
                        // Variable groups and variables are looked up by project id together with
                        // their own id, through the V2 managers.
                        int projectId = this.PageParameters.Get<int>("ProjectId");
                        int variableGroupId1 = this.PageParameters.Get<int>("VariableGroupId");

                        this.DataCache.AddCachedObject(FindUsagesCacheKey, VariableGroupManagerV2.GetWhereUsed(projectId, variableGroupId1));
                        break;
                    case Enums.EntityType.Variable:
                        int projectId1 = this.PageParameters.Get<int>("ProjectId");
                        int varId = this.PageParameters.Get<int>("VariableIdentity");
                        this.DataCache.AddCachedObject(FindUsagesCacheKey, VariableManagerV2.GetWhereUsed(projectId1, varId));
                        break;
                    // Any entity type not listed above, including UnKnown, stops the page here. A
                    // newly supported type needs its own case.
                    default :
                        throw new Exception("Call to FindUsages GetEntity with an unknown EntityType: " + entityType);
                }
            }
        }

        // Every path ends with this read, so the result is whatever the cache holds under the key,
        // whether it was stored just now or on an earlier request.
        return this.DataCache.GetCachedObject<IList<Entities.UsingEntityWithParent>>(FindUsagesCacheKey);
    }

    /// <summary>
    /// Turns an entity type name into readable text for display, with spaces before capitals and
    /// the "Id" part uppercased by the helper. UnKnown yields an empty string, so that row shows no
    /// type label.
    /// </summary>
    protected string FormatType(Enums.EntityType type)
    {
        // UnKnown is checked first so that its enum name never reaches the formatting helper.
        if (type == Enums.EntityType.UnKnown)
        {
            return "";
        }
        else
        {
            return Utils.StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(type.ToString());
        }
    }
}
