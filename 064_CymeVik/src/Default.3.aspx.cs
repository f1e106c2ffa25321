/*
 * Builds the list of places where one entity is used, for a usages page that is kept out of page
 * history. GetEntity picks the lookup from page parameters. It either handles a universal subject
 * variable or switches on an entity type, and each type reads its own id parameter. The results
 * are cached under one fixed key. The cache is emptied on the first non-postback load, so
 * postbacks reuse the list while a fresh visit queries again. FormatType turns an entity type into
 * display text for the rendered rows.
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
using CymeVik.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class FindUsages_Default : EntityBasePage<IList<UsingEntityWithParent>>, IDoNotEnforcePageId
{
  /// <summary>
  /// Set once the cached list has been dropped during this page instance, so later GetEntity calls
  /// in the same request do not drop it again.
  /// </summary>
  private bool _wasCleared;

  public FindUsages_Default()
  {
    AddToHistory = false;
    ResetPageHistory = false;
    ResetCache = false;
  }

  /// <summary>
  /// Supplies only the global parameters; nothing identifying the searched entity is added, which
  /// is why the fixed cache key is cleared on a fresh load.
  /// </summary>
  protected override IDictionary GetDataCacheParameters()
  {
    return ContextManager.Current.GetGlobalParameters();
  }

  protected override IList<UsingEntityWithParent> GetEntity()
  {
    // Only a first GET load clears the cache; on postback the cached list is kept so the page
    // shows the same results it rendered before.
    if (!_wasCleared && !Page.IsPostBack)
    {
      _wasCleared = true; // clear it once on first page load, but not again on postback
      DataCache.Remove("FindUsagesCacheKey");
    }

    // The query runs only when nothing is cached under the key, which happens after the clear
    // above or on a postback whose cache has no entry.
    if (!DataCache.Contains("FindUsagesCacheKey"))
    {
      IList<UsingEntityWithParent> results;
      // Read as nullable, so a missing or false parameter falls through to the entity-type switch;
      // only an explicit true takes this branch.
      var isUniversalSubjectVariable = PageParameters.Get<bool?>("IsUniversalSubjectVariable");
      if (isUniversalSubjectVariable == true)
      {
        var variableId = PageParameters.Get<int>("VariableId");
        var usedInLayout = PageParameters.Get<bool>("UsedInLayout");
        var usedInDependency = PageParameters.Get<bool>("UsedInDependency");
        results = CymeVik.Business.Managers.VariableManager.GetUniversalSubjectVariableWhereUsed(variableId);
        // The Layout and Dependency flags come from the caller rather than the manager query, and
        // add placeholder rows with -1 ids and EntityType.None.
        if (usedInLayout)
          results.Add(new UsingEntityWithParent(-1, null, EntityType.None, -1, "Layout", EntityType.Layout));
        if (usedInDependency)
          results.Add(new UsingEntityWithParent(-1, null, EntityType.None, -1, "Dependency", EntityType.Dependency));
      }
      else
      {
        var entityTypeId = PageParameters.Get<EntityType>("EntityTypeId");
        switch (entityTypeId)
        {
          case EntityType.ChartDefinition:
            // ChartDefinition, DataViewDefinition, FileDefinition and TableDefinition all read
            // their id from the shared "ReferenceableEntity" parameter; the other types use
            // type-specific parameter names.
            results = WorkspaceManager.GetChartDefinitionWhereUsed(PageParameters.Get<int>("ReferenceableEntity"));
            break;
          case EntityType.DataSet:
            results = WorkspaceManager.GetWorkspaceDataSetWhereUsed(PageParameters.Get<int>("DataSetId"));
            break;
          case EntityType.DataSetOutputVariable:
            results = DataSetManager.GetDataSetOutputVariableWhereUsed(PageParameters.Get<int>("DataSetOutputVariableId"));
            break;
          case EntityType.DataViewDefinition:
            results = WorkspaceManager.GetDataViewDefinitionWhereUsed(PageParameters.Get<int>("ReferenceableEntity"));
            break;
          case EntityType.DataViewItemDefinition:
            results = WorkspaceManager.GetDataViewItemDefinitionWhereUsed(PageParameters.Get<int>("DataViewItemDefinitionId"));
            break;
          case EntityType.FileDefinition:
            results = WorkspaceManager.GetFileDefinitionWhereUsed(PageParameters.Get<int>("ReferenceableEntity"));
            break;
          case EntityType.IntervalDefinition:
            results = IntervalManager.GetWhereUsed(PageParameters.Get<int>("IntervalId"));
            break;
          case EntityType.IntervalGroupDivider:
            var intervalId = PageParameters.Get<int>("IntervalId");
            // The interval group id for a divider is taken from the "VariableGroupId" parameter.
            var intervalGroupId = PageParameters.Get<int>("VariableGroupId");
            results = IntervalManager.GetWhereUsed(intervalId, intervalGroupId);
            break;
          case EntityType.TableDefinition:
            results = WorkspaceManager.GetTableDefinitionWhereUsed(PageParameters.Get<int>("ReferenceableEntity"));
            break;
          case EntityType.VariableGroup:
            var projectId = PageParameters.Get<int>("ProjectId");
            var variableGroupId = PageParameters.Get<int>("VariableGroupId");
            results = VariableGroupManager.GetWhereUsed(projectId, variableGroupId);
            break;
          case EntityType.VariableIdentity:
            var projectId2 = PageParameters.Get<int>("ProjectId");
            var variableId = PageParameters.Get<int>("VariableIdentity");
            var usedInLayout = PageParameters.Get<bool>("UsedInLayout");
            var usedInDependency = PageParameters.Get<bool>("UsedInDependency");
            results = CymeVik.Business.Variables.VariableManager.GetWhereUsed(projectId2, variableId);
            // Same placeholder rows as the universal branch, driven by the same two flags.
            if (usedInLayout)
              results.Add(new UsingEntityWithParent(-1, null, EntityType.None, -1, "Layout", EntityType.Layout));
            if (usedInDependency)
              results.Add(new UsingEntityWithParent(-1, null, EntityType.None, -1, "Dependency", EntityType.Dependency));
            break;
          default:
            // An entity type with no case here fails the request instead of caching an empty list.
            throw new Exception("Call to FindUsages GetEntity with an unknown EntityType: " + entityTypeId);
        }
      }

      DataCache.AddCachedObject("FindUsagesCacheKey", results);
    }

    // Always returns the cached copy, so the just-computed list and a cached one are read the same
    // way.
    return DataCache.GetCachedObject<IList<UsingEntityWithParent>>("FindUsagesCacheKey");
  }

  /// <summary>
  /// EntityType.None yields an empty string, so the -1 placeholder rows built with None show
  /// nothing in that column.
  /// </summary>
  protected string FormatType(EntityType type)
  {
    return type == EntityType.None ? "" : StringUtils.AddSpacesBeforeCapitalsAndUppercaseId(type.ToString());
  }
}
