/*
 * Edits one calculated output variable inside a cached data set through a popup dialog. On the
 * first request, GetEntity stores a clone of the data set as "EntityCopy", creates a new
 * calculated variable when no EntityId is given, and caches the variable so later postbacks reuse
 * it. The variable finder callbacks test, add and remove variable aliases on that entity through a
 * lazily built, cached searcher, and each change rebinds the expression control. On postback,
 * Page_Load pushes the typed expression and pick-list edits into the entity. OnSave writes the
 * three child controls into the entity, OnCancel puts the clone back, and both clear the dialog's
 * cache entries.
 */
using System;
using CymeVik.Business.DataSets;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using System.Collections;

public partial class CalculatedVariables_UpdateDialog : PopupUpdateEntityBasePage<DataSetOutputVariableCalculated>
{
    /// <summary>
    /// Key for the calculated variable being edited; it survives postbacks until ClearCache removes
    /// it.
    /// </summary>
    private const string CacheKey = "CalculatedVariable";
    /// <summary>
    /// Holds the GetEntity result for the rest of the request, so the data cache is read only once
    /// per request.
    /// </summary>
    private DataSetOutputVariableCalculated _cachedEntity;
    /// <summary>
    /// Interval meaning "the data set's own intervals": items carrying its id are stored with a
    /// null interval id, and its name is used as the display name.
    /// </summary>
    static readonly Interval DataSetIntervalsInterval = CalculatedVariables_Controls_Expression.DataSetIntervalsInterval;
    private const string SearcherCacheKey = "CalculatedVariableSearcher";

