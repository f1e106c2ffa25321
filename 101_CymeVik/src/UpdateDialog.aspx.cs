/*
 * Popup page for creating or editing a calculated variable in a cached data set. On the first load
 * it clones the data set into the cache as EntityCopy, creates a new calculated variable when no
 * EntityId is given, and caches the variable under CacheKey; later requests read it from there and
 * from a per-request field. The variable finder asks whether an entity is already an alias, adds
 * or removes aliases on the entity, then rebinds the expression control. Save pushes each child
 * control into the entity and clears the cache keys, while Cancel first restores the data set from
 * EntityCopy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public partial class CalculatedVariables_UpdateDialog : PopupUpdateEntityBasePage<DataSetOutputVariableCalculated>
{
    #region Fields

    /// <summary>
    /// Cache key of the variable being edited; removed together with the other keys on save or
    /// cancel, so the next opening seeds it again.
    /// </summary>
    private const string CacheKey = "CalculatedVariable";
    private const string SearcherCacheKey = "CalculatedVariableSearcher";

    /// <summary>
    /// The same instance as the expression control's, so both compare against one IntervalId.
    /// </summary>
    private static readonly Interval DataSetIntervalsInterval = CalculatedVariables_Controls_Expression.DataSetIntervalsInterval;

    #endregion

    #region Properties

    protected ISearcher Searcher 
    { 
        get
        {
            // Built once and cached; later requests reuse it until ClearCache removes the key.
            if (!this.DataCache.Contains(SearcherCacheKey))
            {
                // Unboxing cast: throws if projectId is missing from the parameters or is not an
                // int.
                var projectId = (int)this.DataCache.Parameters["projectId"];
                var roles = ContextManager.Current.SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                // Restricted variables are included only for users holding the
                // ViewSubjectsTreatment role on this project.
                bool showRestrictedVariables = roles.HasRole(CymeVik.Common.Core.Enums.SystemRole.ViewSubjectsTreatment);
                var outputIntervalId = DataSet.OutputIntervalGroupId == null ? (int?)null : DataSet.OutputIntervalGroupId.Value;
                var searcher = ProjectSearcherManager.CalculatedVariableSearcher(base.CustomerId, projectId, showRestrictedVariables, outputIntervalId, DataSetIntervalsInterval);
                this.DataCache.AddCachedObject(SearcherCacheKey, searcher);
            }

            return this.DataCache.GetCachedObject<ISearcher>(SearcherCacheKey);
        }
    }

    private DataSet DataSet
    {
        get { return base.DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Order matters: the data set is replaced with EntityCopy before ClearCache removes
    /// EntityCopy; the other way round, the copy would already be gone.
    /// </summary>
    public override bool OnCancel()
    {        
        // Set the data back to the original (unmodified).
        DataCache.ReplaceCachedObject(DataSetDataLoaders.DataSet, base.DataCache.GetCachedObject<DataSet>("EntityCopy"));

        // Clear the cache
        ClearCache();
        
        //we want to do any other base class processing
        return base.OnCancel();
    }
    
    private void ClearCache()
    {
        // Clear the cache (so that we will reload)
        base.DataCache.Remove("EntityCopy");
        base.DataCache.Remove(CacheKey);
        base.DataCache.Remove(SearcherCacheKey);
    }

    /// <summary>
    /// Save all controls we are managing for this page.
    /// </summary>
    public override bool OnSave()
    {        
        // Each child writes its form values into the shared entity, and the cache is cleared only
        // after all three have saved; no validation happens here and true is returned.
        this.Attributes.Save();
        this.Expression.Save();
        this.PickListElements.Save();

        ClearCache();
        return true;
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (this.IsPostBack)
        {
            // There is some issue with the "PreRender" event firing before its children.  So we have to 
            // save the child controls data here so that the finder can get to it.  We should only do this
            // when its a postback.
            this.Expression.Save();
            this.Expression.ReDataBind();
            this.PickListElements.Save();
        }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        // Only the global parameters are passed on; nothing page-specific is added.
        var cacheParameters = ContextManager.Current.GetGlobalParameters();

        return cacheParameters;
    }

    /// <summary>
    /// Page instances are created per request, so this memo only saves repeated cache lookups
    /// within one request.
    /// </summary>
    private DataSetOutputVariableCalculated _cachedEntity;

    protected override DataSetOutputVariableCalculated GetEntity()
    {
        if (this._cachedEntity != null) 
            return this._cachedEntity;

        // Seeding happens only on a first, non-postback load and only when nothing is cached yet;
        // postbacks reuse the cached variable.
        if (!this.IsPostBack && !DataCache.Contains(CacheKey))
        {
            // Save the copy of the data first so we can revert back later if they cancel their changes.
            DataCache.AddCachedObject("EntityCopy", this.DataSet.Clone());

            // if we are not in "update" mode then create an empty output variable (so we don't have to populate the page on data bind).
            var id = this.EntityId;
            // Create mode: the new variable's DataSetOutputVariableId is used to fetch it back
            // from the data set, so id has a value either way.
            if (!this.EntityId.HasValue)
            {
                var calcVar = this.DataSet.CreateCalculatedVariable();
                id = calcVar.OutputVariable.DataSetOutputVariableId;
            }

            // Now cache the data.
            DataCache.AddCachedObject(CacheKey, this.DataSet.GetCalculatedVariable(id.Value));
        }

        // Both paths end here, so the memo holds the instance stored in the cache.
        this._cachedEntity = this.DataCache.GetCachedObject<DataSetOutputVariableCalculated>(CacheKey);

        return this._cachedEntity;
    }

    #region Properties

    /// <summary>
    /// Data source for the Attributes control: the output variable inside the cached entity.
    /// </summary>
    protected DataSetOutputVariable Attributes_GetData()
    {
        return this.Entity.OutputVariable;
    }

    #endregion



    #region VariableFinder
    protected ISearcher VariableFinder_GetData()
    {
        return this.Searcher;
    }

    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId)
    {
        // Both stay None for search types the switch does not list.
        var entityType = DataSetExportableEntityType.None;
        var category = CymeVik.Common.Core.Enums.VariableGroupCategory.None;

        // Group maps to category: Medication to Medication, MedicationExposure to Therapeutic; for
        // the Variable search type the searcher's category overrides this.
        if (entityGroup == MedicationEntityGroup.Medication)
            category = CymeVik.Common.Core.Enums.VariableGroupCategory.Medication;
        if (entityGroup == MedicationEntityGroup.MedicationExposure)
            category = CymeVik.Common.Core.Enums.VariableGroupCategory.Therapeutic;

        switch (searchType)
        {
            case VariableFinderSearchType.MedicationGroup:
                entityType = DataSetExportableEntityType.MedicationExposureGroup;
                break;
            case VariableFinderSearchType.Medication:
                entityType = DataSetExportableEntityType.MedicationExposure;
                break;
            case VariableFinderSearchType.Variable:
                var variable = this.Searcher.FindVariable(entityId, intervalId);
                category = variable.Category;
                entityType = DataSetExportableEntityType.StudySpecificVariable;
                break;
        }
        // Adjust the interval id, the "none" interval we want to treat as a finder null.
        intervalId = (intervalId != null && intervalId.Value == DataSetIntervalsInterval.IntervalId ? null : intervalId);
        return this.Entity.DoesAliasExist(entityId, entityType, category, intervalId);
    }

    protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        ISearcherEntity variable;
        DataSetExportableEntityType entityType;
        switch(e.SearchType)
        {
            case VariableFinderSearchType.Medication:
                // Dose lookups use IntervalId.Value, which throws InvalidOperationException if the
                // event carries no interval.
                if (e.EntityGroup == MedicationEntityGroup.Medication)
                    variable = this.Searcher.FindMedicationDose(e.EntityId, e.IntervalId.Value);
                else if (e.EntityGroup == MedicationEntityGroup.MedicationExposure)
                    variable = this.Searcher.FindMedicationExposure(e.EntityId);
                else
                    throw new CymeVik.Common.Core.Exceptions.InvalidEnumValueException(e.EntityGroup);

                entityType = CymeVik.Common.Core.Enums.DataSetExportableEntityType.MedicationExposure;
                break;
            case VariableFinderSearchType.MedicationGroup:

                if (e.EntityGroup == MedicationEntityGroup.Medication)
                    variable = this.Searcher.FindMedicationGroupDose(e.EntityId, e.IntervalId.Value);
                else if (e.EntityGroup == MedicationEntityGroup.MedicationExposure)
                    variable = this.Searcher.FindMedicationGroupExposure(e.EntityId);
                else
                    throw new CymeVik.Common.Core.Exceptions.InvalidEnumValueException(e.EntityGroup);

                entityType = CymeVik.Common.Core.Enums.DataSetExportableEntityType.MedicationExposureGroup;
                break;
            case VariableFinderSearchType.Variable:
                entityType = CymeVik.Common.Core.Enums.DataSetExportableEntityType.StudySpecificVariable;
                variable = this.Searcher.FindVariable(e.EntityId, e.IntervalId);
                break;
            default:
                throw new CymeVik.Common.Core.Exceptions.InvalidEnumValueException(e.SearchType);
        }

        // When the variable's interval is the shared DataSetIntervalsInterval, the alias is stored
        // with a null interval id but keeps that interval's localised name; otherwise the
        // variable's own interval id and name are used.
        this.Entity.CreateNewVariable(variable.EntityId, entityType, variable.VariableType, variable.Category, variable.Name, (variable.IntervalId == DataSetIntervalsInterval.IntervalId ? null : variable.IntervalId), (variable.IntervalId == DataSetIntervalsInterval.IntervalId ? DataSetIntervalsInterval.IntervalName : variable.IntervalName));

        // Rebinds the expression control after the entity's aliases changed.
        this.Expression.ReDataBind();
    }

    protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        var entityType = DataSetExportableEntityType.None;
        var category = CymeVik.Common.Core.Enums.VariableGroupCategory.None;

        // Uses the same group, type and interval mapping as VariableFinder_IsIncluded, so removal
        // targets the same alias key that the inclusion check looks up.
        if (e.EntityGroup == MedicationEntityGroup.Medication)
            category = CymeVik.Common.Core.Enums.VariableGroupCategory.Medication;
        if (e.EntityGroup == MedicationEntityGroup.MedicationExposure)
            category = CymeVik.Common.Core.Enums.VariableGroupCategory.Therapeutic;

        switch (e.SearchType)
        {
            case VariableFinderSearchType.MedicationGroup:
                entityType = DataSetExportableEntityType.MedicationExposureGroup;
                break;
            case VariableFinderSearchType.Medication:
                entityType = DataSetExportableEntityType.MedicationExposure;
                break;
            case VariableFinderSearchType.Variable:
                var variable = this.Searcher.FindVariable(e.EntityId, e.IntervalId);
                category = variable.Category;
                entityType = DataSetExportableEntityType.StudySpecificVariable;
                break;
        }

        // Convert our "none" to a true null.
        var intervalId = (e.IntervalId != null && e.IntervalId.Value == DataSetIntervalsInterval.IntervalId ? null : e.IntervalId);
        this.Entity.DeleteVariableAlias(e.EntityId, entityType, category, intervalId);

        this.Expression.ReDataBind();
    }
    #endregion

    #region PicklistElements

    /// <summary>
    /// The calculated variable itself is the source for the pick list element control.
    /// </summary>
    protected IPickListElementEntity PickListElements_GetData()
    {
        return this.Entity;
    }


    #endregion


    #endregion
}
