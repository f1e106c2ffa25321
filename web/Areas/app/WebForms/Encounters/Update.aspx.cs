/*
 * Edits one encounter: its variable values, its encounter date and an optional override for the
 * last time the subject may edit it. It handles a new encounter (no EntityId) and an existing one.
 * GetEntity builds or loads the Encounter and its EncounterHolder into DataCache, and ItemProvider
 * builds one shared DataEntryDataSetAdapter over the holder's data set. OnValidate works out the
 * enrollment status and checks the override date; OnSave copies the form onto the entity and then
 * either asks for change reasons or calls Persist, which saves the status that OnValidate stored.
 * The DataBinding handlers keep typed values across a rebind on postback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Business.Encounters;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;

public class Encounters_Update : DataEntryUpdateBasePage<Encounter>
{
    /// <summary>
    /// Set by OnValidate and read by Persist, so validation must run before Persist for the right
    /// status to be saved.
    /// </summary>
    private EnrollmentStatus _calculatedEnrollmentStatus;
    /// <summary>
    /// This field and the two below hold the form values captured in Encounters_Update_DataBinding,
    /// so the control DataBinding handlers can put them back.
    /// </summary>
    private string _encounterDate;

    private string _lastSubjectEditOverrideDate;
    private DateTime? _lastSubjectEditOverrideTime;

    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndReturnButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SaveAndContinueButton;
    protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton MyRefreshButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton RecalculateVariableGroupStatusesButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton UpgradeButton;
    protected System.Web.UI.WebControls.LinkButton PersistButton;
    protected System.Web.UI.HtmlControls.HtmlTable EncounterLastEditTime;
    protected System.Web.UI.WebControls.TextBox LastSubjectEditOverrideDateText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TimePicker LastSubjectEditOverrideTimeText;
    protected CymeVik.Web.UI.Controls.Buttons.IconButton PdfExportButton;
    protected System.Web.UI.WebControls.RequiredFieldValidator EncounterDateTextRequiredFieldValidator;
    protected System.Web.UI.WebControls.TextBox EncounterDateText;
    protected VariableGroups_Controls_TableOfContents TableOfContents;
    protected CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;

    public Encounters_Update()
    {
        // OnSave clears the dirty state itself only when it persists; when change reasons are
        // missing it forces the page dirty instead.
        ResetDirtyStateOnSave = false;
    }

    protected override CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanelControl
    {
        get { return DataEntryPanel; }
    }

    protected override CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton
    {
        get { return MyRefreshButton; }
    }

    protected override Encounter Encounter
    {
        get { return Entity; }
    }

    /// <summary>
    /// Shows "Forever" for DateTime.MaxValue, "Never" for DateTime.MinValue and otherwise the short
    /// date. Returns empty text when the holder has no encounter.
    /// </summary>
    protected string EncounterLastEditDateText
    {
        get
        {
            EncounterHolder holder = EncounterHolder;
            if (!holder.HasEncounter)
                return "";

            return holder.LastSubjectEditDate == DateTime.MaxValue
                       ? "Forever"
                       : holder.LastSubjectEditDate == DateTime.MinValue
                             ? "Never"
                             : holder.LastSubjectEditDate.Value.ToShortDateString();
        }
    }

    /// <summary>
    /// Returns blank for the same two sentinel dates as EncounterLastEditDateText, and otherwise
    /// the short time followed by the time zone name.
    /// </summary>
    protected string EncounterLastEditTimeText
    {
        get
        {
            EncounterHolder holder = EncounterHolder;
            if (!holder.HasEncounter)
                return "";

            return holder.LastSubjectEditDate == DateTime.MaxValue || holder.LastSubjectEditDate == DateTime.MinValue
                       ? ""
                       : holder.LastSubjectEditDate.Value.ToShortTimeString() + " " +
                         holder.LastSubjectEditDate.TimeZoneName();
        }
    }

    /// <summary>
    /// Builds the adapter only once per DataCache. External values depend on the encounter,
    /// interval, project and subject, and the screening and interval expressions are attached under
    /// fixed names.
    /// </summary>
    protected override IVariablePanelItemProvider ItemProvider
    {
        get
        {
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                Encounter encounter = Entity;
                int projectId = encounter.ProjectId;
                int subjectId = encounter.SubjectId;

                IDictionary<int, string> externalValues =
                    VariableManager.SelectIntervalExternalDependentVariableValues(encounter.EncounterId,
                                                                                  encounter.IntervalId, projectId,
                                                                                  subjectId);

                DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(projectId, subjectId,
                                                                              encounter.EncounterId,
                                                                              EncounterHolder.DataEntryDataSet,
                                                                              externalValues);
                adapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
                adapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);

                // The same instance is stored under both keys, so the data entry panel and the
                // preview read one adapter. UpgradeButton_Click replaces both entries together.
                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
                DataCache.AddCachedObject("VariablePanelPreviewAdapter", adapter);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    /// <summary>
    /// Adds the subjectId parameter only if it is missing, so a value already set is kept. The
    /// loader then reads it.
    /// </summary>
    protected override Subject Subject
    {
        get
        {
            if (!DataCache.Parameters.Contains("subjectId"))
                DataCache.Parameters.Add("subjectId", Entity.SubjectId);

            return DataCache.GetCachedObject(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected override int SubjectId
    {
        get { return Subject.SubjectId; }
    }

    protected override CymeVik.Web.UI.Core.UserControls.BaseUserControl TableOfContentsControl
    {
        get { return TableOfContents; }
    }

    protected EncounterHolder EncounterHolder
    {
        get { return DataCache.GetCachedObject(EncounterDataLoaders.EncounterHolder); }
    }

    /// <summary>
    /// A primary encounter needs SubjectManagement and a double-entry encounter needs
    /// SubjectManagementSecondary. Both are checked at the project and the site of the subject's
    /// enrollment.
    /// </summary>
    protected bool IsUpdateable
    {
        get
        {
            int projectId = ProjectId.Value;
            int siteId = Subject.Enrollment.ProjectSubject.SiteId;
            bool forDouleDataEntry = EncounterHolder.IsForDoubleEntry;

            if (!forDouleDataEntry && AuthorizationUtils.HasAnyRole(projectId, siteId, UserRole.SubjectManagement))
                return true;

            if (forDouleDataEntry && AuthorizationUtils.HasAnyRole(projectId, siteId, UserRole.SubjectManagementSecondary))
                return true;

            return false;

        }
    }

    /// <summary>
    /// Persist reports a conflict by adding a failed validator, so success is judged by
    /// Page.IsValid and not by Persist's return value. When change reasons are missing it returns
    /// true without saving, keeps the page dirty and opens the change reason dialog.
    /// </summary>
    public override bool OnSave()
    {
        Entity.EncounterDate = DateTime.Parse(EncounterDateText.Text);

        DateTime? date = TypeConvert.ChangeType<DateTime?>(LastSubjectEditOverrideDateText.Text);
        DateTime? time = LastSubjectEditOverrideTimeText.SelectedDate;
        // SetTime joins the override date with the picked time; the result becomes the encounter's
        // last allowable subject edit time.
        Entity.LastAllowableSubjectEditTime = date.SetTime(time);

        ChangedValueCollection.Update();
        if (!ChangedValueCollection.HasAllChangeReasons)
        {
            ForceDirty();
            ShowDialog("ready", "_changeReasonDialog", null, false);
        }
        else
        {
            ResetDirtyState();
            Persist();
            if (!Page.IsValid)
                return false;
        }
        return true;
    }

    public override bool OnValidate()
    {
        // Enrollment status is recalculated only for a fixed screening interval that
        // determines screening status. Every other encounter gets NotSet, which is then passed to
        // PersistEncounter.
        bool result = base.OnValidate();

        EncounterHolder holder = EncounterHolder;

        if (holder.IntervalUsageType == IntervalUsageType.Screening && holder.IntervalType == IntervalType.Fixed && holder.DeterminesScreeningStatus)
        {
            // The calculator reads the current, unsaved values from the shared adapter, so the
            // status reflects what the user entered.
            DataEntryDataSetAdapter dataEntryDataSetAdapter = (DataEntryDataSetAdapter) ItemProvider;
            VariableDataEntryDataSet dataSet = dataEntryDataSetAdapter.DataSet;
            EnrollmentStatusCalculator calculator = new EnrollmentStatusCalculator(holder.ScreeningExpression, dataEntryDataSetAdapter.GetVariableValues(), dataSet.Variable);
            EnrollmentStatus calculatedEnrollmentStatus = calculator.CalculateEnrollmentStatus();

            Enrollment enrollment = Subject.Enrollment;
            // If there is no enrollment, HasFollowUpEncounter counts as false.
            EncounterDetails encounterDetails = holder.GetEncounterDetails(enrollment?.HasFollowUpEncounter == true);
            _calculatedEnrollmentStatus = ScreeningEncounterUtils.AdjustEnrollmentStatus(holder.ProjectId, encounterDetails, calculatedEnrollmentStatus);

            List<CymeVikError> errors = new List<CymeVikError>();
            // The calculated status is checked against the enrollment's current status and the
            // holder's original status. Errors are collected in the list rather than thrown.
            ScreeningEncounterUtils.ValidateNewStatus(holder.ProjectId, enrollment.ProjectSubject.SiteId, enrollment.EnrollmentStatus, holder.GetOriginalEnrollmentStatus(), encounterDetails, _calculatedEnrollmentStatus, holder.IsForDoubleEntry, errors, null);
            if (errors.Any())
            {
                // Only the first error is shown.
                CymeVikError error = errors[0];
                ValidationMessage message;
                if (error.ErrorDefinition == ErrorDefinition.Legacy.EnrollmentFull)
                {
                    object type = error.Parameters.ContainsKey(ErrorParameterKey.LimitingEntity) ? error.Parameters[ErrorParameterKey.LimitingEntity] : "Unknown";
                    object count = error.Parameters.ContainsKey(ErrorParameterKey.Allowed) ? error.Parameters[ErrorParameterKey.Allowed] : 0;
                    // The message key ends with the LimitingEntity parameter, or "Unknown" when it
                    // is absent. The count comes from the Allowed parameter and defaults to 0.
                    message = new ValidationMessage("CannotEnrollMoreSubjects." + type, count);
                }
                else
                {
                    message = EncounterHolder.CreateInvalidStatusMessage(_calculatedEnrollmentStatus);
                }

                Page.Validators.Add(new FailedValidation(message));
                return false;
            }
        }
        else
            _calculatedEnrollmentStatus = EnrollmentStatus.NotSet;

        // The check applies only when the override changes and the new value is in the past. An
        // unchanged past value passes. Clearing a stored value also passes, because comparing a
        // null newDate with DateTime.Now gives false.
        DateTime? date = TypeConvert.ChangeType<DateTime?>(LastSubjectEditOverrideDateText.Text);
        DateTime? time = LastSubjectEditOverrideTimeText.SelectedDate;
        DateTime? newDate = date.SetTime(time);
        DateTime? currentDate = Encounter.LastAllowableSubjectEditTime;

        if ((currentDate != newDate) && (newDate < DateTime.Now))
        {
            Validators.Add(new FailedValidation(new ValidationMessage(ErrorCode.MustBeFutureDate, "Override Last Edit Date")));
            return false;
        }

        return result;
    }

    /// <summary>
    /// Adds encounterId, which is null for a new encounter. It also adds isForDoubleDataEntry,
    /// which is true only when the IsSecondaryEncounter page parameter is true. GetEntity casts
    /// isForDoubleDataEntry back to bool, so it must be set here.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary data = ContextManager.Current.GetGlobalParameters();

        data.Add("encounterId", EntityId);

        bool forDoubleDataEntry = PageParameters.Get<bool?>("IsSecondaryEncounter") == true;

        data.Add("isForDoubleDataEntry", forDoubleDataEntry);
        data.Add("includeUserInfo", false);

        return data;
    }

    /// <summary>
    /// Builds the encounter once per DataCache. A new encounter gets its interval and subject from
    /// page parameters and its holder from SelectDataForAdd. The encounter's data set is attached
    /// to that holder, and the holder is cached by hand. An existing encounter loads its holder
    /// through the loader.
    /// </summary>
    protected override Encounter GetEntity()
    {
        if (!DataCache.Contains(EncounterDataLoaders.Encounter))
        {
            bool forDoubleDataEntry = (bool)DataCache.Parameters["isForDoubleDataEntry"];

            EncounterHolder holder;
            Encounter encounter;
            if (EntityId == null)
            {
                int intervalId = PageParameters.Get<int>("IntervalId");
                int subjectId = PageParameters.Get<int>("SubjectId");

                holder = EncounterDataEntryManager.SelectDataForAdd(CustomerId, ProjectId.Value, subjectId, intervalId, forDoubleDataEntry);
                encounter = new Encounter(intervalId, ProjectId.Value, subjectId, forDoubleDataEntry) { IntervalName = holder.IntervalName };
                holder.EncounterDataSet = encounter.DataSet;

                DataCache.AddCachedObject(EncounterDataLoaders.EncounterHolder, holder);
            }
            else
            {
                // These parameters are set before the holder is loaded, so the loader can read
                // them.
                DataCache.Parameters["userId"] = UserId;
                DataCache.Parameters["populateBaselineDate"] = true;

                holder = DataCache.GetCachedObject(EncounterDataLoaders.EncounterHolder);

                encounter = new Encounter(holder.EncounterDataSet, forDoubleDataEntry);
            }

            // The project id and the user's role assignments are stored for loaders that run
            // later.
            DataCache.Parameters["projectId"] = encounter.ProjectId;

            IList<UserRoleAssignment> usersProjectRoles = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, encounter.ProjectId, null).ToList();
            DataCache.Parameters["usersProjectRoles"] = usersProjectRoles;

            DataCache.AddCachedObject(EncounterDataLoaders.Encounter, encounter);
        }

        return DataCache.GetCachedObject(EncounterDataLoaders.Encounter);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The page handler is attached here so it runs on page data binding; the control handlers
        // then restore the captured values.
        DataBinding += Encounters_Update_DataBinding;
        EncounterDateText.DataBinding += EncounterDateText_DataBinding;
        LastSubjectEditOverrideDateText.DataBinding += LastSubjectEditOverrideDateText_DataBinding;
        LastSubjectEditOverrideTimeText.DataBinding += LastSubjectEditOverrideTimeText_DataBinding;
    }

    protected override bool Persist()
    {
        Enrollment subject = Subject.Enrollment;

        // The ids of variable groups the panel marks invalid are passed along with the save.
        IList<int> invalidVariableGroupIds = DataEntryPanel.InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

        IVariablePanelItemProvider itemProvider = ItemProvider;

        try
        {
            EncounterManager.PersistEncounter(UserId, EncounterHolder, subject, itemProvider.GetDocumentInfoList(), _calculatedEnrollmentStatus,
                            invalidVariableGroupIds);
        }
        catch (CymeVikException err)
        {
            // A Conflict or Validation failure is reported as Concurrency.EncounterDoesNotExist and
            // returns false. Every other failure is rethrown.
            if (err.Error.ErrorDefinition.Type == ErrorType.Conflict || err.Error.ErrorDefinition.Type == ErrorType.Validation)
            {
                Validators.Add(new FailedValidation(new ValidationMessage("Concurrency.EncounterDoesNotExist")));
                return false;
            }
            throw;
        }

        // Documents are flushed and changed values refreshed only after a save succeeds. The
        // last-edit time table is rebound to show the new values.
        itemProvider.FlushDocuments();
        ChangedValueCollection.Update();

        EncounterLastEditTime.DataBind();

        return true;
    }

    protected void PDF_Click(object sender, EventArgs e)
    {
    }

    protected IVariablePanelItemProvider TableOfContents_GetData()
    {
        return ItemProvider;
    }

    /// <summary>
    /// Loads a fresh data set for the same interval through SelectDataForAdd and upgrades the
    /// holder with it.
    /// </summary>
    protected void UpgradeButton_Click(object sender, EventArgs e)
    {
        Encounter encounter = Entity;
        int userId = CustomerId;
        VariableDataEntryDataSet dataSet = EncounterDataEntryManager.SelectDataForAdd(userId, ProjectId.Value,
                                                                                      encounter.SubjectId,
                                                                                      encounter.IntervalId,
                                                                                      false).DataEntryDataSet;
        EncounterHolder.Upgrade(Subject.SubjectId, ProjectId.Value, encounter.EncounterId, dataSet);
        EncounterHolder.CanUpgrade = false;

        // External values are fetched with a null encounter id for the upgraded data set.
        IDictionary<int, string> externalValues =
            VariableManager.SelectIntervalExternalDependentVariableValues(null, encounter.IntervalId, encounter.ProjectId,
                                                                    encounter.SubjectId);

        DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(encounter.ProjectId, encounter.SubjectId,
                                                                      encounter.EncounterId, dataSet, externalValues);
        adapter.Expressions.Add("ScreeningExpression", EncounterHolder.ScreeningExpression);
        adapter.Expressions.Add("IntervalExpression", EncounterHolder.VariableGroupSetExpression);
        // Both cache keys are replaced so every consumer sees the new adapter.
        DataCache.ReplaceCachedObject("DataEntryDataSetAdapter", adapter);
        DataCache.ReplaceCachedObject("VariablePanelPreviewAdapter", adapter);

        // Clears the table of contents paging cache and rebinds. ForceDirty then marks the page
        // dirty, so the upgrade still has to be saved.
        TableOfContents.ClearPagingVariableGroupCache();
        ReDataBind();
        ForceDirty();
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // On first load only, the subject goes into the recent list and both pagers start at page
        // 1.
        if (!IsPostBack)
        {
            SessionManager.UserPreference.AddReferenceIdToSubjectMru(Subject.ReferenceId);
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }
        // The date box is registered with the panel on every request, postbacks included.
        DataEntryPanel.VariableControls.Add(EncounterDateText);
    }

    private void LastSubjectEditOverrideDateText_DataBinding(object sender, EventArgs e)
    {
        // Only on postback: restores the value captured before binding, so a rebind keeps what the
        // user typed.
        if (IsPostBack)
            LastSubjectEditOverrideDateText.Text = _lastSubjectEditOverrideDate;
    }

    private void LastSubjectEditOverrideTimeText_DataBinding(object sender, EventArgs e)
    {
        if (IsPostBack)
            LastSubjectEditOverrideTimeText.SelectedDate = _lastSubjectEditOverrideTime;
    }

    private void EncounterDateText_DataBinding(object sender, EventArgs e)
    {
        if (IsPostBack)
            EncounterDateText.Text = _encounterDate;
    }

    /// <summary>
    /// Runs on page data binding and captures the current input from the three date and time
    /// controls.
    /// </summary>
    private void Encounters_Update_DataBinding(object sender, EventArgs e)
    {
        _encounterDate = EncounterDateText.Text;
        _lastSubjectEditOverrideDate = LastSubjectEditOverrideDateText.Text;
        _lastSubjectEditOverrideTime = LastSubjectEditOverrideTimeText.SelectedDate;
    }
}
