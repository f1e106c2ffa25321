/*
 * Edits a filter: a where clause plus aliases to medications, medication groups and subject
 * variables tied to an output interval group. GetEntity either loads the cached filter or builds a
 * new one from the OutputIntervalGroupId parameter. A negative id selects one of two special
 * modes. A variable finder control is bound through Searcher, VariableFinder_IsIncluded and the
 * ItemAdded/ItemRemoved handlers, which add or delete aliases on the same Entity. OnSave refuses
 * an empty where clause and otherwise passes the filter to FilterManager.
 */
using System;
using System.Collections;
using System.Linq;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class Filters_Update : UpdateEntityBasePage<Filter>
{
  /// <summary>
  /// Negative sentinel for the output interval group selection: -1 makes the filter
  /// subject-variables-only, with no interval group.
  /// </summary>
  public const int DoNotUseIntervalsGroupId = -1;
  /// <summary>
  /// Negative sentinel meaning data entry: no output interval group and not limited to subject
  /// variables.
  /// </summary>
  public const int DataEntryIntervalGroupId = -2;

  public override bool OnSave()
  {
    // A filter without a where clause is rejected. The failure is shown on the Attributes view, so
    // that view is activated and the variable finder deactivated before returning false.
    if (string.IsNullOrEmpty(Entity.RawWhereClause))
    {
      var entityTypeLabel = ResourceContext.ResourceProvider.GetText(ResourceType.EntityTypeLabels, "Filter");
      Page.Validators.Add(new FailedValidation("Entity.Required", entityTypeLabel));
      Attributes.Activate();
      VariableFinder.Deactivate();
      return false;
    }

    FilterManager.UpdateData(Entity);
    return true;
  }

  protected override IDictionary GetDataCacheParameters()
  {
    var parameters = ContextManager.Current.GetGlobalParameters();
    // EntityId is null for a new filter; the two export flags come from the project settings.
    parameters.Add("filterId", EntityId);
    parameters.Add("isReferenceIdExportable", ProjectValue.IsReferenceIdExportAllowed);
    parameters.Add("isNameExportable", ProjectValue.IsSubjectNameExportAllowed);
    return parameters;
  }

  protected override Filter GetEntity()
  {
    var loader = FilterDataLoaders.Filter;

    // A new filter is built only once; later requests without an id reuse the cached instance so
    // edits persist across postbacks.
    if (!EntityId.HasValue && !DataCache.Contains(loader))
    {
      var outputIntervalGroupId = PageParameters.Get<int>("OutputIntervalGroupId");
      var filter = new Filter(CymeVikPrincipal.Current.UserId, ProjectId.Value)
      {
        OutputIntervalGroupId = outputIntervalGroupId >= 0 ? outputIntervalGroupId : (int?)null,
        IsForSubjectVariablesOnly = outputIntervalGroupId == DoNotUseIntervalsGroupId
      };

      if (outputIntervalGroupId < 0)
      {
        // Sentinel ids are named from the "OutputIntervalGroupOptions" resource list; real groups
        // get their stored name.
        filter.IntervalGroupName = ResourceContext.ResourceProvider.GetListItemText(ResourceType.ListOptionValues, "OutputIntervalGroupOptions", outputIntervalGroupId);
      }
      else
      {
        filter.IntervalGroupName = OutputIntervalManager.GetOutputIntervalGroupName(outputIntervalGroupId);
      }

      DataCache.AddCachedObject(loader, filter);
    }

    var entity = DataCache.GetCachedObject(loader, true);
    // A loaded filter with no group id and no name gets its label derived here. It shows the
    // subject-variables-only option when that flag is set and the data-entry option otherwise.
    if (!entity.OutputIntervalGroupId.HasValue && string.IsNullOrEmpty(entity.IntervalGroupName))
    {
      // data entry
      var outputIntervalGroupId = DataEntryIntervalGroupId;
      if (entity.IsForSubjectVariablesOnly)
      {
        outputIntervalGroupId = DoNotUseIntervalsGroupId;
      }

      entity.IntervalGroupName = ResourceContext.ResourceProvider.GetListItemText(ResourceType.ListOptionValues, "OutputIntervalGroupOptions", outputIntervalGroupId);
    }

    return entity;
  }

  protected Filter Attributes_GetData()
  {
    return Entity;
  }

  protected ISearcher Searcher
  {
    get
    {
      // The searcher is built on first access and then reused from the cache. It reflects the
      // filter's interval group and subject-only flag as they were at that moment.
      if (!DataCache.Contains("VariableFinderEntity"))
      {
        // The project id is read from the cache parameters.
        var projectId = (int)DataCache.Parameters["projectId"];
        // Whether the user holds AccessAllSubjects on this project is passed to the searcher
        // factory.
        var hasAdvancedPermissions = CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projectId, null, UserPermission.AccessAllSubjects);
        var isVariableSubsettable = Entity.IsForSubjectVariablesOnly;
        var outputIntervalGroupId = Entity.OutputIntervalGroupId;
        var searcher = ProjectSearcherManager.FilterSearcher(CustomerId, projectId, hasAdvancedPermissions, outputIntervalGroupId, isVariableSubsettable);

        DataCache.AddCachedObject("VariableFinderEntity", searcher);
      }

      return DataCache.GetCachedObject<ISearcher>("VariableFinderEntity");
    }
  }

  protected ISearcher VariableFinder_GetData()
  {
    return Searcher;
  }

  /// <summary>
  /// Tells the finder whether an item is already aliased on the filter, choosing the alias check by
  /// search type; an unknown type throws.
  /// </summary>
  protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
  {
    switch (searchtype)
    {
      case VariableFinderSearchType.Medication:
        return Entity.DoesMedicationAliasExist(entityId, intervalId);
      case VariableFinderSearchType.MedicationGroup:
        return Entity.DoesMedicationGroupAliasExist(entityId, intervalId);
      case VariableFinderSearchType.SubjectVariable:
        return Entity.DoesVariableAliasExist(entityId, intervalId);
      default:
        throw new InvalidEnumValueException(searchtype);
    }
  }

  protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
  {
    switch (e.SearchType)
    {
      case VariableFinderSearchType.Medication:
        CymeVik.Business.Variables.ISearcherEntity medication;
        if (e.EntityGroup == MedicationEntityGroup.MedicationDose)
          medication = Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
        else if (e.EntityGroup == MedicationEntityGroup.MedicationExposure)
          medication = Searcher.FindMedicationExposure(e.EntityId);
        else
          throw new InvalidEnumValueException(e.EntityGroup);
        // The alias copies the searcher entity's id, type, category, name and interval, so it
        // matches what the finder displayed.
        Entity.CreateMedicationAlias(medication.EntityId, medication.VariableType, medication.Category, medication.Name, medication.IntervalId, medication.IntervalName);
        break;
      case VariableFinderSearchType.MedicationGroup:
        CymeVik.Business.Variables.ISearcherEntity medicationGroup;
        if (e.EntityGroup == MedicationEntityGroup.MedicationDose)
          medicationGroup = Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
        else if (e.EntityGroup == MedicationEntityGroup.MedicationExposure)
          medicationGroup = Searcher.FindMedicationGroupExposure(e.EntityId);
        else
          throw new InvalidEnumValueException(e.EntityGroup);
        Entity.CreateMedicationGroupAlias(medicationGroup.EntityId, medicationGroup.VariableType, medicationGroup.Category, medicationGroup.Name, medicationGroup.IntervalId, medicationGroup.IntervalName);
        break;
      case VariableFinderSearchType.SubjectVariable:
        // Subject variables pass the interval id through as-is, which may be null.
        var findVariable = Searcher.FindVariable(e.EntityId, e.IntervalId);
        Entity.CreateVariableAlias(findVariable.EntityId, findVariable.VariableType, findVariable.Category, findVariable.Name, findVariable.IntervalId, findVariable.IntervalName);
        break;
      default:
        throw new InvalidEnumValueException(e.SearchType);
    }
  }

  protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
  {
    // Medication and medication-group removals map to the dose types whatever e.EntityGroup is. A
    // search type without a case leaves the value 0 and still reaches DeleteAlias.
    DataSetExportableEntityType entityType = 0;
    switch (e.SearchType)
    {
      case VariableFinderSearchType.Medication:
        entityType = DataSetExportableEntityType.MedicationDose;
        break;
      case VariableFinderSearchType.MedicationGroup:
        entityType = DataSetExportableEntityType.MedicationGroupDose;
        break;
      case VariableFinderSearchType.SubjectVariable:
        entityType = DataSetExportableEntityType.SingleVariable;
        break;
    }

    Entity.DeleteAlias(e.EntityId, entityType, e.IntervalId);
  }
}
