using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

/// <summary>
/// Edit page for one data set. The entity is kept in the page's data cache, so every handler below
/// reads and changes the same instance until it is saved.
/// </summary>
public class DataSets_Update : UpdateEntityBasePage<CymeVik.Business.DataSets.DataSet>
{
    /// <summary>
    /// The toolbar's refresh button.
    /// </summary>
    protected RefreshButton RefreshButton;

    /// <summary>
    /// The attribute panel's activation button.
    /// </summary>
    protected ActivationButton AttributesButton;

    /// <summary>
    /// The interval list's activation button.
    /// </summary>
    protected ActivationButton IntervalsButton;

    /// <summary>
    /// The variable list's activation button.
    /// </summary>
    protected ActivationButton VariableListButton;

    /// <summary>
    /// The variable finder's activation button.
    /// </summary>
    protected ActivationButton VariableFinderButton;

    /// <summary>
    /// The activatable control panel.
    /// </summary>
    protected ActivatableControlPanel ActivatableControlPanel;

    /// <summary>
    /// The attributes.
    /// </summary>
    protected DataSets_Controls_Attributes Attributes;

    /// <summary>
    /// The interval list.
    /// </summary>
    protected DataSets_Controls_IntervalSelector IntervalList;

    /// <summary>
    /// The variable list.
    /// </summary>
    protected DataSets_Controls_VariableList VariableList;

    /// <summary>
    /// The variable finder.
    /// </summary>
    protected Variables_Controls_Finder VariableFinder;

    /// <summary>
    /// The button which forces the dataset to refresh.
    /// </summary>
    protected RefreshButton UpdateDataSet;

