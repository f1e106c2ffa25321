/*
 * Runs the data-entry page that adds a new encounter or edits an existing one for a subject's
 * interval. GetEntity builds the Encounter and its EncounterHolder once and keeps them in the
 * session DataCache, with the cache parameters the loaders need. When EntityId is null it creates
 * a new encounter from the IntervalId and SubjectId page parameters. ItemProvider builds a
 * DataEntryDataSetAdapter once and caches it under two keys, and UpgradeButton_Click replaces
 * both. On save, OnValidate stores an enrollment status in _calculatedEnrollmentStatus. OnSave
 * then requires change reasons for all changed values, and Persist passes the stored status to
 * EncounterManager.PersistEncounter.
 */
using System;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Api.Shared;
using CymeVik.Business.ApplicationParameters;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.PreferencesNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SequenceNumbersNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Modules.Intervals.UserControls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using System.Web.Profile;
using CymeVik.Business.SignatureNS;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Module.Projects.Data;
using CymeVik.Web.UI.Modules.Projects.UserControls;
using CymeVik.Web.UI.Security.Interfaces;


public class Encounters_Update : DataEntryUpdateBasePage<Encounter>, System.Web.SessionState.IRequiresSessionState

{
    #region Accessors

    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;
    protected RefreshButton RefreshButton;
    protected ToolbarImageButton UpgradeButton;
    protected LinkButton PersistButton;
    protected CymeVik.Web.UI.Controls.Buttons.IconButton PdfExportButton;
    protected Telerik.Web.UI.RadDatePicker EncounterDateText;
    protected VariableGroups_Controls_TableOfContents TableOfContents;
    protected App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;

    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Set by OnValidate and read by Persist. It holds the adjusted calculated status for fixed
    /// screening intervals and EnrollmentStatus.NULL for all other intervals.
    /// </summary>
    private EnrollmentStatus _calculatedEnrollmentStatus;
    /// <summary>
    /// Holds the date picker value captured when the page starts data binding. On postbacks the
    /// picker's own DataBinding handler writes it back, so the user's chosen date is restored.
    /// </summary>
    private DateTime? _encounterDate;

    protected override App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanelControl
    {
        get { return DataEntryPanel; }
    }

    protected override Encounter Encounter
    {
        get { return Entity; }
    }

