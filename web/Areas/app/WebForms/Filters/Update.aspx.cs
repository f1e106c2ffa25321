/*
 * Backs a page that creates or edits a Filter entity. A new filter is built from the
 * OutputIntervalGroupId page parameter, while an existing one is loaded through the data cache.
 * Users add or remove medication, medication group and variable aliases through a variable finder
 * control, and OnSave persists the result through FilterManager. The finder's searcher depends on
 * the entity's interval group and subject-only flag, so it is built from Entity on first use and
 * cached under "VariableFinderEntity". Both the Attributes panel and the finder handlers work on
 * the same cached Filter instance that GetEntity returns.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Web.UI;

using CymeVik.Web.UI.App_Code.Controls.Events;

using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class Filters_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<Filter>
{
    //These IDs describe the special cases for output interval groupings.
    public const Int32 DoNotUseIntervalsGroupId = -1;
    /// <summary>
    /// Any negative group ID means the filter has no output interval group. Only -1 also marks the
    /// filter as limited to subject variables.
    /// </summary>
    public const Int32 DataEntryIntervalGroupId = -2;

    #region Properties

//ActivationButton References

protected ActivationButton AttributesButton;                          
protected ActivationButton VariableFinderButton;                      

//ControlPanel References

protected NavigationPanel NavigationPanel;
protected Filters_Controls_Attributes Attributes;
protected Variables_Controls_Finder VariableFinder;
protected ActivatableControlPanel ActivatableControlPanel;

#endregion

    #region Overrides

/// <summary>
/// Returns false without saving when RawWhereClause is null or empty, so a filter with no condition
/// is never persisted.
/// </summary>
public override Boolean OnSave()
{
    //make sure there is a filter
    if (String.IsNullOrEmpty(Entity.RawWhereClause))
    {
        //Indicate that there was a validation error
        String properName = ApplicationContext.ResourceProvider.GetText(ResourceType.Entity,"Filter");
        // The localized entity name "Filter" fills the placeholder of the "Entity.Required"
        // message.
        this.Page.Validators.Add(new FailedValidation("Entity.Required", new Object[] { properName }));

        // Switches the visible panel from the variable finder to Attributes so the failed
        // validation is shown there.
        Attributes.Activate();
        VariableFinder.Deactivate();

        return false;
    }

    // Persistence happens only after the where-clause check has passed.
    FilterManager.UpdateData(Entity);

    return true;
}

/// <summary>
/// Starts from the global parameters and adds the filter ID plus the two project export permissions
/// that the Filter data loader reads.
/// </summary>
protected override IDictionary GetDataCacheParameters()
{
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();

    //The filter ID can be null if we haven't saved the filter yet.
    parameters.Add("filterId", EntityId);

    //we only need this for the Filter data loader, but it makes it much simpler to just add it to all of them.
    parameters.Add("isReferenceIdExportable", ProjectValue.IsReferenceIdExportAllowed);
    parameters.Add("isNameExportable", ProjectValue.IsSubjectNameExportAllowed);

    return parameters;
}

/// <summary>
/// For example, a group ID of -1 gives no group, subject-only true and the name of list item -1. A
/// value of -2 gives no group, subject-only false and the name of list item -2. A value of 5 keeps
/// group 5 and takes its name from OutputIntervalManager.
/// </summary>
protected override Filter GetEntity()
{
    //we want to cache the filter entity under the same method this was pulled from so that we can refer to it
    //without having to duplicate the name
    var function = FilterDataLoaders.Filter;

    // A new entity is built only when there is no EntityId and nothing is cached under the loader
    // key, so later calls reuse the cached instance and keep earlier edits.
    if (EntityId == null && !this.DataCache.Contains(function))
        //The only way to create a new filter is to pass in the output interval group id
    {
        int outputIntervalGroupId = PageParameters.Get<Int32>("OutputIntervalGroupId");
        Filter entity = new Filter(this.UserId, this.ProjectId.Value);

        entity.OutputIntervalGroupId = (outputIntervalGroupId < 0 ? (int?)null : outputIntervalGroupId);
        entity.IsForSubjectVariablesOnly = (outputIntervalGroupId == DoNotUseIntervalsGroupId);

        if (outputIntervalGroupId < 0)
        {
            entity.IntervalGroupName = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "OutputIntervalGroupOptions", outputIntervalGroupId);
        }
        else
        {
            entity.IntervalGroupName = OutputIntervalManager.GetOutputIntervalGroupName(outputIntervalGroupId);
        }

        this.DataCache.AddCachedObject(function, entity);
    }

    // Both the new and the existing filter are read back from the cache, so every caller gets the
    // same instance.
    Filter filter = this.DataCache.GetCachedObject(function, true);

    //We can pull up the filter rather than the output interval group itself, so we have to make sure to get
    //the right name.
    if (filter.OutputIntervalGroupId == null && String.IsNullOrEmpty(filter.IntervalGroupName))
    {
        Int32 outputIntervalGroupId = DataEntryIntervalGroupId;

        // Subject-only filters map back to -1. Every other groupless filter maps to -2.
        if (filter.IsForSubjectVariablesOnly)
        {
            outputIntervalGroupId = DoNotUseIntervalsGroupId;
        }

        filter.IntervalGroupName = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "OutputIntervalGroupOptions", outputIntervalGroupId);
    }

    return filter;
}

#endregion

#region Control Event Handlers

#region Filter Management
/// <summary>
/// Hands the Attributes control the shared entity, so its edits land on the object that OnSave
/// persists.
/// </summary>
protected Filter Attributes_GetData()
{
    return Entity;
}

//We store the searcher so that we only load it once.
protected ISearcher Searcher
{
    get
    {
        if (!this.DataCache.Contains("VariableFinderEntity"))
        {
            // The project ID comes from the data cache parameters, not from the page's ProjectId
            // property.
            Int32 projectId = (Int32)this.DataCache.Parameters["projectId"];

            // Subjects without visits are included only when the user holds ViewSubjectsTreatment
            // for this customer and project.
            Boolean includeSubjectsWithNoVisits = CymeVikPrincipal.Current.SecurityContext.HasPermissions(this.CustomerId, projectId, null, UserPermission.ViewSubjectsTreatment);
            Boolean includeSubjectVariablesOnly = this.Entity.IsForSubjectVariablesOnly;
            Int32? outputIntervalGroupId = this.Entity.OutputIntervalGroupId;
            // The searcher is scoped to the filter's output interval group and subject-only flag,
            // so Entity must be resolvable before this first read.
            ISearcher searcher = ProjectSearcherManager.FilterSearcher(this.CustomerId, projectId, includeSubjectsWithNoVisits, outputIntervalGroupId, includeSubjectVariablesOnly);
            this.DataCache.AddCachedObject("VariableFinderEntity", searcher);
        }

        return this.DataCache.GetCachedObject<ISearcher>("VariableFinderEntity");
    }
}
#endregion

#region Variables Finder

protected ISearcher VariableFinder_GetData()
{
    return Searcher;
}

/// <summary>
/// Tells the finder whether an item is already an alias on the filter, matched by entity ID and
/// interval. An unrecognized search type throws InvalidEnumValueException.
/// </summary>
protected Boolean VariableFinder_IsIncluded(Int32 entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, Int32? intervalId)
{
    switch (searchtype)
    {
        case VariableFinderSearchType.Medication:
            return Entity.DoesMedicationAliasExist(entityId, intervalId);

        case VariableFinderSearchType.MedicationGroup:
            return Entity.DoesMedicationGroupAliasExist(entityId, intervalId);

        case VariableFinderSearchType.Variable:
            return Entity.DoesVariableAliasExist(entityId, intervalId);

        default:
            throw new InvalidEnumValueException(searchtype);
    }
}

/// <summary>
/// Looks up the full searcher entity for the picked item, then copies its ID, type, category, name
/// and interval into a new alias of the matching kind.
/// </summary>
protected void VariableFinder_ItemAdded(Object sender, VariableFinderItemEventArgs e)
{
    ISearcherEntity searcherEntity;

    switch (e.SearchType)
    {
        case VariableFinderSearchType.Medication:

            if (e.EntityGroup == MedicationEntityGroup.Dosage)
            {
                // Dosage lookups need an interval; IntervalId.Value throws
                // InvalidOperationException when it is null. Exposure lookups ignore the interval.
                searcherEntity = this.Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
            }
            else if (e.EntityGroup == MedicationEntityGroup.Exposure)
            {
                searcherEntity = this.Searcher.FindMedicationExposure(e.EntityId);
            }
            else
            {
                throw new InvalidEnumValueException(e.EntityGroup);
            }

            Entity.CreateMedicationAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);

            break;

        case VariableFinderSearchType.MedicationGroup:

            if (e.EntityGroup == MedicationEntityGroup.Dosage)
            {
                searcherEntity = this.Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
            }
            else if (e.EntityGroup == MedicationEntityGroup.Exposure)
            {
                searcherEntity = this.Searcher.FindMedicationGroupExposure(e.EntityId);
            }
            else
            {
                throw new InvalidEnumValueException(e.EntityGroup);
            }

            Entity.CreateMedicationGroupAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);

            break;

        case VariableFinderSearchType.Variable:
            // Variable lookups pass the interval through as-is, so it may be null.
            searcherEntity = this.Searcher.FindVariable(e.EntityId, e.IntervalId);
            Entity.CreateVariableAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);
            break;

        default:
            throw new InvalidEnumValueException(e.SearchType);
    }
}

/// <summary>
/// Maps the search type to the exportable entity type used by DeleteAlias. Unlike the add handler,
/// any other search type does not throw; it leaves UnKnown and that value is still passed on.
/// </summary>
protected void VariableFinder_ItemRemoved(Object sender, VariableFinderItemEventArgs e)
{
    DataSetExportableEntityType entityType = DataSetExportableEntityType.UnKnown;
    switch (e.SearchType)
    {
        case VariableFinderSearchType.Medication:
            entityType = DataSetExportableEntityType.Medication;
            break;
        case VariableFinderSearchType.MedicationGroup:
            entityType = DataSetExportableEntityType.MedicationGroup;
            break;
        case VariableFinderSearchType.Variable:
            entityType = DataSetExportableEntityType.Variable;
            break;
    }

    Entity.DeleteAlias(e.EntityId, entityType, e.IntervalId);
}

#endregion

#endregion
}