    /// <summary>
    /// Handles <see cref="System.Web.UI.Control.Load" />.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, so the variable list always takes its filter, enrolled-only flag
        // and output interval group from the current data set.
        var dataSet = GetEntity();
        VariableList.FilterId = dataSet.FilterId;
        VariableList.IncludeOnlyEnrolledSubjects = dataSet.IncludeOnlyEnrolledSubjects;
        VariableList.OutputIntervalGroupId = dataSet.OutputIntervalGroupId;
    }

    /// <summary>
    /// Return the parameters which will be passed along
    /// to all data fetching events on the page.
    /// </summary>
    ///
    /// <remarks>Override the default parameters</remarks>
    protected override IDictionary GetDataCacheParameters()
    {
        // Loaders read these entries by key. The int and four bools added here match the type
        // arguments used when the data set is fetched in GetEntity.
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("dataSetId", EntityId);
        parameters.Add("isReferenceIdExportable", IsReferenceIdExportAllowed);
        parameters.Add("isNameExportable", IsSubjectNameExportAllowed);
        parameters.Add("isProjectSpecificIdExportable", IsProjectSpecificIdExportable);
        parameters.Add("isScreenAndEnrollDateExportable", ShowScreeningAndEnrollmentDate);
        return parameters;
    }

    /// <summary>
    /// On save.
    /// </summary>
    public override bool OnSave()
    {
        // Always returns true; a failed save can only surface as an exception from the manager.
        DataSetManager.Save(GetEntity());
        return true;
    }

    /// <summary>
    /// Gets the data for <see cref="IntervalList" />.
    /// </summary>
    ///
    /// <returns>
    /// The data.
    /// </returns>
    protected CymeVik.Business.DataSets.DataSet IntervalList_GetData() => Entity;

    /// <summary>
    /// Gets the business entity, creating a new data set for the
    /// project when no entity ID is given.
    /// </summary>
    protected override CymeVik.Business.DataSets.DataSet GetEntity()
    {
        // A new data set is created only once per data cache. Without the Contains check, every
        // call would replace the cached instance and lose the user's edits.
        if (!EntityId.HasValue && !DataCache.Contains(DataSetDataLoaders.DataSet))
        {
            // A new data set needs a project: ProjectId.Value throws when the page has no project
            // id.
            CymeVik.Business.DataSets.DataSet entity = new CymeVik.Business.DataSets.DataSet(ProjectId.Value
                , WorkspaceIdForNewEntity, null);
            DataCache.AddCachedObject(DataSetDataLoaders.DataSet, entity);
        }
        return DataCache.GetCachedObject<int, bool, bool, bool, bool, CymeVik.Business.DataSets.DataSet>(DataSetDataLoaders.DataSet, true);
    }

    /// <summary>
    /// Gets the data for the <see cref="VariableList" />.
    /// </summary>
    ///
    /// <returns>
    /// The data.
    /// </returns>
    protected CymeVik.Business.DataSets.DataSet VariableList_GetData() => Entity;


    /// <summary>
    /// Gets a value indicating whether the project specific id field is exportable.
    /// </summary>
    ///
    /// <value>
    /// true if this object is project specific identifier exportable, false if not.
    /// </value>
    protected bool IsProjectSpecificIdExportable
    {
        get
        {
            return ProjectValue.IsProjectSpecificIdExportAllowed;
        }
    }

    /// <summary>
    /// The workspace id to use when creating a new data set.
    /// </summary>
    ///
    /// <value>
    /// null if it is not defined.
    /// </value>
    private int? WorkspaceIdForNewEntity
    {
        get
        {
            // Existing data sets keep their own workspace. Only a new one takes the WorkspaceId
            // page parameter, which may be absent and give null.
            if (EntityId.HasValue)
            {
                return null;
            }
            return PageParameters.Get<int?>("WorkspaceId");
        }
    }

    /// <summary>
    /// Gets a value indicating whether the Reference ID field is exportable.
    /// </summary>
    ///
    /// <value>
    /// true if this object is reference identifier exportable, false if not.
    /// </value>
    private bool IsReferenceIdExportAllowed
    {
        get
        {
            return ProjectValue.IsReferenceIdExportAllowed;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the subject name field is exportable.
    /// </summary>
    ///
    /// <value>
    /// true if this object is subject name exportable, false if not.
    /// </value>
    private bool IsSubjectNameExportAllowed
    {
        get
        {
            return ProjectValue.IsSubjectNameExportAllowed;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the screening and date of enrollment fields are exportable
    /// </summary>
    ///
    /// <value>
    /// true if the screening and enrollment dates are exportable, false if not.
    /// </value>
    private bool ShowScreeningAndEnrollmentDate
    {
        get { return ProjectValue.ShowScreeningAndEnrollmentDate; }
    }

    /// <summary>
    /// Gets the data for <see cref="Attributes" />.
    /// </summary>
    ///
    /// <returns>
    /// The data.
    /// </returns>
    protected CymeVik.Business.DataSets.DataSet Attributes_GetData()
    {
        return Entity;
    }


    /// <summary>
    /// Gets the searcher used by the <see cref="VariableFinder"/>.
    /// </summary>
    private ISearcher Searcher => VariableFinder_GetData();

    /// <summary>
    /// Validate the page.
    /// </summary>
    ///
    /// <returns>
    /// false if the page can not be saved.
    /// </returns>
    public override bool OnValidate()
    {
        // The interval list is saved first so the check below sees the user's current selection. A
        // hidden list is not saved, so the entity keeps its stored intervals.
        if (IntervalList.Visible) // only save if visible
        {
            IntervalList.Save();
        }
        // At least one interval is required only when some output variable applies intervals by
        // data set intervals and the data set is not for all fixed intervals.
        if (Entity.DataSetOutputVariableList.Any(v => v.ApplyIntervalsMethod == ApplyIntervalsMethod.DataSetIntervals) && !Entity.IsForAllFixedIntervals)
        {
            IEnumerable<IntervalDataSet.IntervalRow> intervals = Entity.GetAllIntervalsInProject(false);
            bool anySelected = intervals.Any(i => i.IsIncluded);

            if (!anySelected)
            {
                Validators.Add(new FailedValidation("NoSelectedIntervals"));
                // Returns before base validation, so the other validators do not run on this
                // request.
                return false;
            }
        }
        return base.OnValidate();
    }


    /// <summary>
    /// Handles the variable list refresh button the click event.
    /// </summary>
    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        // only save if visible
        if (VariableList.Visible)
        {
            // Save comes before the rebind; rebinding first would discard the user's edits in the
            // list.
            VariableList.Save();
            VariableList.ReDataBind();
        }
    }

    /// <summary>
    /// Gets the data for <see cref="VariableFinder" />.
    /// </summary>
    ///
    /// <returns>
    /// The data.
    /// </returns>
    protected ISearcher VariableFinder_GetData()
    {
        // The searcher is built once per data cache, so the permission check below runs only when
        // it is first built.
        if (!DataCache.Contains("VariableFinderEntity"))
        {
            // The cast throws when projectId is missing from the cache parameters or is not an
            // int.
            var projectId = (int)DataCache.Parameters["projectId"];

            var datasetManagePermission = CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projectId, null, UserPermission.DataSetManagement);
            ISearcher entity = ProjectSearcherManager.DataSetSearcher(CustomerId, projectId, datasetManagePermission);
            DataCache.AddCachedObject("VariableFinderEntity", entity);
        }
        return DataCache.GetCachedObject<ISearcher>("VariableFinderEntity");
    }

    /// <summary>
    /// Handles the add event for <see cref="VariableFinder" />, adding the
    /// variable to the dataset.
    /// </summary>
    ///
    /// <exception cref="InvalidEnumValueException">
    /// Thrown when the medication entity group
    /// is not a valid enumerated value.
    /// </exception>
    protected void VariableFinder_ItemAdded(object sender, VariableFinderItemEventArgs e)
    {
        // Search types not listed here add nothing, but the list is still rebound.
        switch (e.SearchType)
        {
            case VariableFinderSearchType.Variable:
                var attribute = Searcher.FindVariable(e.EntityId, e.IntervalId);
                Entity.AddNormalVariable(attribute, GetDataSetExportEntityType(e.EntityId, e.SearchType), attribute.Category);
                break;
            case VariableFinderSearchType.Medication:
                var medication = Searcher.FindMedicationExposure(e.EntityId);
                Entity.AddMedication(medication, GetVariableGroupCategory(e.EntityGroup));
                break;
            case VariableFinderSearchType.MedicationGroup:
                var medicationGroup = Searcher.FindMedicationGroupExposure(e.EntityId);
                Entity.AddMedicationGroup(medicationGroup, GetVariableGroupCategory(e.EntityGroup));
                break;
        }
        // Both the list and the panel are refreshed so the change appears without a full page
        // reload.
        VariableList.ReDataBind();
        ActivatableControlPanel.Update();
    }

    /// <summary>
    /// Handles the remove event for <see cref="VariableFinder" />, removing the
    /// variable from the dataset.
    /// </summary>
    ///
    /// <exception cref="InvalidEnumValueException">
    /// Thrown when the entity type
    /// or the medication entity group are invalid enumerated values.
    /// </exception>
    protected void VariableFinder_ItemRemoved(object sender, VariableFinderItemEventArgs e)
    {
        // Computed before the switch, so an unknown search type throws before anything is removed.
        DataSetExportableEntityType entityType = GetDataSetExportEntityType(e.EntityId, e.SearchType);
        switch (e.SearchType)
        {
            case VariableFinderSearchType.Medication:
            case VariableFinderSearchType.MedicationGroup:
                {
                    // Medications and medication groups are both removed by id, entity type and a
                    // category derived from their medication group.
                    VariableGroupCategory entityGroup = GetVariableGroupCategory(e.EntityGroup);
                    Entity.RemoveNormalVariable(e.EntityId, entityType, entityGroup);
                    break;
                }
            case VariableFinderSearchType.Variable:
                // The event carries no category for attributes, so it is read from the variable
                // the searcher finds.
                var dataSetExportableEntity = Searcher.FindVariable(e.EntityId, e.IntervalId);
                Entity.RemoveNormalVariable(e.EntityId, entityType, dataSetExportableEntity.Category);
                break;
        }
        VariableList.ReDataBind();
        ActivatableControlPanel.Update();
    }

    /// <summary>
    /// Handles the included event for <see cref="VariableFinder" />, determining if the
    /// variable is already on the dataset.
    /// </summary>
    ///
    /// <exception cref="InvalidEnumValueException">
    /// Thrown when the entity type or
    /// medication entity group are not valid enumerated values.
    /// </exception>
    protected bool VariableFinder_IsIncluded(int entityId, VariableFinderSearchType searchType,
        MedicationEntityGroup entityGroup, int? intervalId)
    {
        // Computed even for attributes, so an unknown search type still throws here.
        DataSetExportableEntityType entityType = GetDataSetExportEntityType(entityId, searchType);
        // Attributes are matched by id alone; type and category are ignored.
        if (searchType == VariableFinderSearchType.Variable)
        {
            var variable = Entity.GetNormalVariable(entityId);
            return variable != null;
        }
        VariableGroupCategory entityGroupCategory = GetVariableGroupCategory(entityGroup);
        var normalVariable = Entity.GetNormalVariable(entityId, entityType, entityGroupCategory);
        return normalVariable != null;
    }

    /// <summary>
    /// Gets the variable group type.
    /// </summary>
    ///
    /// <param name="entityGroup">Group the entity belongs to.</param>
    ///
    /// <returns>
    /// The variable group type.
    /// </returns>
    private static VariableGroupCategory GetVariableGroupCategory(MedicationEntityGroup entityGroup)
    {
        // Exposures are subject level and doses interval level; any other group throws.
        switch (entityGroup)
        {
            case MedicationEntityGroup.Exposure:
                return VariableGroupCategory.Subject;
            case MedicationEntityGroup.Dosage:
                return VariableGroupCategory.Interval;
        }
        throw new InvalidEnumValueException(entityGroup);
    }


    /// <summary>
    /// Gets the data set export entity.
    /// </summary>
    ///
    /// <param name="entityId">The entity identifier.</param>
    /// <param name="searchType">Type of search.</param>
    ///
    /// <returns>
    /// The data set export entity.
    /// </returns>
    private static DataSetExportableEntityType GetDataSetExportEntityType(int entityId,
        VariableFinderSearchType searchType)
    {
        switch (searchType)
        {
            case VariableFinderSearchType.Variable:
                // The sign of the id picks the type: -12 gives SystemVariable, while 0 or 7 give
                // Variable.
                if (entityId < 0)
                {
                    return DataSetExportableEntityType.SystemVariable;
                }
                return DataSetExportableEntityType.Variable;
            case VariableFinderSearchType.Medication:
                return DataSetExportableEntityType.Medication;
            case VariableFinderSearchType.MedicationGroup:
                return DataSetExportableEntityType.MedicationGroup;
        }
        throw new InvalidEnumValueException(searchType);
    }

    /// <summary>
    /// Handles the click event for <see cref="VariableFinder" />, navigating the user
    /// to the recode variable page.
    /// </summary>
    protected void VariableFinder_RecodeVariable(object sender, VariableFinderItemEventArgs e)
    {
        var url = PageLinks.RecodedVariables.NewDialog.UrlCreator(e.EntityId).Create();
        ShowDialog("_recodedVariableDialog", url, true);
    }

    /// <summary>
    /// Handles the update dataset button click, marking the page as changed.
    /// </summary>
    protected void UpdateDataSet_Click(object sender, EventArgs e)
    {
        // Only marks the page as changed; no data set field is set here.
        ForceDirty();
    }
}
