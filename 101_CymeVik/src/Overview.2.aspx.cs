/*
 * Drives the overview page for a single subject. It loads the subject and its project data through
 * the page's data cache, feeds each child list and panel through a `_GetData` callback backed by
 * that cache, and handles deletions and every enrollment action. `GetDataCacheParameters` fills
 * the parameter table first; `Entity` and each cached list are then read under those parameters.
 * Screen, enroll, randomize, unenroll and unscreen requests pass through
 * `SubjectSummary_EnrollmentStatusChange`. That handler either opens a dialog, whose `Perform…`
 * button finishes the action on a later postback, or saves the project-subject row and redirects.
 * A limit check in `CheckForEnrollmentOk` guards screening, enrolling and randomizing by
 * registering an alert-and-reload script when no more subjects are allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Business;
using CymeVik.Business.Converters;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Queries;
using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectAttributes;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Tasks;
using CymeVik.Business.UserNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using EnrollmentState=CymeVik.Common.Core.Enums.EnrollmentStatus;


public partial class Subjects_Overview : EntityBasePage<Subject>, IProjectSelector
{
    #region Properties

    /// <summary>
    /// Empty for an enrolled subject; otherwise built from the death-date and discontinuation-date
    /// variables in the attributes dataset. The enrolled check runs before the cached field is
    /// consulted, so it is re-evaluated on every read.
    /// </summary>
    public string DiscontinuedDescription
    {
        get
        {
            if (Entity.Enrollment.EnrollmentStatus == EnrollmentStatus.Enrolled)
            {
                return "";
            }

            // Computed at most once per page instance; an empty string is a valid computed result,
            // so null alone marks "not yet built".
            if (_discontinuedDescription == null)
            {
                string deathDate = string.Empty;
                string discontinuedDateString = string.Empty;

                DataEntryDataSetAdapter adapter = (DataEntryDataSetAdapter)AttributesAdapter;
                VariableDataEntryDataSet.VariableRow row;
                VariableDataEntryDataSet.VariableValueRow valueRow;

                // Takes the first variable flagged as the death date, then the first value row
                // with the same VariableId. The stored value is in a neutral date format and is
                // converted to the current culture for display.
                row = adapter.DataSet.Variable.Where(v => v.IsDeathDate).FirstOrDefault();
                if (row != null)
                {
                    int id = row.VariableId;
                    valueRow = adapter.DataSet.VariableValue.Where(vv => vv.VariableId == id).FirstOrDefault();
                    if (valueRow != null)
                    {
                        deathDate = DateUtils.ConvertNeutralDateToCurrentCulture(valueRow.VariableValue);
                    }
                }

                row = adapter.DataSet.Variable.Where(v => v.IsDiscontinuationDate).FirstOrDefault();
                if (row != null)
                {
                    int id = row.VariableId;
                    valueRow = adapter.DataSet.VariableValue.Where(vv => vv.VariableId == id).FirstOrDefault();
                    if (valueRow != null)
                    {
                        discontinuedDateString = DateUtils.ConvertNeutralDateToCurrentCulture(valueRow.VariableValue);
                    }
                }

                // Each part is a resource label, " - " and the date, and stays empty when its date
                // is missing.
                string deadString = string.IsNullOrEmpty(deathDate) ? "" : string.Format("{0} - {1}", ApplicationContext.ResourceProvider.GetText(ResourceType.Name, "Deceased"), deathDate);
                string discontinuedString = string.IsNullOrEmpty(discontinuedDateString) ? "" : string.Format("{0} - {1}", ApplicationContext.ResourceProvider.GetText(ResourceType.Name, "Discontinued"), discontinuedDateString);

                // With both dates the result is "<Deceased label> - d1, <Discontinued label> -
                // d2". With one date it is that part alone, since the other is empty. With neither
                // it is "".
                if (!string.IsNullOrEmpty(deadString) && !string.IsNullOrEmpty(discontinuedString))
                {
                    _discontinuedDescription =  deadString + ", " + discontinuedString;
                }
                else if (!string.IsNullOrEmpty(deadString) || !string.IsNullOrEmpty(discontinuedString))
                {
                    _discontinuedDescription = deadString + discontinuedString;
                }
                else
                {
                    _discontinuedDescription = "";
                }
            
            }
            return _discontinuedDescription;
            
           
        }

    }
    /// <summary>
    /// Backing field for `DiscontinuedDescription`; null until first computed.
    /// </summary>
    private string _discontinuedDescription;

    public const string EncounterListCache = "EncounterListCache";
    /// <summary>
    /// Holds the SearchType selection from the toolbar's DataBinding until SearchType's DataBound
    /// restores it on postbacks.
    /// </summary>
    private string _searchTypeSelectedValue;

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ToolbarProjectDrop; }
    }

    #endregion

    /// <summary>
    /// Builds the data-entry adapter once per data cache under the key "DataEntryDataSetAdapter";
    /// later reads return the cached instance. It loads the subject's variable dataset for the
    /// current project, attaches the subject's open project queries and registers the
    /// variable-group expression under "ProjectExpression". `ProjectId` must have a value here.
    /// </summary>
    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                Subject subject = Entity;
                bool isInProject = subject.Enrollment.IsInProject;

                int entityId = subject.SubjectId;
                int projectId = ProjectId.Value;

                VariableDataEntryDataSet dataSet = SubjectDataEntryManager.GetData(CustomerId, projectId, entityId, isInProject);
                DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(UserId, projectId, entityId, dataSet);

                adapter.Queries = QueryManager.GetOpenProjectSubjectQueries(projectId, entityId);
                adapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(dataSet));

                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
            }

            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    protected bool IsInProject
    {
        get { return Entity.Enrollment.IsInProject; }
    }

    /// <summary>
    /// True only when the enrollment allows enrolling and the user has the SubjectManagement role
    /// at the subject's site in this project; the role lookup is skipped when enrolling isn't
    /// allowed.
    /// </summary>
    protected bool ShowEnrollButton
    {
        get
        {
            Enrollment enrollment = Entity.Enrollment;
            bool show = enrollment.CanEnrollSubject;
            return show
                       ? AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement)
                       : false;
        }
    }

    /// <summary>
    /// Same pattern as `ShowEnrollButton`, but it requires the Randomize role and
    /// `CanRandomizeSubject`.
    /// </summary>
    protected bool ShowRandomizeButton
    {
        get
        {
            Enrollment enrollment = Entity.Enrollment;
            bool show = enrollment.CanRandomizeSubject;
            return show
                       ? AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.Randomize)
                       : false;
        }
    }

    /// <summary>
    /// Same pattern as `ShowEnrollButton`, gated on `CanScreenSubject` with the SubjectManagement
    /// role.
    /// </summary>
    protected bool ShowScreenButton
    {
        get
        {
            Enrollment enrollment = Entity.Enrollment;
            bool show = enrollment.CanScreenSubject;
            return show
                       ? AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, SystemRole.SubjectManagement)
                       : false;
        }
    }

    /// <summary>
    /// Kept in ViewState so the pending medication id survives the postback between opening the
    /// change-reason dialog and the confirm or cancel click; null means no deletion is pending.
    /// </summary>
    private int? MedicationIdToDelete
    {
        get { return (int?)ViewState["MedicationIdToDelete"]; }
        set { ViewState["MedicationIdToDelete"] = value; }
    }

    /// <summary>
    /// Reloads the overview for the same subject with the newly selected project id in the URL.
    /// </summary>
    public void OnProjectChanged()
    {
        PageLinks.Subjects.OverviewWithProject.UrlCreator(ProjectId.Value, Entity.SubjectId).Redirect();
    }

    #region PageBase Method Overrides

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary ht = ContextManager.Current.GetGlobalParameters();

        SessionManager.DataCache.Parameters = ht;

        if (!EntityId.HasValue)
        {
            string referenceId = PageParameters.Get("ReferenceId");
            int? subjectId = SubjectManager.GetSubjectIdFromReferenceId(CustomerId, referenceId);
            if (!subjectId.HasValue)
            {
                SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(referenceId);

                ValidationMessage message = new ValidationMessage("SubjectNotFound", referenceId);
                throw new CymeVikException("Subject " + referenceId + " was not found.", message);
            }

            // Records the resolved id as EntityId, so the page parameters hold the id from now on.
            PageParameters.Add("EntityId", subjectId);

            ht.Add("subjectId", subjectId);
        }
        else
        {
            ht.Add("subjectId", EntityId);
        }

        ht.Add("includeUserInfo", true);
        ht.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);

        Subject subject = DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);

        // enrollmentStatus is only added when the subject has an enrollment.
        if (subject.Enrollment != null)
        {
            ht.Add("enrollmentStatus", subject.Enrollment.EnrollmentStatus);
        }
        ht.Add("taskFilter", new TaskFilter());
        ht.Add("taskType", TaskType.Subject);
        ht.Add("workspaceId", null);

        return ht;
    }

    /// <summary>
    /// Returns the same cached subject that `GetDataCacheParameters` loads.
    /// </summary>
    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }
    #endregion

    #region Event Methods

    /// <summary>
    /// Wires the pair of handlers that preserve the quick-search type across postback rebinding.
    /// The page must contain a control with the ID "Toolbar", because the lookup result is used
    /// without a null check.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        Control toolbar = ControlUtils.FindControlRecursive<Control>(Page, "Toolbar");
        toolbar.DataBinding += new EventHandler(Subjects_Overview_DataBinding);
        SearchType.DataBound += new EventHandler(SearchType_DataBound);
    }

    /// <summary>
    /// Rebinds a visible dashboard late on postbacks, so it reflects changes made by event handlers
    /// earlier in the same request.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (IsPostBack && Dashboard.Visible)
        {
            Dashboard.ReDataBind();
        }
    }

    #endregion

    #region Sub-control Event Methods

    #region ControlActive Event Handlers

    /// <summary>
    /// A subject outside the project can only open the Attributes and MedicationList panels; every
    /// panel is allowed once the subject is in the project.
    /// </summary>
    protected bool ActivatableControlPanel_CanActivate(ActivatableControl control)
    {
        return Entity.Enrollment.IsInProject || control == Attributes || control == MedicationList;
    }

    #endregion

    #region AccountSettings

    /// <summary>
    /// Creates a subject-type `User` linked to the subject when none exists. Because the user is
    /// attached to the cached `Subject`, later calls in the request get the same instance.
    /// </summary>
    protected User AccountSettings_GetData()
    {
        Subject subject = Entity;
        if (subject.User == null)
        {
            subject.User = new User(UserId, CustomerId, UserType.Subject);
            subject.User.SubjectId = subject.SubjectId;
        }

        return subject.User;
    }

    protected void AccountSettings_SendWelcomeMessageProcessed()
    {
        SubjectSummary.ReDataBind();
    }

    #endregion

    #region AdverseEventList

    /// <summary>
    /// Deletes the event, then removes it from the cached list, so the rebind shows the change
    /// without reloading the list.
    /// </summary>
    protected void AdverseEventList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        AdverseEventManager.Delete(entityId);

        DataCache.GetCachedObject<int, int, List<AdverseEventDataSet.AdverseEventRow>>(AdverseEventDataLoaders.AdverseEventList)
            .RemoveAll(ae => ae.AdverseEventId == entityId);

        AdverseEventList.ReDataBind();
    }

    protected List<AdverseEventDataSet.AdverseEventRow> AdverseEventList_GetData()
    {
        return DataCache.GetCachedObject<int, int, List<AdverseEventDataSet.AdverseEventRow>>(AdverseEventDataLoaders.AdverseEventList);
    }

    #endregion

    #region Attributes

    protected IVariablePanelItemProvider Attributes_GetData()
    {
        return AttributesAdapter;
    }

    #endregion

    #region DeleteButton

    /// <summary>
    /// Once the subject is deleted, its reference id is dropped from the MRU and the user is sent
    /// home, since this page's subject no longer exists.
    /// </summary>
    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        SubjectManager.Delete(UserId, Entity.SubjectId);

        SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(Entity.ReferenceId);
        PageLinks.Home.Index.UrlCreator().Redirect();
    }


    /// <summary>
    /// Confirms a deletion deferred by `MedicationList_DeleteItem`. `.Value` throws if no deletion
    /// is pending. The typed change reason is passed to the delete.
    /// </summary>
    protected void DeleteMedicationButton_Click(object sender, EventArgs e)
    {
        int medicationId = MedicationIdToDelete.Value;

        SubjectMedicationManager.Delete(medicationId, UserId, ChangeReason.Text);

        // This reads `MedicationIdToDelete` before it is cleared below; moving the reset above
        // this line would make `.Value` throw.
        MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == MedicationIdToDelete.Value);
        ReDataBind();
        SubjectSummary.ReDataBind();
     
        // Resets the pending id, the reason text and the dialog panel, then refreshes the update
        // panel so the hidden state reaches the browser.
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }

    /// <summary>
    /// Cancel performs the same reset without deleting anything.
    /// </summary>
    protected void DeleteMedicationCancelButton_Click(object sender, EventArgs e)
    {
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }


    #endregion

    #region EncounterList

    /// <summary>
    /// Encounters are loaded once and cached under `EncounterListCache`; later calls reuse the
    /// cached list.
    /// </summary>
    protected List<EncounterDataSet.EncounterRow> EncounterList_GetData()
    {
        if (!DataCache.Contains(EncounterListCache))
        {
            int subjectId = Entity.SubjectId;
            List<EncounterDataSet.EncounterRow> encounters = EncounterManager.SelectListData(ProjectId.Value, subjectId, false);
            DataCache.AddCachedObject(EncounterListCache, encounters);
        }

        return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
    }

    #endregion

    #region EnrollSubject

    /// <summary>
    /// Routes the enroll button through the shared status-change handler, so the same limit check
    /// and site dialog apply.
    /// </summary>
    protected void EnrollSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(true, false, false, false, false));
    }

    #endregion


    #region MedicationList

    /// <summary>
    /// When the project requires change reasons, the deletion is deferred: the id is stored, the
    /// reason dialog opens, and `DeleteMedicationButton_Click` completes it. Otherwise the
    /// medication is deleted at once with an empty reason and removed from the cached list.
    /// </summary>
    protected void MedicationList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        if (ProjectValue.UseChangeReason)
        {

            MedicationIdToDelete = entityId;
            ChangeReasonPanel.Visible = true;
            ChangeReasonUpdatePanel.Update();

            ShowDialog("_medicationDeleteChangeReasonDialog");
        }
        else
        {
            SubjectMedicationManager.Delete(entityId, UserId, "");

            MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == entityId);
            ReDataBind();
        }

    }

    protected List<SubjectMedicationDataSet.SubjectMedicationRow> MedicationList_GetData()
    {
        return DataCache.GetCachedObject<int, List<SubjectMedicationDataSet.SubjectMedicationRow>>(MedicationDataLoaders.SubjectMedications);
    }

    #endregion

    #region Page

    /// <summary>
    /// On first load, a saved "SubjectOverview" preference naming the account settings panel is
    /// cleared when subjects may not log in. The subject is also added to the MRU, and the quick
    /// search is prefilled as a reference-id search for it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!ProjectValue.AllowSubjectsToLogin && AccountSettings.ID == SessionManager.UserPreference.GetValue("SubjectOverview", ""))
            {
                SessionManager.UserPreference.SetValue<string>("SubjectOverview", "");
            }

            SessionManager.UserPreference.AddReferenceIdToSubjectMru(Entity.ReferenceId);
            SearchType.SelectedValue = ((int)SubjectQuickSearchType.ReferenceId).ToString();
            SearchParameter.Text = Entity.ReferenceId;

        }
    }

    /// <summary>
    /// Randomize confirm button. `int.Parse` throws if `SiteIdString` is empty or non-numeric. The
    /// limit check runs as a non-screening action for that site, and a failure leaves the alert
    /// script to reload the page.
    /// </summary>
    protected void PerformRandomizeSubjectButton_Click(object sender, EventArgs e)
    {
        int siteId = int.Parse(RandomizeSubject.SiteIdString);
        if (!CheckForEnrollmentOk(siteId, false)) return;

        ProjectSubjectManager.RandomizeSubject(UserId, Entity, siteId, SessionManager.AuthorizationContext.GetProjectRoles(ProjectId.Value));

        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();;
    }

    #endregion

    #region RandomizeSubject

    /// <summary>
    /// Randomization settings come from the cache under parameters set in `GetDataCacheParameters`.
    /// </summary>
    protected RandomizationConfiguration RandomizeSubject_GetData()
    {
        return DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    }

    /// <summary>
    /// Routes randomization through the shared handler, which opens the randomize dialog rather
    /// than randomizing directly.
    /// </summary>
    protected void RandomizeSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, false, false, true));
    }

    #endregion

    #region ScreenSubject

    protected void ScreenSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, true, false, false));
    }

    /// <summary>
    /// Converts the selected value back to the `SubjectQuickSearchType` enum and redirects to the
    /// search page with the trimmed text.
    /// </summary>
    protected void SearchButton_Click(object sender, EventArgs e)
    {
        SubjectQuickSearchType searchType = TypeConvert.ChangeType<SubjectQuickSearchType>(SearchType.SelectedValue);
        string parameter = StringUtils.TrimUIField(SearchParameter.Text);

        PageLinks.Subjects.Search.UrlCreator(searchType, parameter).Redirect();
    }

    #endregion

    #region QueryList

    protected List<QueryForDisplay> QueryList_GetData()
    {
        return DataCache.GetCachedObject<int, List<QueryForDisplay>>(SubjectsDataLoaders.QueriesForDisplay);
    }

    #endregion

    #region SubjectReportTemplates

    protected SubjectReportTemplateDataSet SubjectReportTemplates_GetData()
    {
        return DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportListForDataEntry);
    }

    #endregion

    #region SubjectSummary

    /// <summary>
    /// Central handler for enrollment actions. The limit check runs only for a subject not yet in
    /// the project that is being screened, randomized or enrolled. Branches that open a dialog
    /// return early; the dialog's `Perform…` button finishes the work. For example, enrolling a
    /// subject outside the project when the user manages subjects at three sites opens the site
    /// picker. With one site, `ScreenOrEnrollSubject` runs directly using the subject's current
    /// site.
    /// </summary>
    protected void SubjectSummary_EnrollmentStatusChange(object sender, EnrollmentStatusChangeEventArgs e)
    {
        if (!Entity.Enrollment.IsInProject)
        {
            if (e.Screened || e.Randomized || e.Enrolled)
            {
                // When the limit is exceeded, the summary is rebound and nothing else happens; the
                // registered script alerts the user and reloads the page.
                if (!CheckForEnrollmentOk(null, e.Screened)) {
                    SubjectSummary.ReDataBind();
                    return;
                }
            }

        }

        SubjectSummary.ReDataBind();
        Attributes.ReDataBind();

        IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> sites = SessionManager.AuthorizationContext.GetProjectRoles(ProjectId.Value).GetProjectSitesForRole(SystemRole.SubjectManagement);

        if (e.Enrolled && !Entity.Enrollment.IsInProject && sites.Count > 1)
        {
            ShowDialog("_enrollSubjectDialog");
            return;
        }
        else if (e.Enrolled)
        {
            // `ScreenOrEnrollSubject` saves and redirects by itself; false means the limit check
            // failed.
            if (!ScreenOrEnrollSubject()) return;
        }
        else if (e.UnEnrolled)
        {
            // With change reasons required, unenrolling waits for the reason dialog, and
            // `PerformUnEnrollmentButton_Click` applies it; otherwise it runs with an empty
            // reason.
            if (Env.Project.UseChangeReason)
            {
                ShowDialog("_unEnrollSubjectDialog");
                return;
            }

            Entity.Enrollment.UnEnroll("");
        }
        else if (e.Screened && sites.Count > 1)
        {
            ShowDialog("_enrollSubjectDialog");
            return;
        }
        else if (e.Screened)
        {
            if (!ScreenOrEnrollSubject()) return;
        }
        else if (e.UnScreened)
        {
            if (Env.Project.UseChangeReason)
            {
                ShowDialog("_unEnrollSubjectDialog");
                return;
            }
            Entity.Enrollment.Unscreen("");

        }
        else if (e.Randomized)
        {
            
            // The randomize dialog is primed with the subject's current site;
            // `PerformRandomizeSubjectButton_Click` parses that string back.
            ShowDialog("_randomizeDialog");
            RandomizeSubject.SiteIdString = Entity.Enrollment.ProjectSubject.SiteId.ToString();
            RandomizeSubject.ReDataBind();
            SubjectSummary.ReDataBind();
            return;

        }
        else
        {
            // Reached when none of the event's flags selects a handled action.
            throw new Exception("Unhandled Enrollment Status Change");
        }

        // Saves the first ProjectSubject row, which carries the unenroll or unscreen change made
        // above, and then reloads the overview.
        ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();
    }

    /// <summary>
    /// Returns false when the customer license or project limits allow no more subjects at the
    /// given site, or across the project when `siteId` is null. A non-null `MaxEnrollment` means
    /// the limit is reached. The message resource key ends with its `LimitedBy` value, and the
    /// allowed count fills the {0} placeholder, so an allowed value of 50 puts 50 into the text.
    /// </summary>
    private bool CheckForEnrollmentOk(int? siteId, bool isScreening)
    {
        var projectValue = ProjectValueCache.GetValue(ProjectId.Value);
        var customerValue = CustomerCache.GetValue(CustomerId).CustomerLicense;
        MaxEnrollment enrollment = ProjectSubjectManager.CanIncludeMoreSubjectsInProject(customerValue, projectValue, siteId, isScreening);

        if (enrollment != null)
        {
            SubjectSummary.DataBind();

            MaxEnrollment allowed = ProjectSubjectManager.GetNumberOfSubjectsAllowed(customerValue, projectValue, siteId, isScreening);
            int numberAllowed =  allowed.Value;
            string message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Exception, "CannotEnrollMoreSubjects." + enrollment.LimitedBy);
            message = string.Format(message, numberAllowed);

            string url = PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Create();
            // The startup script shows the message, turns on the loading indicator and navigates
            // back to this subject's overview.
            string js = string.Format("alert('{0}');stx.Utils.showLoadingIndicator(true);window.location='{1}';", message, url);

            ScriptManager.RegisterStartupScript(this, GetType(), "invalidLicense", js, true);

            return false;
        }
        else
        {
            return true;
        }
    }

    #endregion
      
    /// <summary>
    /// On postbacks, puts back the selection saved before the toolbar rebound, so rebinding the
    /// drop-down doesn't reset the user's choice.
    /// </summary>
    void SearchType_DataBound(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            SearchType.SelectedValue = _searchTypeSelectedValue;
        }
    }

    /// <summary>
    /// Captures the current selection before the toolbar's data binding rebinds SearchType.
    /// </summary>
    void Subjects_Overview_DataBinding(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            _searchTypeSelectedValue = SearchType.SelectedValue;
        }
    }

    #endregion
    /// <summary>
    /// Finishes an enrollment or screening at the site chosen in the enroll dialog; the boolean
    /// result is not used.
    /// </summary>
    protected void PerformEnrollmentButton_Click(object sender, EventArgs e)
    {
        int siteId = EnrollSubject.SelectedSiteId;

        ScreenOrEnrollSubject(siteId);
    }

    /// <summary>
    /// Screens the subject when screening is possible, otherwise enrolls it. The site defaults to
    /// the subject's current site. The limit is checked for that site and action, the site is set
    /// before `Screen` or `Enroll`, and the row is then saved and the page redirected. Returns
    /// false only when the limit check fails.
    /// </summary>
    protected bool ScreenOrEnrollSubject(int? siteId =  null)
    {
        bool isScreening = Entity.Enrollment.CanScreenSubject;

        if (siteId == null) siteId = Entity.Enrollment.ProjectSubject.SiteId;
        
        if (!CheckForEnrollmentOk(siteId, isScreening)) return false;
        

        Entity.Enrollment.ProjectSubject.SetSiteId(siteId.Value, Entity.Enrollment.ProjectRoles);

        if (isScreening)
        {
            Entity.Enrollment.Screen();
        }
        else
        {
            Entity.Enrollment.Enroll();
        }

        ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();

        return true;
    }

    /// <summary>
    /// Applies the reason typed in the dialog. When the project screens subjects and this subject
    /// isn't enrolled, the action is an unscreen; otherwise it is an unenroll. Both are then saved
    /// and the page reloaded.
    /// </summary>
    protected void PerformUnEnrollmentButton_Click(object sender, EventArgs e)
    {
        string unenrolReason = ChangeReasonText.Text;
        if (ProjectValue.AreSubjectsScreened && !Entity.Enrollment.IsEnrolled)
        { 
           Entity.Enrollment.Unscreen(unenrolReason);
        }
        else
        {
            Entity.Enrollment.UnEnroll(unenrolReason);
        }


        ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId).Redirect();
    }

    /// <summary>
    /// Turns off the data-completion explanation dialog preference, then returns to the current
    /// page through the page history so it reloads without the dialog.
    /// </summary>
    protected void TurnOffDataCompletionStatusMessageButton_Click(object sender, EventArgs e)
    {
        UserPreference.ShowDataCompletionStatusMeaningDialog = false;
        SessionManager.PageHistory.ToCurrentPage();
    }


}
