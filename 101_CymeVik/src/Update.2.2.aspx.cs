/*
 * Edits or creates one encounter's data entry for a subject. GetDataCacheParameters sets the cache
 * keys, GetEntity either builds a new encounter from the IntervalId and SubjectId page parameters
 * or wraps the cached holder's data set, and ItemProvider builds the data-entry adapter once and
 * caches it under two keys. OnValidate computes the enrollment status for fixed screening
 * intervals and keeps it in a field that Persist later passes to EncounterManager. OnSave either
 * asks for change reasons or persists straight away. The upgrade button swaps in a fresh data set
 * and adapter, and two DataBinding handlers keep the user's encounter date across rebinding.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Buttons.Extenders;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using Telerik.Web.UI;

public class Encounters_Update : DataEntryUpdateBasePage<Encounter>
{
    /// <summary>
    /// Set by OnValidate and read by Persist, so validation must run earlier in the same request
    /// for Persist to see the computed status.
    /// </summary>
    EnrollmentStatus _calculatedEnrollmentStatus;
    /// <summary>
    /// Captured when the page starts binding and written back when the date picker binds on
    /// postbacks, so a rebind does not overwrite the date the user entered.
    /// </summary>
    DateTime? _encounterDate;

    protected ToolbarImageButton SaveAndReturnButton;
    protected ToolbarImageButton SaveAndContinueButton;
    protected RefreshButton MyRefreshButton;
    protected ToolbarImageButton RecalculateVariableGroupStatusesButton;
    protected ToolbarImageButton UpgradeButton;
    protected System.Web.UI.WebControls.LinkButton PersistButton;
    protected IconButton PdfExportButton;
    protected RadDatePicker EncounterDateText;
    protected VariableGroups_Controls_TableOfContents TableOfContents;
    protected DataEntryPanel DataEntryPanel;

    public Encounters_Update()
    {
        // OnSave handles the dirty state itself, calling ResetDirtyState when persisting and
        // ForceDirty when change reasons are missing.
        ResetDirtyStateOnSave = false;
    }

    #region Properties
    protected override DataEntryPanel DataEntryPanelControl { get { return DataEntryPanel; } }
    protected override RefreshButton RefreshButton { get { return MyRefreshButton; } }
    protected override Encounter Encounter { get { return Entity; } }

    protected override IVariablePanelItemProvider ItemProvider
    {
        get
        {
            // Built once per cache; the same adapter instance goes under both keys, so the
            // data-entry panel and the preview share its state.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                var encounter = Entity;

                int projectId = encounter.ProjectId;
                int subjectId = encounter.SubjectId;

                var externalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
                    encounter.EncounterId,
                    encounter.IntervalId,
                    projectId,
                    subjectId);
                var adapter = new DataEntryDataSetAdapter(UserId, projectId, subjectId, encounter.EncounterId, EncounterHolder.DataEntryDataSet, externalDependentVariableValues);


                // Open queries are loaded only for an encounter that already has an id; a new
                // encounter gets none.
                if (encounter.EncounterId.HasValue)
                {
                    adapter.Queries = QueryManager.GetOpenEncounterQueries(projectId, subjectId, encounter.EncounterId.Value);
                }


                #region Map expressions for IVariablePanelItemProvider


                // UpgradeButton_Click adds the same two keys to its rebuilt adapter; renaming one
                // here means renaming it there too.
                adapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);

                adapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
                
                #endregion

                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);

                DataCache.AddCachedObject("VariablePanelPreviewAdapter", adapter);

            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    protected override Subject Subject
    {
        get
        {
            // The subject id is taken from the entity only when the parameters lack it, before the
            // subject loader reads the parameters.
            if (!DataCache.Parameters.Contains("subjectId"))
            {
                DataCache.Parameters.Add("subjectId", Entity.SubjectId);
            }
            return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected override int SubjectId { get { return Subject.SubjectId; } }

    protected override BaseUserControl TableOfContentsControl
    {
        get { return TableOfContents; }
    }

    protected EncounterHolder EncounterHolder
    {
        get { return DataCache.GetCachedObject<int, int, bool, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder); }
    }

    protected bool IsUpdateable
    {
        get
        {
            bool isUpdateable;
            // Normal entry requires SubjectManagement and double entry requires
            // SubjectManagementSecondary at the subject's site; for example, a user holding only
            // SubjectManagement gets false on a double-entry encounter.
            bool isForDoubleEntry = EncounterHolder.IsForDoubleEntry;
            int projectId = ProjectId.Value;
            int siteId = this.Subject.Enrollment.ProjectSubject.SiteId;
            if (!isForDoubleEntry)
            {
                isUpdateable = AuthorizationUtils.HasAnyRole(projectId, siteId, SystemRole.SubjectManagement);
                if(isUpdateable) return true;
            }
            if (isForDoubleEntry)
            {
                isUpdateable = AuthorizationUtils.HasAnyRole(projectId, siteId, SystemRole.SubjectManagementSecondary);
                if(isUpdateable) return true;
            }
            return false;
        }
    }

    #endregion

    #region Events

    public override bool OnSave()
    {
        var encounter = Entity;


        // SelectedDate.Value throws when the picker has no date, so a date must be selected before
        // save.
        encounter.EncounterDate = EncounterDateText.SelectedDate.Value;
        
        // Refreshing the collection first makes HasAllChangeReasons reflect the values just
        // posted.
        ChangedValueCollection.Update();

        if (!ChangedValueCollection.HasAllChangeReasons)
        {
            // The page stays dirty and the change-reason dialog opens.
            ForceDirty();
            ShowDialog("ready", "_changeReasonDialog", null, false);
        }
        else
        {
            ResetDirtyState();
            Persist();
        }
        // the rest is done when return from popup (if necessary)
        return true;
    }

    public override bool OnValidate()
    {
        // Base validation runs first; the screening check below can still return false when base
        // validation passed.
        var valid = base.OnValidate();

        var encounterHolder = EncounterHolder;

        // only if Fixed; Time window does not have variable enrollment status likely vs. prev pattern always sitting on screen
        // and fixed check this way can check even prior to validation catches a filled required field as complete so 
        // could be useful for ux as well
        if (encounterHolder.IntervalUsageType == IntervalUsageType.Screening &&
           encounterHolder.IsIntervalFixed)
        {
            // The cast holds because ItemProvider always returns the cached
            // DataEntryDataSetAdapter.
            var adapter = (DataEntryDataSetAdapter)ItemProvider;
            var variableDataEntryDataSet = adapter.DataSet;
            var calculator = new EnrollmentStatusCalculator(
                encounterHolder.ScreeningExpression,
                adapter.GetVariableValues(),
                variableDataEntryDataSet.Variable);
            var calculatedEnrollmentStatus = calculator.CalculateEnrollmentStatus();

            // The adjusted status is used both for the validity check here and, through the field,
            // by Persist.
            _calculatedEnrollmentStatus = EncounterManager.AdjustNewStatus(encounterHolder, calculatedEnrollmentStatus);

            if (encounterHolder.IsInvalidStatus(Subject.Enrollment, _calculatedEnrollmentStatus))
            {
                string statusText = ApplicationContext.ResourceProvider.GetText(ResourceType.UI, _calculatedEnrollmentStatus.ToString());
                // The failure is added as a page validator carrying the localized status name, so
                // it appears with the other validation messages.
                Page.Validators.Add(new FailedValidation("InvalidEncounterStatus", statusText));
                return false;
            }
        }
        else
        {
            // Every interval other than a fixed screening interval persists with
            // EnrollmentStatus.None.
            _calculatedEnrollmentStatus = EnrollmentStatus.None;
        }

        return valid;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("encounterId", EntityId);
        bool? isSecondary = PageParameters.Get<bool?>("IsSecondaryEncounter");
        // A missing or false IsSecondaryEncounter parameter both give false.
        parameters.Add("isForDoubleDataEntry", isSecondary.HasValue && isSecondary.Value);
        parameters.Add("includeUserInfo", false);
        return parameters;
    }

    protected override Encounter GetEntity()
    {
        // The encounter is built once per cache; later calls read the cached copy.
        if (!DataCache.Contains(EncounterDataLoaders.Encounter))
        {
            EncounterHolder holder;

            bool isSecondary = (bool)DataCache.Parameters["isForDoubleDataEntry"];

            Encounter encounter;
            // A null EntityId means a new encounter for the IntervalId and SubjectId in the page
            // parameters.
            if (EntityId == null)
            {
                int intervalId = PageParameters.Get<int>("IntervalId");
                int subjectId = PageParameters.Get<int>("SubjectId");
                holder = EncounterDataEntryManager.SelectDataForAdd(
                    CustomerId,
                    ProjectId.Value, // will not return a null
                    subjectId,
                    intervalId,
                    isSecondary);

                encounter = new Encounter(
                    UserId,
                    intervalId,
                    ProjectId.Value, // will not return a null
                    subjectId,
                    isSecondary);

                // The holder is given the new encounter's data set and cached directly, so the
                // EncounterHolder property returns this holder instead of calling the loader.
                holder.EncounterDataSet = encounter.DataSet;
                DataCache.AddCachedObject(EncounterDataLoaders.EncounterHolder, holder);
            }
            else
            {
                // Set before the holder is fetched through the cache, so the loader call sees it.
                DataCache.Parameters["populateBaselineDate"] = true;

                holder = DataCache.GetCachedObject<int, int, bool, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder);
                // The existing encounter wraps the holder's own data set, so the holder and
                // encounter share it.
                encounter = new Encounter(UserId, holder.EncounterDataSet, isSecondary);
            }

            // Both parameters come from the encounter's project and are set before the encounter
            // is cached.
            DataCache.Parameters["projectId"] = encounter.ProjectId;

            DataCache.Parameters["usersProjectRoles"] = SessionManager.AuthorizationContext.GetProjectRoles(encounter.ProjectId);

            DataCache.AddCachedObject(EncounterDataLoaders.Encounter, encounter);
        }

        return DataCache.GetCachedObject<int, int, bool, Encounter>(EncounterDataLoaders.Encounter);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooking the page's binding and the picker's binding together keeps the entered date
        // through ReDataBind calls.
        DataBinding += Encounters_Update_DataBinding;
        EncounterDateText.DataBinding += EncounterDateText_DataBinding;
    }

    protected override void Persist()
    {
        var enrollment = Subject.Enrollment;
        // Ids of the variable groups the panel reports as invalid are persisted along with the
        // encounter.
        IList<int> invalidVariableGroups = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

        IVariablePanelItemProvider adapter = ItemProvider;

        EncounterManager.PersistEncounter(
            EncounterHolder,
            enrollment,
            adapter.Queries,
            adapter.GetDocumentInfoList(),
            _calculatedEnrollmentStatus,
            invalidVariableGroups);

        // Documents are flushed only after PersistEncounter returns, so a failed save leaves them
        // unflushed; the changed-value collection is then refreshed after the save.
        adapter.FlushDocuments();
        ChangedValueCollection.Update();        
    }
    #endregion

    #region Event Handlers

    protected void PDF_Click(object sender, EventArgs e)
    {

    }

    protected IVariablePanelItemProvider TableOfContents_GetData()
    {
        return ItemProvider;
    }

    protected void UpgradeButton_Click(object sender, EventArgs e)
    {
        var encounter = Entity;

        var customerId = CustomerId;
        // A fresh holder for the same interval, with no subject and not for double entry, is
        // loaded only for its current data entry data set.
        var encounterHolder = EncounterDataEntryManager.SelectDataForAdd(
                customerId,
                ProjectId.Value,
                null,
                encounter.IntervalId,
                false);

        var dataSet = encounterHolder.DataEntryDataSet;

        // The current holder is upgraded to that data set and marked as no longer upgradeable.
        EncounterHolder.Upgrade(Subject.SubjectId, ProjectId.Value, encounter.EncounterId, dataSet);
        EncounterHolder.DataEntryDataSet = dataSet;
        EncounterHolder.CanUpgrade = false;

        // The adapter is rebuilt the same way as in ItemProvider, but from the upgraded data set.
        var externalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
            encounter.EncounterId,
            encounter.IntervalId,
            encounter.ProjectId,
            encounter.SubjectId);

        var adapter = new DataEntryDataSetAdapter(UserId, encounter.ProjectId, encounter.SubjectId, encounter.EncounterId, dataSet, externalDependentVariableValues);

        if (encounter.EncounterId.HasValue)
        {
            adapter.Queries = QueryManager.GetOpenEncounterQueries(encounter.ProjectId, encounter.SubjectId, encounter.EncounterId.Value);
        }
        adapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
        adapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);

        // Replace is used because ItemProvider has normally already cached both entries.
        DataCache.ReplaceCachedObject("DataEntryDataSetAdapter", adapter);
        DataCache.ReplaceCachedObject("VariablePanelPreviewAdapter", adapter);

        // The table of contents paging cache is cleared before rebinding so it pages over the
        // upgraded variable groups.
        TableOfContents.ClearPagingVariableGroupCache();
        ReDataBind();

        // Marking dirty after the rebind leaves the upgrade as an unsaved change the user must
        // still save.
        ForceDirty();
    }
    #endregion

    #region page events
    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // On the first request both the data-entry panel and the table of contents start at
            // page 1; postbacks keep their pages.
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }

        // Runs on every request, postbacks included, so the date picker is in the panel's variable
        // controls each time.
        DataEntryPanel.VariableControls.Add(EncounterDateText);

    }

    void EncounterDateText_DataBinding(object sender, EventArgs e)
    {
        // On the first request the picker keeps the value from its own binding; only postbacks
        // restore the captured date.
        if (IsPostBack)
        {
            EncounterDateText.SelectedDate = _encounterDate;
        }
    }

    void Encounters_Update_DataBinding(object sender, EventArgs e)
    {
        _encounterDate = EncounterDateText.SelectedDate;
    }
    #endregion

}
