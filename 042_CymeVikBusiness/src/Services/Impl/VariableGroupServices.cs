/*
 * Exposes variable-group operations by delegating to managers and data-access classes, and builds
 * full data-entry definitions of variable groups. The two definition getters funnel into one
 * private loader that reads groups, variables, missing values, pick lists and optional expression
 * aliases on a single SQL context, joins them into group definitions and then appends system
 * variable groups. Copy, delete and update pass straight to the variable-group manager, and the
 * remaining getters return data-access results unchanged.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Business.Variables;
using CymeVik.Data.Dao;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Expressions;
using CymeVik.Business.VariableGroups;
using VariableGroupDAO = CymeVik.Business.Data.Dao.VariableGroups.VariableGroupDAO;

namespace CymeVik.Business.Services.Impl
{
  public class VariableGroupServices : IVariableGroupServices
  {
    public int CopyVariableGroup(int userId, int customerId, int projectId, int variableGroupId, string copySuffixText)
    {
      // Project settings come from the cache and the identity is looked up from the group id, so
      // callers pass only ids.
      ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
      Identity oldIdentity = VariableGroupDAO.GetCurrentIdentity(variableGroupId);
      return VariableGroupManager.CopyVariableGroup(userId, customerId, projectValue, oldIdentity, copySuffixText, null);
    }

    public void Delete(int userId, int variableGroupId)
    {
      VariableGroupManager.DeleteAllRevisions(userId, variableGroupId);
    }

    public void Update(Variables.VariableGroup variableGroup)
    {
      VariableGroupManager.UpdateData(variableGroup, null);
    }

    public IDictionary<int, DataCompletionStatus> GetEncounterStatuses(int intervalId, int? encounterId)
    {
      return null;
    }

    public IList<IVariableGroup> GetAllForProject(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly)
    {
      // Fully qualified because two data-access classes share the name VariableGroupDAO; the
      // unqualified name in this file is aliased to the one in Business.Data.Dao.VariableGroups.
      return CymeVik.Data.Dao.VariableGroupDAO.GetAllProjectVariableGroups(customerId, projectId, forProjectSetup, isActiveOnly);
    }

    public string GetName(int variableGroupId)
    {
      return VariableGroupDAO.GetVariableGroupName(variableGroupId);
    }

    public IList<IVariableGroup> GetVariableGroupsWithSubjectSearchVariablesForProject(int projectId)
    {
      return VariableGroupDAO.GetVariableGroupsWithSubjectSearchVariablesForProject(projectId);
    }

    public DateTime? GetMaxLastUpdateDateForProject(int projectId)
    {
      return DataEntryVariableGroupDAO.GetMaxLastUpdateDateForProject(projectId);
    }

    public IList<UsingEntityWithParent> GetWhereUsed(int projectId, int variableGroupId)
    {
      return CymeVik.Data.Dao.VariableGroupDAO.GetVariableGroupWhereUsed(projectId, variableGroupId);
    }

    public List<DataEntryVariableGroupDefinition> GetVariableGroupsForInterval(int customerId, int projectId, int intervalId, bool includeSystemVariables, bool isForDoubleDataEntry)
    {
      // Interval loads never restrict to the current revision and always keep only active rows.
      return GetVariableGroups(customerId, projectId, false, intervalId, true, includeSystemVariables, isForDoubleDataEntry);
    }

    public List<DataEntryVariableGroupDefinition> GetVariableGroupsForProject(int customerId, int projectId, bool currentRevisionOnly, bool activeOnly, bool includeSystemVariables)
    {
      // Project loads have no interval, so no DAO call is filtered by interval and the result gets
      // all three system groups.
      return GetVariableGroups(customerId, projectId, currentRevisionOnly, null, activeOnly, includeSystemVariables, false);
    }

    private static List<DataEntryVariableGroupDefinition> GetVariableGroups(int customerId, int projectId, bool currentRevisionOnly, int? intervalId, bool activeOnly, bool includeSystemVariables, bool isForDoubleDataEntry, bool includeExpressionAliases = false)
    {
      List<DataEntryVariableGroupDefinition> groups;
      List<DataEntryVariableDefinition> variables;
      List<DataEntryVariableMissingValueDefinition> missingValues;
      List<DataEntryVariablePickListDefinition> pickLists;
      List<DataEntryScriptAlias> aliases;

      // All reads share one context, which is disposed before composition, so composing works only
      // on the lists already loaded.
      using (SqlContext ctx = new SqlContext())
      {
        groups = DataEntryVariableGroupDAO.GetVariableGroups(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, ctx);
        variables = DataEntryVariableDAO.GetVariables(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, ctx);
        missingValues = DataEntryVariableMissingValueDAO.GetMissingValues(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, ctx);
        pickLists = DataEntryVariablePickListDAO.GetPickLists(customerId, projectId, currentRevisionOnly, intervalId, activeOnly, isForDoubleDataEntry, ctx);
        // Aliases are read only when asked for and an interval is given; neither public caller
        // here asks, so both get an empty list.
        if (includeExpressionAliases && intervalId != null)
          aliases = DataEntryVariableGroupDAO.GetVariableGroupAndVariableExpressionAliases(intervalId.Value, ctx);
        else 
          aliases = new List<DataEntryScriptAlias>();
      }
      // The list returned is the same groups instance, with system groups appended after
      // composition.
      DataEntryServiceUtils.ComposeVariableGroupDefinitions(groups, variables, missingValues, pickLists, aliases);
      AddSystemVariables(includeSystemVariables, intervalId, groups);
      return groups;
    }

    private static void AddSystemVariables(bool includeSystemVariables, int? intervalId, List<DataEntryVariableGroupDefinition> variableGroups)
    {
      // System groups go after the database groups. Example: with no interval the list ends
      // Subject, Project, Intervals; with an interval only an Intervals group is added.
      if (!includeSystemVariables) return;
      if (intervalId == null)
      {
        variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Subject));
        variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Project));
        variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Intervals));
      }
      if (intervalId != null)
      {
        variableGroups.Add(VariableGroupServicesUtils.GetSystemVariableGroup(VariableGroupCategory.Intervals));
      }
    }
  }
}