    protected override IVariablePanelItemProvider ItemProvider
    {
        get
        {
            // The adapter is built only when the key is absent. Later calls return the cached
            // instance until UpgradeButton_Click replaces it.
            if (!(DataCache.Contains("DataEntryDataSetAdapter")))
            {
                var encounter = Entity; // Encounter update is an entity page
                var externalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
                    encounter.EncounterId
                    , encounter.IntervalId.Value
                    , encounter.ProjectId.Value
                    , encounter.SubjectId.Value);

                var itemProvider = new DataEntryDataSetAdapter(UserId
                    , encounter.ProjectId.Value
                    , encounter.SubjectId.Value
                    , encounter.EncounterId.IsNull ? null : (int?)(encounter.EncounterId.Value)
                    , EncounterHolder.DataEntryDataSet
                    , externalVariableValues);

                itemProvider.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
                itemProvider.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);

                DataCache.AddCachedObject("DataEntryDataSetAdapter", itemProvider);
                // The same adapter instance is stored under both keys, so the preview key reads
                // the same values as data entry.
                DataCache.AddCachedObject("VariablePanelPreviewAdapter", itemProvider);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    protected override Subject Subject
    {
        get
        {
            // Adds subjectId only when it is absent, so the first value stays in the cache
            // parameters. It is null when the entity has no subject id.
            if (!DataCache.Parameters.Contains("subjectId"))
            {
                DataCache.Parameters.Add("subjectId", (Entity.SubjectId.IsNull ? null : (int?)(Entity.SubjectId.Value)));
            }
            return DataCache.GetCachedObject<int, ProjectValue, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected override int SubjectId
    {
        get { return Subject.SubjectId.Value; }
    }

    protected override BaseUserControl TableOfContentsControl
    {
        get { return TableOfContents; }
    }

    protected EncounterHolder EncounterHolder
    {
        get { return DataCache.GetCachedObject<int, int, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder); }
    }

    /// <summary>
    /// A normal encounter needs SUBJECT_MANAGEMENT at the subject's site, and a double-entry
    /// encounter needs SUBJECT_MANAGEMENT_SECONDARY. For example, a user who has only
    /// SUBJECT_MANAGEMENT gets false on a double-entry encounter.
    /// </summary>
    protected bool IsUpdateable
    {
        get
        {
            var projectId = ProjectId.Value;
            var siteId = Subject.Enrollment.ProjectSubject.SiteId.Value;
            var isForDoubleEntry = EncounterHolder.IsForDoubleEntry;
            if (!isForDoubleEntry && AuthorizationUtils.HasAnyRole(projectId, siteId, UserRoleEnum.SUBJECT_MANAGEMENT))
            {
                return true;
            }
            if (isForDoubleEntry && AuthorizationUtils.HasAnyRole(projectId, siteId, UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY))
            {
                return true;
            }
            return false;
        }
    }

    #endregion

    #region .ctor

    public Encounters_Update()
    {
        // Dirty state is not reset automatically on save. OnSave resets it itself, and only once
        // all change reasons are present.
        ResetDirtyStateOnSave = false;
    }

    #endregion

    #region Implementation

    public override bool OnSave()
    {
        // A date must be selected, because reading .Value on an empty SelectedDate throws
        // InvalidOperationException.
        Entity.EncounterDate = EncounterDateText.SelectedDate.Value;

        ChangedValueCollection.Update();

        // When change reasons are missing, the page is kept dirty and the change-reason dialog is
        // shown. It returns true without persisting, so the save completes after the reasons are
        // entered.
        if (!ChangedValueCollection.HasAllChangeReasons)
        {
            ForceDirty();
            ShowDialog("ready", "_changeReasonDialog", null, false);
            return true;
        }

        // The dirty state is reset before Persist runs.
        ResetDirtyState();

        Persist();

        return true;
    }

    public override bool OnValidate()
    {
        // The base result is kept and returned, unless the screening check below fails.
        var valid = base.OnValidate();

        var encounterHolder = EncounterHolder;
        // The enrollment status is calculated only for screening intervals that are fixed. Every
        // other interval clears the status to NULL.
        if (encounterHolder.IntervalUsageType == IntervalUsageType.SCREENING && encounterHolder.IsIntervalFixed)
        {
            var itemProvider = (DataEntryDataSetAdapter)ItemProvider;
            var vde = itemProvider.DataSet;
            var variableValueCollection = itemProvider.GetVariableValues();

            var enrollmentStatusCalculator = new EnrollmentStatusCalculator(encounterHolder.ScreeningExpression, variableValueCollection, vde.Variable);
            var wrkEnrollmentStatus = enrollmentStatusCalculator.CalculateEnrollmentStatus();

            // The raw status from the screening expression is adjusted against the holder before
            // it is checked and stored.
            _calculatedEnrollmentStatus = EncounterManager.AdjustNewStatus(encounterHolder, wrkEnrollmentStatus);

            // An invalid status adds a FailedValidation that carries the localized status name. It
            // returns false even when base validation passed.
            if (encounterHolder.IsInvalidStatus(Subject.Enrollment, _calculatedEnrollmentStatus))
            {
                var status = ApplicationContext.ResourceProvider.GetText(ResourceType.ENROLLMENT_STATUS, _calculatedEnrollmentStatus.ToString());
                Page.Validators.Add(new FailedValidation("InvalidEncounterStatus", status));
                return false;
            }
        }
        else
        {
            _calculatedEnrollmentStatus = EnrollmentStatus.NULL;
        }

        return valid;
    }

    /// <summary>
    /// Adds encounterId (EntityId), isForDoubleDataEntry and includeUserInfo to the global
    /// parameters. A missing IsSecondaryEncounter becomes false, which lets GetEntity cast the
    /// value to bool directly.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        var dict = ContextManager.Current.GetGlobalParameters();

        dict.Add("encounterId", EntityId);
        var isForDoubleDataEntry = PageParameters.Get<bool?>("IsSecondaryEncounter");
        dict.Add("isForDoubleDataEntry", isForDoubleDataEntry.HasValue ? isForDoubleDataEntry.Value : false);
        dict.Add("includeUserInfo", false);
        return (dict);
    }

    protected override Encounter GetEntity()
    {
        // Builds the encounter only when it is not cached. Later calls go straight to the cached
        // object.
        if (!DataCache.Contains(EncounterDataLoaders.Encounter))
        {
            var isForDoubleDataEntry = (bool)(DataCache.Parameters["isForDoubleDataEntry"]);

            EncounterHolder holder;
            Encounter encounter;

            // A null EntityId means a new encounter. The interval id is stored in the cache
            // parameters before the EncounterHolderForAdd loader is called.
            if (EntityId == null)
            {
                var intervalId = PageParameters.Get<int>("IntervalId");
                var subjectId = PageParameters.Get<int>("SubjectId");
                DataCache.Parameters["intervalId"] = intervalId;

                encounter = new Encounter(UserId, intervalId, ProjectId.Value, subjectId, isForDoubleDataEntry);
                holder = DataCache.GetCachedObject<int, int, int, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolderForAdd);
                // The new holder takes the new encounter's dataset, so the holder and the
                // encounter share the same data.
                holder.EncounterDataSet = encounter.DataSet;

                // populate the interval date data etc
                IntervalManager.PopulateEncounterHolderWithIntervalData(CustomerId, ProjectId.Value, subjectId, intervalId, holder);

                // Caches the holder under the EncounterHolder key, so the EncounterHolder property
                // returns this holder.
                DataCache.AddCachedObject(EncounterDataLoaders.EncounterHolder, holder);
            }
            else
            {
                // For an existing encounter, the holder comes from the loader and the Encounter
                // wraps the holder's dataset.
                holder = DataCache.GetCachedObject<int, int, bool, EncounterHolder>(EncounterDataLoaders.EncounterHolder);
                encounter = new Encounter(UserId, holder.EncounterDataSet, isForDoubleDataEntry);

                // populate the interval date data etc
                int subjectId = encounter.SubjectId.Value;
                int intervalId = holder.IntervalId.Value;
                int projectId = encounter.ProjectId.Value;
                IntervalManager.PopulateEncounterHolderWithIntervalData(CustomerId, projectId, subjectId, intervalId, holder);
            }

            // projectId and usersProjectRoles are set only once the encounter, and so its project,
            // is known.
            DataCache.Parameters["projectId"] = encounter.ProjectId.Value;
            DataCache.Parameters["usersProjectRoles"] = SessionManager.AuthorizationContext.GetProject(encounter.ProjectId.Value);
            DataCache.AddCachedObject(EncounterDataLoaders.Encounter, encounter);
        }
        return DataCache.GetCachedObject<int, int, bool, Encounter>(EncounterDataLoaders.Encounter);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Registers the handlers that keep the encounter date across data binding.
        DataBinding += Encounters_Update_DataBinding;
        EncounterDateText.DataBinding += EncounterDateText_DataBinding;
    }

