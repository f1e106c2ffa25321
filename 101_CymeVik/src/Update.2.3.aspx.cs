/*
 * Edit page for a filter, combining an attributes tab with a variable finder that adds or removes
 * aliases on the filter. GetEntity builds a new filter from the OutputIntervalGroupId page
 * parameter or loads an existing one, both through the data cache, so the request's handlers share
 * one object. The finder's searcher is cached as well. Finder events turn search results into
 * medication, medication group or variable aliases, and OnSave refuses an empty where clause
 * before passing the filter to FilterManager.
 */
using System;
using System.Collections;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects.Authorization;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Querying;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class Filters_Update : UpdateEntityBasePage<Filter>
{
    /// <summary>
    /// Negative pseudo group ids: -1 marks a filter for subject variables only, and -2 is the data
    /// entry option. Both get their display names from the OutputIntervalGroupOptions resource
    /// list.
    /// </summary>
    public const int DoNotUseIntervalsGroupId = -1;
    public const int DataEntryIntervalGroupId = -2;

    protected override IDictionary GetDataCacheParameters()
    {
        // The filter id and the project's two export permissions become data cache parameters
        // alongside the global ones.
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("filterId", EntityId);
        parameters.Add("isReferenceIdExportable", ProjectValue.IsReferenceIdExportAllowed);
        parameters.Add("isNameExportable", ProjectValue.IsSubjectNameExportAllowed);
        return parameters;
    }

    protected override Filter GetEntity()
    {
        var key = FilterDataLoaders.Filter;

        // A new filter is created only when there is no filter id and none is cached yet, so
        // postbacks keep editing the same unsaved object.
        if (!EntityId.HasValue && !DataCache.Contains(key))
        {
            var outputIntervalGroupId = PageParameters.Get<int>("OutputIntervalGroupId");

            // Non-negative ids are real output interval groups. Any negative id leaves
            // OutputIntervalGroupId null, and only -1 sets IsForSubjectVariablesOnly. For example,
            // -2 gives a null group with the flag false.
            var entity = new Filter(SessionManager.AuthorizationContext.UserId, ProjectId.Value)
            {
                OutputIntervalGroupId = outputIntervalGroupId >= 0 ? outputIntervalGroupId : (int?) null,
                IsForSubjectVariablesOnly = outputIntervalGroupId == DoNotUseIntervalsGroupId,
            };

            // Negative ids take their name from the resource list, and real groups take theirs
            // from OutputIntervalManager.
            if (outputIntervalGroupId < 0)
            {
                entity.IntervalGroupName = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.ListOptions, "OutputIntervalGroupOptions", outputIntervalGroupId);
            }
            else
            {
                entity.IntervalGroupName = OutputIntervalManager.GetOutputIntervalGroupName(outputIntervalGroupId);
            }

            DataCache.AddCachedObject(key, entity);
        }

        var filter = DataCache.GetCachedObject<int, int, bool, bool, Filter>(key, true);

        // A filter with neither a group nor a name gets a name here. IsForSubjectVariablesOnly
        // picks the -1 option text; otherwise the -2 option text is used.
        if (!filter.OutputIntervalGroupId.HasValue && string.IsNullOrEmpty(filter.IntervalGroupName))
        {
            var noGroupId = DataEntryIntervalGroupId;
            if (filter.IsForSubjectVariablesOnly )
                noGroupId = DoNotUseIntervalsGroupId;
            filter.IntervalGroupName = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.ListOptions, "OutputIntervalGroupOptions", noGroupId);
        }

        return filter;
    }

    protected Filter Attributes_GetData()
    {
        return Entity;
    }

    public override bool OnSave()
    {
        // An empty where clause fails before any save. A required-entity validation naming the
        // Filter resource is added, and the attributes tab is shown in place of the finder.
        if (string.IsNullOrEmpty(Entity.RawWhereClause))
        {
            var resourceName = ApplicationContext.ResourceProvider.GetText(ResourceType.Entities, "Filter");
            Validators.Add(new FailedValidation("Entity.Required", resourceName));

            Attributes.Activate();
            VariableFinder.Deactivate();

            return false;
        }

        FilterManager.UpdateData(Entity);
        return true;
    }

    protected ISearcher Searcher   // Cache the searcher as it is required multiple times in the life on one page request.
    {
        get
        {
            const string key = "VariableFinderEntity";

            // The searcher is built from the project's roles, the filter's group id and its
            // subject-only flag as they are at first use. Later changes to these do not rebuild it
            // while the cached copy exists.
            if (!DataCache.Contains(key))
            {
                // projectId must be among the data cache parameters; if it is missing, the cast
                // throws.
                var projectId = (int) DataCache.Parameters["projectId"];

                var roles = ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                // Subject treatment variables are offered only to users who hold the
                // ViewSubjectsTreatment role in this project.
                var includeSubjectTreatmentVariables = roles.HasRole(SystemRole.ViewSubjectsTreatment);

                var isOnlyForSubjectVariables = Entity.IsForSubjectVariablesOnly;
                int? intervalGroupId = Entity.OutputIntervalGroupId;

                var searcher = ProjectSearcherManager.FilterSearcher(CustomerId, projectId, includeSubjectTreatmentVariables, intervalGroupId, isOnlyForSubjectVariables);
                DataCache.AddCachedObject(key, searcher);
            }
            return DataCache.GetCachedObject<ISearcher>(key);
        }
    }

    protected ISearcher VariableFinder_GetData()
    {
        return Searcher;
    }

    /// <summary>
    /// Tells the finder whether an entry already exists as an alias on the filter, checked per
    /// search type with the interval id.
    /// </summary>
    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchtype, MedicationEntityGroup entitygroup, int? intervalId)
    {
        switch (searchtype)
        {
            case VariableFinderSearchType.DoseMedications:
                return Entity.DoesMedicationAliasExist(entityId, intervalId);

            case VariableFinderSearchType.GroupedMedications:
                return Entity.DoesMedicationGroupAliasExist(entityId, intervalId);

            case VariableFinderSearchType.Variables:
                return Entity.DoesVariableAliasExist(entityId, intervalId);

            default:
                throw new InvalidEnumValueException(searchtype);
        }
    }

    protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        ISearcherEntity searcherEntity;

        switch (e.SearchType)
        {
            case VariableFinderSearchType.DoseMedications:   // Find doses of medications - e.intervalId should be specified
                // A dose needs an interval, so IntervalId.Value throws if the event has none;
                // exposure rates are looked up without one.
                if (e.EntityGroup == MedicationEntityGroup.Dose)
                {
                    searcherEntity = Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
                }
                else if (e.EntityGroup == MedicationEntityGroup.ExposureRate)
                {
                    searcherEntity = Searcher.FindMedicationExposure(e.EntityId);
                }
                else
                {
                    throw new InvalidEnumValueException(e.EntityGroup);
                }

                // The alias takes its id, type, category, name and interval from the searcher
                // result, not from the event.
                Entity.CreateMedicationAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);
                break;

            case VariableFinderSearchType.GroupedMedications:  // Find grouped medications - e.intervalId should be specified
                if (e.EntityGroup == MedicationEntityGroup.Dose)
                {
                    searcherEntity = Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
                }
                else if (e.EntityGroup == MedicationEntityGroup.ExposureRate)
                {
                    searcherEntity = Searcher.FindMedicationGroupExposure(e.EntityId);
                }
                else
                {
                    throw new InvalidEnumValueException(e.EntityGroup);
                }

                Entity.CreateMedicationGroupAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);
                break;

            case VariableFinderSearchType.Variables:         // Find variables - e.intervalId may be null
                searcherEntity = Searcher.FindVariable(e.EntityId, e.IntervalId);
                Entity.CreateVariableAlias(searcherEntity.EntityId, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, searcherEntity.IntervalId, searcherEntity.IntervalName);
                break;

            default:
                throw new InvalidEnumValueException(e.SearchType);
        }
    }

    protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        // Starting at Unknown means an unexpected search type reaches DeleteAlias as Unknown
        // instead of throwing, unlike the add handler.
        var entityType = DataSetExportableEntityType.Unknown;
        switch (e.SearchType)
        {
            case VariableFinderSearchType.DoseMedications:
                entityType = DataSetExportableEntityType.Medication;
                break;
            case VariableFinderSearchType.GroupedMedications:
                entityType = DataSetExportableEntityType.MedicationGroup;
                break;
            case VariableFinderSearchType.Variables:
                entityType = DataSetExportableEntityType.Variable;
                break;
        }
        // Removal passes no entity group, so a dose and an exposure rate are removed the same way.
        Entity.DeleteAlias(e.EntityId, entityType,e.IntervalId);
    }
}