    protected ISearcher Searcher
    {
        get
        {
            // Built once per dialog. Later requests read the cached searcher until ClearCache
            // drops it.
            if (!DataCache.Contains(SearcherCacheKey))
            {
                // The cast fails if "projectId" is missing from the cache parameters or is not an
                // int.
                int projectId = (int)DataCache.Parameters["projectId"];
                // Whether the user holds the Analytics permission on the project becomes the
                // searcher's approvalAccess flag.
                bool approvalAccess = CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projectId, null, UserPermission.Analytics);
                var searcher = ProjectSearcherManager.CalculatedVariableSearcher(CustomerId, projectId, approvalAccess, DataSet.OutputIntervalGroupId, DataSetIntervalsInterval);
                DataCache.AddCachedObject(SearcherCacheKey, searcher);
            }
            return DataCache.GetCachedObject<ISearcher>(SearcherCacheKey);
        }
    }

    private DataSet DataSet => DataCache.GetCachedObject<int, bool, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet);
    public override bool OnCancel()
    {
        //undo changes to the dataset
        DataCache.ReplaceCachedObject(DataSetDataLoaders.DataSet, DataCache.GetCachedObject<DataSet>("EntityCopy"));
        // Without this, the next opening of the dialog would find the old variable, snapshot and
        // searcher still cached, and GetEntity would skip creating a fresh snapshot.
        ClearCache();
        return base.OnCancel();
    }

    private void ClearCache()
    {
        DataCache.Remove("EntityCopy");
        DataCache.Remove(CacheKey);
        DataCache.Remove(SearcherCacheKey);
    }

    /// <summary>
    /// Order matters only in that all three controls write into the same cached entity. The result
    /// is always true, and because EntityCopy is not restored, the edits remain in the cached data
    /// set.
    /// </summary>
    public override bool OnSave()
    {
        Attributes.Save();
        Expression.Save();
        PickListElements.Save();
        ClearCache();
        return true;
    }

    /// <summary>
    /// Page_Load runs before the control events of the same postback, so the finder handlers and
    /// OnSave work on an entity that already holds the user's typed expression and pick-list
    /// values.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            Expression.Save();
            Expression.ReDataBind();
            PickListElements.Save();
        }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    /// <summary>
    /// Reuses the per-request field first. Creation happens only on a first (non-postback) request
    /// with nothing cached; postbacks read the cached variable.
    /// </summary>
    protected override DataSetOutputVariableCalculated GetEntity()
    {
        if (_cachedEntity != null)
        {
            return _cachedEntity;
        }
        //create / load entity
        if (!IsPostBack && !DataCache.Contains(CacheKey))
        {
            // The clone is taken before CreateCalculatedVariable, so cancelling also drops a newly
            // created variable.
            DataCache.AddCachedObject("EntityCopy", DataSet.Clone());
            //make sure that if we don't have an entity that we create one for the control and user to work with
            var EntityId = this.EntityId ?? DataSet.CreateCalculatedVariable().OutputVariable.DataSetOutputVariableId;
            DataCache.AddCachedObject(CacheKey, DataSet.GetCalculatedVariable(EntityId));
        }
        _cachedEntity = DataCache.GetCachedObject<DataSetOutputVariableCalculated>(CacheKey);
        return _cachedEntity;
    }

    protected DataSetOutputVariable Attributes_GetData()
    {
        return Entity.OutputVariable;
    }

    protected ISearcher VariableFinder_GetData()
    {
        return Searcher;
    }

    /// <summary>
    /// Maps the finder's search type and medication group onto the alias key the entity uses. For
    /// example, a Medication search in the Dose group checks type Medication with category Dose. A
    /// Variable search takes its category from the searcher's variable instead of the group.
    /// </summary>
    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId)
    {
        DataSetExportableEntityType type = DataSetExportableEntityType.NotApplicable;
        VariableGroupCategory category = VariableGroupCategory.NotApplicable;
        if (entityGroup == MedicationEntityGroup.Dose)
        {
            category = VariableGroupCategory.Dose;
        }
        else if (entityGroup == MedicationEntityGroup.Exposure)
        {
            category = VariableGroupCategory.Exposure;
        }

        switch (searchType)
        {
            case VariableFinderSearchType.MedicationGroup:
                type = DataSetExportableEntityType.MedicationGroup;
                break;
            case VariableFinderSearchType.Medication:
                type = DataSetExportableEntityType.Medication;
                break;
            case VariableFinderSearchType.Variable:
                category = Searcher.FindVariable(entityId, intervalId).Category;
                type = DataSetExportableEntityType.Variable;
                break;
        }
        // Applies the same normalisation as VariableFinder_ItemAdded, so an alias stored with a
        // null interval is found again.
        intervalId = intervalId == DataSetIntervalsInterval.IntervalId ? null : intervalId;
        return Entity.DoesAliasExist(entityId, type, category, intervalId);
    }

    protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        ISearcherEntity searcherEntity;
        DataSetExportableEntityType type;
        switch (e.SearchType)
        {
            case VariableFinderSearchType.Medication:
                // Dose lookups need an interval; `IntervalId.Value` throws if the event carries
                // none. Exposure lookups take no interval, and any other group throws.
                if (e.EntityGroup == MedicationEntityGroup.Dose)
                {
                    searcherEntity = Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
                }
                else if (e.EntityGroup == MedicationEntityGroup.Exposure)
                {
                    searcherEntity = Searcher.FindMedicationExposure(e.EntityId);
                }
                else
                {
                    throw new InvalidEnumValueException(e.EntityGroup);
                }
                type = DataSetExportableEntityType.Medication;
                break;
            case VariableFinderSearchType.MedicationGroup:
                if (e.EntityGroup == MedicationEntityGroup.Dose)
                {
                    searcherEntity = Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
                }
                else if (e.EntityGroup == MedicationEntityGroup.Exposure)
                {
                    searcherEntity = Searcher.FindMedicationGroupExposure(e.EntityId);
                }
                else
                {
                    throw new InvalidEnumValueException(e.EntityGroup);
                }
                type = DataSetExportableEntityType.MedicationGroup;
                break;
            case VariableFinderSearchType.Variable:
                type = DataSetExportableEntityType.Variable;
                searcherEntity = Searcher.FindVariable(e.EntityId, e.IntervalId);
                break;
            default:
                throw new InvalidEnumValueException(e.SearchType);
        }

        // For example, an item whose interval is DataSetIntervalsInterval is stored with a null
        // interval id and with DataSetIntervalsInterval's name. Any other interval keeps its own
        // id and name.
        var intervalId = searcherEntity.IntervalId == DataSetIntervalsInterval.IntervalId ? (int?)null : searcherEntity.IntervalId;
        var intervalName = searcherEntity.IntervalId == DataSetIntervalsInterval.IntervalId ? DataSetIntervalsInterval.IntervalName : searcherEntity.IntervalName;

        Entity.CreateNewVariable(searcherEntity.EntityId, type, searcherEntity.VariableType, searcherEntity.Category, searcherEntity.Name, intervalId, intervalName);
        Expression.ReDataBind();
    }

    /// <summary>
    /// Builds the same type, category and interval key as VariableFinder_IsIncluded, so the alias
    /// removed is the one that method reported as present.
    /// </summary>
    protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        DataSetExportableEntityType type = DataSetExportableEntityType.NotApplicable;
        VariableGroupCategory category = VariableGroupCategory.NotApplicable;
        if (e.EntityGroup == MedicationEntityGroup.Dose)
        {
            category = VariableGroupCategory.Dose;
        }
        else if (e.EntityGroup == MedicationEntityGroup.Exposure)
        {
            category = VariableGroupCategory.Exposure;
        }

        switch (e.SearchType)
        {
            case VariableFinderSearchType.Medication:
                type = DataSetExportableEntityType.Medication;
                break;
            case VariableFinderSearchType.MedicationGroup:
                type = DataSetExportableEntityType.MedicationGroup;
                break;
            case VariableFinderSearchType.Variable:
                category = Searcher.FindVariable(e.EntityId, e.IntervalId).Category;
                type = DataSetExportableEntityType.Variable;
                break;
        }
        var intervalId = e.IntervalId == DataSetIntervalsInterval.IntervalId ? null : e.IntervalId;

        Entity.DeleteVariableAlias(e.EntityId, type, category, intervalId);
        Expression.ReDataBind();
    }
    protected IPickListElementEntity PickListElements_GetData()
    {
        return Entity;
    }
}
