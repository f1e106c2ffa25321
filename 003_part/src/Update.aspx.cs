/*
 * Creates or edits one data set. GetEntity returns the cached DataSet, first creating an empty one
 * in the project and the requested workspace when there is no entity id. The attribute, interval
 * and variable list data methods all return the page's Entity, so these controls work on one
 * object. Variable finder events add or remove variables on it by search type, and medication
 * groups map to variable categories. OnValidate saves the interval list and requires at least one
 * included interval when fixed-interval variables exist. OnSave passes the entity to
 * DataSetManager.
 */
using System;
using System.Collections;
using System.Linq;
using App_Code.Controls;
using App_Code.Controls.Events;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Medications;
using CymeVik.Business.Projects;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Managers;
using CymeVik.Web.UI.Navigation.Pages;

public partial class DataSets_Update : UpdateEntityBasePage<DataSet>
{
    #region Event Handlers

    /// <summary>
    /// Passes the filter, enrolled subjects and output interval group settings of the data set to the variable list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks too, so the variable list gets the entity's current filter,
        // enrolled-only flag and output interval group on every request.
        var entity = GetEntity();
        VariableList.FilterId = entity.FilterId;
        VariableList.IncludeOnlyEnrolledSubjects = entity.IncludeOnlyEnrolledSubjects;
        VariableList.OutputIntervalGroupId = entity.OutputIntervalGroupId;
    }

    #endregion

    #region Control Event Handlers

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
        // Same export flags as the export page, but read through ProjectValue and with no role
        // parameter.
        globalParameters.Add("dataSetId", EntityId);
        globalParameters.Add("isReferenceIdExportable", IsReferenceIdExportAllowed);
        globalParameters.Add("isNameExportable", IsSubjectNameExportAllowed);
        globalParameters.Add("isProjectSpecificIdExportable", IsProjectSpecificIdExportable);
        return globalParameters;
    }

    public override bool OnSave()
    {
        var entity = GetEntity();
        // Saves the entity as it is held in the cache, including the variables changed by the
        // finder events and the intervals stored by OnValidate. True is returned without checking
        // anything.
        DataSetManager.Save(entity);
        return true;
    }

    protected DataSet IntervalList_GetData()
    {
        return Entity;
    }

    protected override DataSet GetEntity()
    {
        var dataLoader = DataSetDataLoaders.DataSet;
        // Only a new data set that is not cached yet is created here. Later calls return the
        // cached instance, so edits made during the page's life go to that one object.
        if (!EntityId.HasValue && !DataCache.Contains(dataLoader))
        {
            var dataSet = new DataSet(ProjectId.Value, WorkspaceIdForNewEntity, null);
            DataCache.AddCachedObject(dataLoader, dataSet);
        }
        return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(dataLoader, true);
    }

    protected DataSet VariableList_GetData()
    {
        return Entity;
    }

    #region Properties

    /// <summary>
    /// Indicates if the project specific id is exportable
    /// </summary>
    protected bool IsProjectSpecificIdExportable
    {
        get { return ProjectValue.IsProjectSpecificIdExportAllowed; }
    }

    /// <summary>
    /// Gets the workspace id for new entities, if the entity id is null, otherwise returns null
    /// </summary>
    private int? WorkspaceIdForNewEntity
    {
        get
        {
            // Example: with no EntityId and a WorkspaceId page parameter of 5, this gives 5. With
            // an EntityId set, it gives null even when WorkspaceId is present.
            return EntityId == null
                       ? PageParameters.Get<int?>("WorkspaceId")
                       : null;
        }
    }

    /// <summary>
    /// Indicates if the ReferenceId field is exportable
    /// </summary>
    private bool IsReferenceIdExportAllowed
    {
        get { return ProjectValue.IsReferenceIdExportAllowed; }
    }

    /// <summary>
    /// Indicates if the Name field is exportable
    /// </summary>
    private bool IsSubjectNameExportAllowed
    {
        get { return ProjectValue.IsSubjectNameExportAllowed; }
    }

    #endregion

    protected DataSet Attributes_GetData()
    {
        return Entity;
    }

    private ISearcher Searcher
    {
        // Goes through VariableFinder_GetData, so the searcher is built once and then taken from
        // the cache.
        get { return VariableFinder_GetData(); }
    }

    #region Page Events

    /// <summary>
    /// Validates that intervals are selected when the data set contains fixed interval variables
    /// </summary>
    public override bool OnValidate()
    {
        if (IntervalList.Visible)
        {
            // The interval list is saved into the entity first, so the IsIncluded check below sees
            // the user's current choices. This happens only when the list is visible.
            IntervalList.Save();
        }
        var containsFixedIntervalsVariables = Entity.DataSetOutputVariableList.Any(v => v.ApplyIntervalsMethod == ApplyIntervalsMethod.FixedIntervals);
        // Example: one output variable uses FixedIntervals, the data set is not for all fixed
        // intervals, and no project interval is included. This adds "NoSelectedIntervals" and
        // returns false without running the base validation.
        if (containsFixedIntervalsVariables && !Entity.IsForAllFixedIntervals)
        {
            var anySelectedInterval = Entity.GetAllIntervalsInProject(false).Any(i => i.IsIncluded);
            if (!anySelectedInterval)
            {
                Validators.Add(new FailedValidation("NoSelectedIntervals"));
                return false;
            }
        }
        return base.OnValidate();
    }

    #endregion

    #endregion

    #region Methods

    protected ISearcher VariableFinder_GetData()
    {
        const string key = "VariableFinderEntity";
        if (!DataCache.Contains(key))
        {
            // The unboxing cast requires "projectId" to be in the cache parameters as an int.
            var projectId = (int)DataCache.Parameters["projectId"];
            var project = ContextManager.Current.SessionManager.AuthorizationContext.GetProject(projectId);
            var hasRoleViewTreatment = project.HasRole(UserRoleEnum.VIEW_SUBJECTS_TREATMENT);
            // The searcher is built according to whether the user holds VIEW_SUBJECTS_TREATMENT in
            // that project.
            var searcher = ProjectSearcherManager.DataSetSearcher(CustomerId, projectId, hasRoleViewTreatment);
            DataCache.AddCachedObject(key, searcher);
        }
        return DataCache.GetCachedObject<ISearcher>(key);
    }

    protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        // For a search type without a case here, nothing is added, but the list is still rebound
        // and the panel updated.
        switch (e.SearchType)
        {
            case VariableFinderSearchType.SearcherVariable:
                var variable = Searcher.FindVariable(e.EntityId, e.IntervalId);
                // Normal variables are added under the found variable's own category. Medication
                // kinds get their category from the entity group.
                Entity.AddNormalVariable(variable, GetDataSetExportEntityType(e.EntityId, e.SearchType), variable.Category);
                break;
            case VariableFinderSearchType.SearcherMedicationExposure:
                var expMedVariable = Searcher.FindMedicationExposure(e.EntityId);
                Entity.AddMedication(expMedVariable, GetVariableGroupCategory(e.EntityGroup));
                break;
            case VariableFinderSearchType.SearcherMedicationGroupExposure:
                var expMedGroupVariable = Searcher.FindMedicationGroupExposure(e.EntityId);
                Entity.AddMedicationGroup(expMedGroupVariable, GetVariableGroupCategory(e.EntityGroup));
                break;
        }
        VariableList.ReDataBind();
        ActivatableControlPanel.Update();
    }

    protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        // Computed before the switch, so an unknown search type throws InvalidEnumValueException
        // before anything is removed.
        var dataSetExportableEntityType = GetDataSetExportEntityType(e.EntityId, e.SearchType);
        switch (e.SearchType)
        {
            case VariableFinderSearchType.SearcherVariable:
                var variable = Searcher.FindVariable(e.EntityId, e.IntervalId);
                Entity.RemoveNormalVariable(e.EntityId, dataSetExportableEntityType, variable.Category);
                break;
            case VariableFinderSearchType.SearcherMedicationExposure:
            case VariableFinderSearchType.SearcherMedicationGroupExposure:
                // Both medication kinds remove by id, export type and the category mapped from the
                // entity group, matching how they were added.
                Entity.RemoveNormalVariable(e.EntityId, dataSetExportableEntityType, GetVariableGroupCategory(e.EntityGroup));
                break;
        }
        VariableList.ReDataBind();
        ActivatableControlPanel.Update();
    }

    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchType,
                                             MedicationEntityGroup entityGroup, int? intervalId)
    {
        var exportType = GetDataSetExportEntityType(entityId, searchType);
        // A normal variable is matched by id alone. Medication kinds also need the export type and
        // the category.
        if (searchType == VariableFinderSearchType.SearcherVariable)
        {
            return Entity.GetNormalVariable(entityId) != null;
        }
        var variableGroupType = GetVariableGroupCategory(entityGroup);
        return Entity.GetNormalVariable(entityId, exportType, variableGroupType) != null;
    }

    private static VariableGroupCategory GetVariableGroupCategory(MedicationEntityGroup entityGroup)
    {
        // Eligibility and Observation both map to Subject, and SubInterval maps to SubInterval.
        // Any other group throws.
        switch (entityGroup)
        {
            case MedicationEntityGroup.Eligibility:
            case MedicationEntityGroup.Observation:
                return VariableGroupCategory.Subject;
            case MedicationEntityGroup.SubInterval:
                return VariableGroupCategory.SubInterval;
            default:
                throw new InvalidEnumValueException(entityGroup);
        }
    }

    private static DataSetExportableEntityType GetDataSetExportEntityType(int entityId,
                                                                          VariableFinderSearchType searchType)
    {
        switch (searchType)
        {
            case VariableFinderSearchType.SearcherVariable:
                // The sign of the id picks the type: -12 gives
                // NormalOutputVariableProjectSpecificProcedure, while 12 or 0 gives
                // NormalOutputVariableMedical.
                return entityId < 0
                           ? DataSetExportableEntityType.NormalOutputVariableProjectSpecificProcedure
                           : DataSetExportableEntityType.NormalOutputVariableMedical;
            case VariableFinderSearchType.SearcherMedicationExposure:
                return DataSetExportableEntityType.MedicationExposure;
            case VariableFinderSearchType.SearcherMedicationGroupExposure:
                return DataSetExportableEntityType.MedicationGroupExposure;
            default:
                throw new InvalidEnumValueException(searchType);
        }
    }

    #region Controls Events

    protected void VariableFinder_RecodeVariable(object sender, VariableFinderItemEventArgs e)
    {
        // Opens the new recoded variable dialog for the chosen entity id.
        ShowDialog("_recodedVariableDialog", PageLinks.RecodedVariables.NewDialog.UrlCreator(e.EntityId).Create(),
                   true);
    }




    protected void UpdateDataSet_Click(object sender, EventArgs e)
    {
        // Only forces the page dirty. No data set data changes here.
        ForceDirty();
    }

    #endregion

    #endregion
}
