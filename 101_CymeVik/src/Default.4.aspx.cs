/*
 * Lists the entities that use a given item, where the item is chosen by page parameters. GetEntity
 * reads the item type and id from the page parameters and calls the matching where-used query. It
 * keeps the result in the data cache under one fixed key, so later calls reuse it. That cache
 * entry is removed once on a non-postback request, so a fresh visit queries again. FormatType
 * turns an entity type into display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class FindUsages_Default : EntityBasePage<IList<UsingEntityWithParent>>, IDoNotEnforcePageId
{
    // FIELDS /////////////////////////////////////////////////////////////////

    private bool _wasCleared = false;

    // CONSTRUCTORS ///////////////////////////////////////////////////////////

    public FindUsages_Default()
    {
        // Opening this page leaves page history and the data cache as they are; GetEntity clears
        // only its own cache entry.
        AddToHistory = false;
        ResetPageHistory = false;
        ResetCache = false;
    }

    // METHODS ////////////////////////////////////////////////////////////////

    protected override IDictionary GetDataCacheParameters() => ContextManager.Current.GetGlobalParameters();

    protected override IList<UsingEntityWithParent> GetEntity()
    {
        // _wasCleared keeps the removal to once per page instance if GetEntity runs more than once
        // in a request. On postbacks the cached list is kept.
        if (!_wasCleared && !Page.IsPostBack)
        {
            _wasCleared = true;
            DataCache.Remove("FindUsagesCacheKey");
        }

        // Rows are computed only when the key is absent, as on a first visit after the removal
        // above. A postback reuses the list computed earlier.
        if (!DataCache.Contains("FindUsagesCacheKey"))
        {
            IList<UsingEntityWithParent> rows;

            // Only an explicit true takes the universal subject variable path; null or false go to
            // the entity type switch.
            var isUniversal = PageParameters.Get<bool?>("IsUniversalSubjectVariable");
            if (isUniversal == true)
            {
                var variableId = PageParameters.Get<int>("VariableId");

                rows = CymeVik.Business.Managers.VariableManager.GetUniversalSubjectVariableWhereUsed(variableId);
            }
            else
            { 
                var entityType = PageParameters.Get<EntityType>("EntityTypeId");
                switch (entityType)
                {
                    // Chart, data view, file and table definitions all read their id from the
                    // ReferenceableEntity parameter. The other types use parameter names of their
                    // own.
                    case EntityType.ChartDefinition:
                        int chartDefinitionId = PageParameters.Get<int>("ReferenceableEntity");
                        rows = WorkspaceManager.GetChartDefinitionWhereUsed(chartDefinitionId);
                        break;

                    case EntityType.DataSet:
                        int dataSetId = PageParameters.Get<int>("DataSetId");
                        rows = WorkspaceManager.GetWorkspaceDataSetWhereUsed(dataSetId);
                        break;

                    case EntityType.DataSetOutputVariable:
                        int dataSetOutputVariableId = PageParameters.Get<int>("DataSetOutputVariableId");
                        rows = DataSetManager.GetDataSetOutputVariableWhereUsed(dataSetOutputVariableId);
                        break;

                    case EntityType.DataViewDefinition:
                        int dataViewDefinitionId = PageParameters.Get<int>("ReferenceableEntity");
                        rows = WorkspaceManager.GetDataViewDefinitionWhereUsed(dataViewDefinitionId);
                        break;

                    case EntityType.DataViewItemDefinition:
                        int dataViewItemDefinitionId = PageParameters.Get<int>("DataViewItemDefinitionId");
                        rows = WorkspaceManager.GetDataViewItemDefinitionWhereUsed(dataViewItemDefinitionId);
                        break;

                    case EntityType.FileDefinition:
                        int fileDefinitionId = PageParameters.Get<int>("ReferenceableEntity");
                        rows = WorkspaceManager.GetFileDefinitionWhereUsed(fileDefinitionId);
                        break;

                    case EntityType.Interval:
                        int intervalId = PageParameters.Get<int>("IntervalId");
                        rows = IntervalManager.GetWhereUsed(intervalId);
                        break;

                    // An interval variable group needs both the interval id and the group id, so
                    // it uses the two-argument IntervalManager.GetWhereUsed.
                    case EntityType.IntervalVariableGroup:
                        int intervalId1 = PageParameters.Get<int>("IntervalId");
                        int variableGroupId1 = PageParameters.Get<int>("VariableGroupId");
                        rows = IntervalManager.GetWhereUsed(intervalId1, variableGroupId1);
                        break;

                    case EntityType.TableDefinition:
                        int tableDefinitionId = PageParameters.Get<int>("ReferenceableEntity");
                        rows = WorkspaceManager.GetTableDefinitionWhereUsed(tableDefinitionId);
                        break;

                    case EntityType.VariableGroup:
                        int projectId2 = PageParameters.Get<int>("ProjectId");
                        int variableGroupId2 = PageParameters.Get<int>("VariableGroupId");
                        rows = VariableGroupManager.GetWhereUsed(projectId2, variableGroupId2);
                        break;

                    // The id comes from VariableIdentity; VariableId is read only on the universal
                    // path. Both VariableManager classes are written in full because both of their
                    // namespaces are imported, so the short name would be ambiguous.
                    case EntityType.Variable:
                        int projectId1 = PageParameters.Get<int>("ProjectId");
                        int variableId1 = PageParameters.Get<int>("VariableIdentity");
                        rows = CymeVik.Business.Variables.VariableManager.GetWhereUsed(projectId1, variableId1);
                        break;

                    default:
                        // Any other type, including Unknown, throws before anything is cached.
                        throw new Exception("Call to FindUsages GetEntity with an unknown EntityType: " + entityType);
                }
            }

            DataCache.AddCachedObject("FindUsagesCacheKey", rows);
        }
        // The result is always read back from the cache, so a freshly computed list and a reused
        // one come out the same way.
        return DataCache.GetCachedObject<IList<UsingEntityWithParent>>("FindUsagesCacheKey");
    }

    /// <summary>
    /// Unknown shows as an empty string. Any other type name gets spaces added before its capitals
    /// by StringUtils.
    /// </summary>
    protected string FormatType(EntityType type) => type != EntityType.Unknown ? StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(type.ToString()) : "";

}