    protected override void Persist()
    {
        // Save the header info
        Enrollment enrollment = Subject.Enrollment;

        // Save the interval form data
        var variableIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

        IVariablePanelItemProvider itemProvider = ItemProvider;

        EncounterManager.PersistEncounter(EncounterHolder, enrollment, itemProvider.GetDocumentInfoList(),
            _calculatedEnrollmentStatus, variableIds);

        // The provider's documents are flushed only after the encounter is persisted, and then the
        // changed-value collection is updated.
        itemProvider.FlushDocuments();
        ChangedValueCollection.Update();
    }

    #endregion

    #region Events

    protected void PDF_Click(object sender, EventArgs e)
    {

    }

    #endregion

    #region NestedControl Events

    protected IVariablePanelItemProvider TableOfContents_GetData()
    {
        // Hands the table of contents the same cached provider that data entry uses.
        return ItemProvider;
    }

    #endregion

    #region UI Event Handlers

    protected void UpgradeButton_Click(object sender, EventArgs e)
    {
        var encounter = Entity; // Encounter update is an entity page
        // Loads a fresh add-time dataset for the encounter's interval, and the existing holder is
        // upgraded with it.
        var enchldr = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, encounter.IntervalId.Value, false);
        var dataset = enchldr.DataEntryDataSet;
        EncounterHolder
                .Upgrade(Subject.SubjectId.Value,
                    ProjectId.Value,
                    encounter.EncounterId.Value, dataset);
        // The holder switches to the upgraded dataset and is marked as not upgradable.
        EncounterHolder.DataEntryDataSet = dataset;
        EncounterHolder.CanUpgrade = false;

        var externalVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(
            encounter.EncounterId
            , encounter.IntervalId.Value
            , encounter.ProjectId.Value
            , encounter.SubjectId.Value);

        var itemProvider =
            new DataEntryDataSetAdapter(UserId,
                encounter.ProjectId.Value,
                encounter.SubjectId.Value,
                encounter.EncounterId.IsNull ? null : (int?)(encounter.EncounterId.Value),
                dataset,
                externalVariableValues);

        itemProvider.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
        itemProvider.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);

        // A new adapter over the upgraded dataset replaces both cache entries. The table of
        // contents paging cache is cleared so that it rebuilds from the new adapter.
        DataCache.ReplaceCachedObject("DataEntryDataSetAdapter", itemProvider);
        DataCache.ReplaceCachedObject("VariablePanelPreviewAdapter", itemProvider);
        TableOfContents.ClearPagingVariableGroupCache();

        ReDataBind();
        // The rebound page is forced dirty, so the upgrade counts as an unsaved change until it is
        // saved.
        ForceDirty();
    }

    #endregion

    #region Private/protected methods

    private void Page_Load(object sender, EventArgs e)
    {
        // Both page numbers are reset to 1 only on the first request.
        if (!IsPostBack)
        {
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }
        // The date picker is added to the panel's variable controls on every request.
        DataEntryPanel.VariableControls.Add(EncounterDateText);
    }

    private void EncounterDateText_DataBinding(object sender, EventArgs e)
    {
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
