/*
 * Shows one subject's overview page. The subject is resolved from an EntityId or a ReferenceId URL
 * parameter, and it and its related lists are loaded through the page's data cache. Each tab and
 * control gets its data from a matching *_GetData method. Screen, enroll, randomize, unenroll and
 * unscreen requests all pass through SubjectSummary_EnrollmentStatusChange, which checks subject
 * limits with CheckForEnrollmentOk and either opens a dialog for a site, a change reason or
 * randomization input, or saves the project-subject row and redirects back to the overview. The
 * Perform*Button_Click handlers finish the flows that opened a dialog. On postback the
 * quick-search type is captured when the toolbar data binds and restored after SearchType rebinds
 * its items.
 */
using CymeVik.Business;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Tasks;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.App.Subjects.Controls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using HomePageLinks = CymeVik.Web.UI.Navigation.Pages.PageLinks.Home;
using PageLinks = CymeVik.Web.UI.Navigation.Pages.PageLinks;
using SubjectPageLinks = CymeVik.Web.UI.Navigation.Pages.PageLinks.Subjects;
using AdverseEventManager = CymeVik.Business.Subjects.AdverseEventManager;
using SubjectManager = CymeVik.Business.SubjectsNS.SubjectManager;

public class Subjects_Overview : EntityBasePage<Subject>, IProjectSelector
{
    /// <summary>
    /// Data cache key under which EncounterList_GetData stores the encounter rows after its first
    /// load.
    /// </summary>
    public const string EncounterListCache = "EncounterListCache";
    /// <summary>
    /// Built lazily by DiscontinuedDescription. Null means not yet built; an empty string means
    /// there is nothing to show.
    /// </summary>
    private string _discontinuedDescription;
    /// <summary>
    /// SearchType selection captured in Subjects_Overview_DataBinding on postback, so that
    /// SearchType_DataBound can put it back after the list's items are rebound.
    /// </summary>
    private string _searchTypeSelectedValue;
    /// <summary>
    /// Null until ShowAccountSettings first computes it; afterwards the stored answer is returned.
    /// </summary>
    private bool? _showAccountSettings;

    protected ToolbarProjectDrop ToolbarProjectDrop;
    protected ToolbarImageButton ToolbarImageButton1;
    protected ToolbarImageButton DeleteButton;
    protected ResourceDrop SearchType;
    protected System.Web.UI.WebControls.TextBox SearchParameter;
    protected System.Web.UI.WebControls.Button GoButton;
    protected Subjects_Controls_Summary SubjectSummary;
    protected System.Web.UI.UpdatePanel EntityDetailsUpdatePanel;
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DashboardButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton QueryListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AccountSettingsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton TaskSearchButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AdverseEventListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton EncounterListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectReportTemplatesButton;
    protected CymeVik.Web.UI.Controls.Buttons.LinkButton ScreenSubjectButton;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Div1;
    protected CymeVik.Web.UI.Controls.Buttons.LinkButton RandomizeSubjectButton;
    protected CymeVik.Web.UI.Controls.Buttons.LinkButton EnrollSubjectButton;
    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    protected Subjects_Controls_Dashboard Dashboard;
    protected Subjects_Controls_AttributesView Attributes;
    protected SubjectMedications_Control_List MedicationList;
    protected Subjects_Controls_AccountSettingsView AccountSettings;
    protected Tasks_Controls_Search TaskSearch;
    protected AdverseEvents_Controls_List AdverseEventList;
    protected Encounters_Controls_List EncounterList;
    protected Reports_Controls_SubjectReports SubjectReportTemplates;
    protected System.Web.UI.UpdatePanel ChangeReasonUpdatePanel;
    protected System.Web.UI.WebControls.Panel ChangeReasonPanel;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReasonText;
    protected CymeVik.Web.App.Subjects.Controls.EnrollSubject EnrollSubject;
    protected Randomizations_Controls_RandomizeSubject RandomizeSubject;
    protected System.Web.UI.WebControls.Button DeleteMedicationButton;
    protected System.Web.UI.WebControls.Button DeleteMedicationCancelButton;
    protected System.Web.UI.WebControls.Button PerformRandomizeSubjectButton;
    protected System.Web.UI.WebControls.Button PerformEnrollmentButton;
    protected System.Web.UI.WebControls.Button PerformUnEnrollmentButton;
    protected System.Web.UI.WebControls.Button TurnOffDataCompletionStatusMessageButton;

    //-------------------------------------------------------------------------
    public string DiscontinuedDescription
    {
        get
        {
            // Subjects that failed screening always get an empty description, and the cached field
            // is left unset.
            if (Entity.Enrollment.EnrollmentStatus == EnrollmentStatus.FailedScreening)
            {
                return "";
            }

            if (_discontinuedDescription == null)
            {
                var deceasedDate = "";
                var discontinuedDate = "";
                // The cast holds because AttributesAdapter always builds and caches a
                // DataEntryDataSetAdapter.
                var dataEntryDataSetAdapter = (DataEntryDataSetAdapter) AttributesAdapter;

                // Only the first variable flagged as a death date is used. If there is no such
                // variable or it has no value, the deceased part stays empty.
                var deathVariable = dataEntryDataSetAdapter.DataSet.Variable.FirstOrDefault(v => v.IsDeathDate);
                if (deathVariable != null)
                {
                    var variableId = deathVariable.VariableId;
                    var deathVariableValue = dataEntryDataSetAdapter.DataSet.VariableValue.FindByVariableId(variableId);
                    if (deathVariableValue != null)
                    {
                        // The stored value is in a culture-neutral date form and is converted for
                        // display in the current culture.
                        deceasedDate = DateUtils.ConvertNeutralDateToCurrentCulture(deathVariableValue.VariableValue);
                    }    
                }


                var discontinuationVariable = dataEntryDataSetAdapter.DataSet.Variable.FirstOrDefault(v => v.IsDiscontinuationDate);
                if (discontinuationVariable != null)
                {
                    var variableId = discontinuationVariable.VariableId;
                    var discontinuationVariableValue = dataEntryDataSetAdapter.DataSet.VariableValue.FindByVariableId(variableId);
                    if (discontinuationVariableValue != null)
                    {
                        discontinuedDate = DateUtils.ConvertNeutralDateToCurrentCulture(discontinuationVariableValue.VariableValue);
                    }    
                }

                var deceased = string.IsNullOrEmpty(deceasedDate) ? "" : string.Format("{0} - {1}", ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Deceased"), deceasedDate);
                var discontinued = string.IsNullOrEmpty(discontinuedDate) ? "" : string.Format("{0} - {1}", ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Discontinued"), discontinuedDate);

                // Example: with both dates set, the result is "Deceased - d1, Discontinued - d2",
                // using the resource labels. With only one date set, only that part is returned,
                // with no separator. With neither, the result is empty.
                if (!string.IsNullOrEmpty(deceased) && !string.IsNullOrEmpty(discontinued))
                {
                    _discontinuedDescription = deceased + ", " + discontinued;
                }
                else if (!string.IsNullOrEmpty(deceased) || !string.IsNullOrEmpty(discontinued))
                {
                    _discontinuedDescription = deceased + discontinued;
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
    /// Exposes the toolbar's project drop-down to code that holds this page.
    /// </summary>
    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ToolbarProjectDrop; }
    }

    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {
            // The adapter is built once and stored under "DataEntryDataSetAdapter".
            // Attributes_GetData and DiscontinuedDescription then read the same cached object.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                Subject subject = Entity;
                bool isInProject = subject.Enrollment.IsInProject;
                var subjectId = subject.SubjectId;
                var projectId = ProjectId.Value;
                // SubjectViewUserId is null when the current page came from a "?p=EntityId" URL,
                // so in that case no viewing user is passed to the data load.
                var dataSet = SubjectDataEntryManager.GetData(SubjectViewUserId, CustomerId, projectId, subjectId, isInProject, false);
                DataEntryDataSetAdapter dataEntryDataSetAdapter = new DataEntryDataSetAdapter(projectId, subjectId, dataSet);

                // The project's variable-group-set expression is registered under the name
                // "ProjectExpression" on the adapter.
                dataEntryDataSetAdapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(dataSet));

                DataCache.AddCachedObject("DataEntryDataSetAdapter", dataEntryDataSetAdapter);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }


    protected bool IsInProject
    {
        get { return Entity.Enrollment.IsInProject; }
    }

    protected bool ShowAccountSettings
    {
        get
        {
            if (!_showAccountSettings.HasValue)
            {
                Enrollment enrollment = Entity.Enrollment;
                // Account settings are shown only for subjects in the project, and only when the
                // current project lets subjects log in or a portal id is found for the subject's
                // project and site.
                bool showSettings = enrollment.IsInProject && 
                                    (ContextManager.Current.CurrentProject.AllowSubjectsToLogin ||
                                    ServiceLocator<IPortalServices>.Instance.GetPortalIdForSiteOrDefault(enrollment.ProjectSubject.ProjectId, enrollment.ProjectSubject.SiteId).HasValue);

                _showAccountSettings = showSettings; 
            }

            return _showAccountSettings.Value;
        }
    }

    protected bool ShowEnrollButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            // This button and the screen and randomize buttons below each need two things: the
            // enrollment must allow the action, and the user must hold the matching role at the
            // subject's site in the current project.
            return enrollment.CanEnrollSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, UserRole.SubjectManagement);
        }
    }

    protected bool ShowRandomizeButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            return enrollment.CanRandomizeSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, UserRole.Randomize);
        }
    }

    protected bool ShowScreenButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            return enrollment.CanScreenSubject && AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId, UserRole.SubjectManagement);
        }
    }

    private int? MedicationIdToDelete
    {
        // Kept in ViewState so that the id chosen in MedicationList_DeleteItem is still there when
        // the change-reason dialog posts back. Null means no deletion is pending.
        get { return (int?)ViewState["MedicationIdToDelete"]; }
        set { ViewState["MedicationIdToDelete"] = value; }
    }
    //-------------------------------------------------------------------------
    public void OnProjectChanged()
    {
        // Reloads the overview for the same subject under the newly selected project.
        SubjectPageLinks.OverviewWithProject.UrlCreator(ProjectId.Value, Entity.SubjectId).Redirect();
    }

    //-------------------------------------------------------------------------

    protected override IDictionary GetDataCacheParameters()
    {
        // The global parameters are assigned to the session data cache before the subject-specific
        // entries are added to the same dictionary.
        IDictionary parms = ContextManager.Current.GetGlobalParameters();
        SessionManager.DataCache.Parameters = parms;

        // derived info
        if (!EntityId.HasValue)
        {
            // With no EntityId, the subject is found by its URL-decoded ReferenceId. An unknown
            // reference is removed from the recent-subjects list, and the page then fails with a
            // SubjectNotFound validation message.
            string referenceId = Server.UrlDecode(PageParameters.Get("ReferenceId"));
            int? subjectId = SubjectManager.GetSubjectIdFromReferenceId(CustomerId, referenceId);

            if (!subjectId.HasValue)
            {
                SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(referenceId);
                var validationMessage = new ValidationMessage("SubjectNotFound", referenceId);
                throw new CymeVikException("Subject " + referenceId + " was not found.", validationMessage);
            }

            // The resolved id is recorded as the page's EntityId and passed to the loaders as
            // "subjectId".
            PageParameters.Add("EntityId", subjectId);
            parms.Add("subjectId", subjectId);
        }
        else
        {
            parms.Add("subjectId", EntityId);
        }

        parms.Add("includeUserInfo", true);
        parms.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);

        // The subject is loaded only after subjectId, includeUserInfo and usersProjectRoles have
        // been added. Its enrollment status is then added for later loaders, but only when the
        // subject has an enrollment.
        Subject subject = DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        if (subject.Enrollment != null)
        {
            parms.Add("enrollmentStatus", subject.Enrollment.EnrollmentStatus);
        }

        // Parameters for the task search: an empty filter, subject tasks, and no workspace.
        TaskFilter taskFilter = new TaskFilter();
        TaskType taskType = TaskType.Subject;
        parms.Add("taskFilter", taskFilter);
        parms.Add("taskType", taskType);
        parms.Add("workspaceId", null);

        return parms;
    }

    protected override Subject GetEntity()
    {
        // Reads the same cache entry that GetDataCacheParameters loads.
        return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // The toolbar is found by searching the page recursively. Its DataBinding event captures
        // the search type, and SearchType's DataBound event restores it.
        Control toolbarControl = ControlUtils.FindControlRecursive<Control>(Page, "Toolbar");
        toolbarControl.DataBinding += Subjects_Overview_DataBinding;
        SearchType.DataBound += SearchType_DataBound;
    }

    //-------------------------------------------------------------------------

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // On postbacks the dashboard is rebound in PreRender, after the event handlers have run,
        // so their changes show up in it.
        if (IsPostBack && Dashboard.Visible)
        {
            Dashboard.ReDataBind();   
        }
    }

    protected CymeVik.Business.UserNS.User AccountSettings_GetData()
    {
        var subject = Entity;
        if (subject.User == null)
        {
            // An unsaved Subject user is attached to the subject so the account settings form has
            // something to bind. Later calls return this same object.
            subject.User = new CymeVik.Business.UserNS.User(UserId, CustomerId, UserType.Subject);
            subject.User.SubjectId = subject.SubjectId;
        }

        return subject.User;
    }


    protected void AccountSettings_SendWelcomeMessageProcessed()
    {
        // The summary is rebound after a welcome message is sent.
        SubjectSummary.ReDataBind();
    }

    protected bool ActivatableControlPanel_CanActivate(ActivatableControl control)
    {
        // For a subject not in the project, only the attributes and medication tabs can be
        // activated; every tab is allowed otherwise.
        if (!Entity.Enrollment.IsInProject)
        {
            return control == Attributes || control == MedicationList;
        }
        return true;
    }

    protected void AdverseEventList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // After deleting, the row is also removed from the cached list, so the rebind shows the
        // change without reloading the list.
        AdverseEventManager.Delete(entityId);
        DataCache.GetCachedObject<int, int, List<AdverseEventDataSet.AdverseEventRow>> (AdverseEventDataLoaders.AdverseEventList).RemoveAll(ae => ae.AdverseEventId == entityId);
        AdverseEventList.ReDataBind();
    }

    protected List<AdverseEventDataSet.AdverseEventRow> AdverseEventList_GetData()
    {
        return DataCache.GetCachedObject<int, int, List<AdverseEventDataSet.AdverseEventRow>>(AdverseEventDataLoaders.AdverseEventList);
    }


    protected IVariablePanelItemProvider Attributes_GetData()
    {
        return AttributesAdapter;
    }

    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        SubjectManager.Delete(UserId, Entity.SubjectId);
        SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(Entity.ReferenceId);
        HomePageLinks.Index.UrlCreator().Redirect();
    }

    protected void DeleteMedicationButton_Click(object sender, EventArgs e)
    {
        // Relies on MedicationList_DeleteItem having stored the id before the dialog was shown.
        int medicationid = MedicationIdToDelete.Value;
        SubjectMedicationManager.Delete(medicationid, UserId, ChangeReason.Text, false);
        // This removal reads MedicationIdToDelete, so the id must not be cleared until afterwards;
        // clearing it first would make .Value throw.
        MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == MedicationIdToDelete.Value);
        ReDataBind();
        SubjectSummary.ReDataBind();
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        // Hides the change-reason panel and refreshes its update panel, so the dialog's input does
        // not carry over to the next deletion.
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }

    protected void DeleteMedicationCancelButton_Click(object sender, EventArgs e)
    {
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }

    
    protected List<EncounterDataSet.EncounterRow> EncounterList_GetData()
    {
        // Encounters for the current project and subject are loaded once, then served from the
        // cache under EncounterListCache.
        if (!DataCache.Contains(EncounterListCache))
        {
            int subjectId = Entity.SubjectId;
            List<EncounterDataSet.EncounterRow> encounters = CymeVik.Business.IntervalsNS.EncounterManager.SelectListData(ProjectId.Value, subjectId, false);

            DataCache.AddCachedObject(EncounterListCache, encounters);
        }
        return DataCache.GetCachedObject<List<EncounterDataSet.EncounterRow>>(EncounterListCache);
    }

    protected void EnrollSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(true, false, false, false, false));
    }

    protected void MedicationList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // When the project uses change reasons, deletion is put off: the id is kept in ViewState
        // and the reason dialog opens, and DeleteMedicationButton_Click completes it. Otherwise
        // the medication is deleted at once with an empty reason.
        if (ProjectValue.UseChangeReason)
        {
            MedicationIdToDelete = entityId;
            ChangeReasonPanel.Visible = true;
            ChangeReasonUpdatePanel.Update();
            ShowDialog("_medicationDeleteChangeReasonDialog");
        }
        else
        {
            SubjectMedicationManager.Delete(entityId, UserId, "", false);
            MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == entityId);
            ReDataBind();
        }
    }

    protected List<SubjectMedicationDataSet.SubjectMedicationRow> MedicationList_GetData()
    {
        return DataCache.GetCachedObject<int, List<SubjectMedicationDataSet.SubjectMedicationRow>>(MedicationDataLoaders.SubjectMedications);
    }

    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // On first load, the stored "SubjectOverview" preference is cleared when it names the
            // account settings tab but that tab is not shown for this subject.
            if (!ShowAccountSettings && (AccountSettings.ID == SessionManager.UserPreference.GetValue("SubjectOverview", "")))
            {
                SessionManager.UserPreference.SetValue("SubjectOverview", "");
            }
            // Records the subject in the recent-subjects list and pre-fills the quick search with
            // a reference-id search for this subject.
            SessionManager.UserPreference.AddReferenceIdToSubjectMru(Entity.ReferenceId);
            SearchType.SelectedValue = ((int) SubjectQuickSearchType.ReferenceId).ToString();
            SearchParameter.Text = Entity.ReferenceId;
        }
    }

    protected void PerformRandomizeSubjectButton_Click(object sender, EventArgs e)
    {
        // SiteIdString is set when the randomize dialog opens in
        // SubjectSummary_EnrollmentStatusChange. int.Parse throws if it does not hold a number.
        int siteId = int.Parse(RandomizeSubject.SiteIdString);

        if (!CheckForEnrollmentOk(siteId, false))
        {
            return;
        }

        // The participation is recorded with ParticipationType.Enroll at the dialog's site, and
        // the overview is then reloaded.
        ServiceLocator<IProjectSubjectServices>.Instance.UpdateParticipation(UserId, ProjectId.Value, Entity.SubjectId, siteId, CymeVik.Business.Subjects.ParticipationType.Enroll, null);
        SubjectPageLinks.Overview.UrlCreator(Entity.SubjectId).Redirect();
    }



    protected RandomizationConfiguration RandomizeSubject_GetData()
    {
        return DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    }

    protected void ScreenSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, true, false, false));
    }

    protected void SearchButton_Click(object sender, EventArgs e)
    {
        var searchType = TypeConvert.ChangeType<SubjectQuickSearchType>(SearchType.SelectedValue);
        var searchParam = StringUtils.TrimUIField(SearchParameter.Text);
        // The search page lists the matches for the type and text; the built services hold no
        // single-match lookup.
        Response.Redirect(MvcPageLinks.SubjectSearch.GetAdHocUrl(null, searchType, searchParam));
    }

    protected SubjectReportTemplateDataSet SubjectReportTemplates_GetData()
    {
        return DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportListForDataEntry);
    }

    //-------------------------------------------------------------------------

    protected void SubjectSummary_EnrollmentStatusChange(object sender, EnrollmentStatusChangeEventArgs e)
    {
        int? siteId;
        // For a subject not yet in the project, any screen, randomize or enroll request first
        // checks subject limits without a site. If the check fails, an alert script has already
        // been registered, so the handler only rebinds the summary and stops.
        if (!Entity.Enrollment.IsInProject && (e.Screened || e.Randomized || e.Enrolled))
        {
            siteId = null;
            if (!CheckForEnrollmentOk(siteId, e.Screened))
            {
                SubjectSummary.ReDataBind();
                return;
            }
        }

        SubjectSummary.ReDataBind();
        Attributes.ReDataBind();

        // Picks one role assignment per site where the user has subject-management permission, and
        // drops assignments with no site. Example: assignments at sites 4, 4 and 7 give two
        // entries, so enrolling a subject not in the project opens the site dialog.
        var sites = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, ProjectId.Value, null, UserPermission.SubjectManagement).Where(a => a.SiteId != null).GroupBy(a => a.SiteId).Select(g => g.First());
        if (e.Enrolled && !Entity.Enrollment.IsInProject && sites.Count() > 1)
        {
            ShowDialog("_enrollSubjectDialog");
        }
        else
        {
            if (e.Enrolled)
            {
                siteId = null;
                // A null site makes ScreenOrEnrollSubject use the subject's current site. A false
                // result means the limit check failed and the alert is already registered.
                if (!ScreenOrEnrollSubject(siteId))
                {
                    return;
                }
            }
            else if (e.UnEnrolled)
            {
                // When change reasons are used, unenrolling waits for the dialog, and
                // PerformUnEnrollmentButton_Click completes it with the entered reason.
                if (ProjectValue.UseChangeReason)
                {
                    ShowDialog("_unEnrollSubjectDialog");
                    return;
                }
                Entity.Enrollment.UnEnroll("");
            }
            else if (e.Screened)
            {
                // Screening asks for a site whenever the user has more than one site, whether or
                // not the subject is already in the project.
                if (sites.Count() > 1)
                {
                    ShowDialog("_enrollSubjectDialog");
                    return;
                }
                siteId = null;
                if (!ScreenOrEnrollSubject(siteId))
                {
                    return;
                }
            }
            else if (e.UnScreened)
            {
                if (ProjectValue.UseChangeReason)
                {
                    ShowDialog("_unEnrollSubjectDialog");
                    return;
                }
                Entity.Enrollment.Unscreen("");
            }
            else if (e.Randomized)
            {
                // The randomize dialog is primed with the subject's current site.
                // PerformRandomizeSubjectButton_Click then reads that site back.
                ShowDialog("_randomizeDialog");

                RandomizeSubject.SiteIdString = Entity.Enrollment.ProjectSubject.SiteId.ToString();
                RandomizeSubject.ReDataBind();
                SubjectSummary.ReDataBind();
                return;
            }
            else
            {
                // Reached when none of the five change flags is set.
                throw new Exception("Unhandled Enrollment Status Change");
            }

            // Saves the first project-subject row after the change made above, then reloads the
            // overview.
            ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
            SubjectPageLinks.Overview.UrlCreator(Entity.SubjectId).Redirect();
        }
    }

    //-------------------------------------------------------------------------

    

    private bool CheckForEnrollmentOk(int? siteId, bool isForScreening)
    {
        // The service returns null when screening or enrolling is allowed, and an error carrying
        // limit parameters when it is not.
        var error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(ProjectId.Value, siteId, isForScreening, Entity.Enrollment.IsInProject);

        if (error != null)
        {
            SubjectSummary.DataBind();

            // Missing error parameters fall back to defaults. For example, an error without a
            // LimitingEntity uses the key "CannotEnrollMoreSubjects.Unknown", and an error without
            // Allowed passes 0 allowed subjects.
            var type = error.Parameters.ContainsKey(ErrorParameterKey.LimitingEntity) ? error.Parameters[ErrorParameterKey.LimitingEntity] : "Unknown";
            var subjectAllowed = error.Parameters.ContainsKey(ErrorParameterKey.Allowed) ? error.Parameters[ErrorParameterKey.Allowed] : 0;
            var message = new ValidationMessage("CannotEnrollMoreSubjects." + type, subjectAllowed).GetErrorMessage();
            var linkUrl = SubjectPageLinks.Overview.UrlCreator(Entity.SubjectId).Create();
            // The registered script shows the message as an alert, turns on the loading indicator,
            // and navigates back to this subject's overview.
            string script =
            String.Format("alert('{0}');stx.Utils.showLoadingIndicator(true);window.location='{1}';",
            message,
            linkUrl);

            ScriptManager.RegisterStartupScript(this, GetType(), "invalidLicense", script, true);

            return false;
        }

        return true;
    }

    private void SearchType_DataBound(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // Puts back the selection captured during the toolbar's DataBinding, since rebinding
            // the items would otherwise replace it.
            SearchType.SelectedValue = _searchTypeSelectedValue;
        }
    }

    //-------------------------------------------------------------------------
    // WEB EVENTS
    //-------------------------------------------------------------------------

    private void Subjects_Overview_DataBinding(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // Captured before the toolbar rebinds, so the user's search type survives the
            // postback.
            _searchTypeSelectedValue = SearchType.SelectedValue;
        }
    }

    protected void RandomizeSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, false, false, true));
    }

    protected void PerformEnrollmentButton_Click(object sender, EventArgs e)
    {
        // The site chosen in the enroll dialog overrides the subject's current site.
        int siteId = EnrollSubject.SelectedSiteId;
        ScreenOrEnrollSubject(siteId);
    }

    protected bool ScreenOrEnrollSubject(int? siteId = null)
    {
        Subject subject = Entity;
        // Screening comes first: when the subject can be screened it is screened; otherwise it is
        // enrolled. The same flag picks which limit CheckForEnrollmentOk applies.
        bool screenSubject = subject.Enrollment.CanScreenSubject;

        if (siteId == null)
        {
            siteId = subject.Enrollment.ProjectSubject.SiteId;
        }

        if (!CheckForEnrollmentOk(siteId, screenSubject))
        {
            return false;
        }

        // The site is set before Screen or Enroll is called.
        subject.Enrollment.ProjectSubject.SetSiteId(siteId.Value, subject.Enrollment.ProjectRoles);

        if (screenSubject)
        {
            subject.Enrollment.Screen();
        }
        else
        {
            subject.Enrollment.Enroll();
        }
        
        ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

        // A welcome message is sent only to an active subject user with an email address, and only
        // when the project has a portal or subject access.
        if (subject.User != null && subject.User.IsActive)
        {
            if (!string.IsNullOrEmpty(subject.User.EmailAddress))
            {
                if (ProjectValue.HasPortalOrSubjectAccessible)
                {
                    var portalService = ServiceLocator<IPortalServices>.Instance;
                    var portalId = portalService.GetPortalIdForSiteOrDefault(ProjectId.Value, subject.Enrollment.ProjectSubject.SiteId);
                    // With no portal for the site, the message is sent with the current project
                    // and no portal. With a portal, it uses the portal's own project value.
                    if (!portalId.HasValue)
                    {
                        ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(ProjectValue, null, subject, subject.User);    
                    }
                    else
                    {
                        var portal = portalService.Get(portalId.Value);
                        ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId), portal, subject, subject.User);
                    }
                }


            }
        }

        // A successful screen or enroll always ends with a redirect to the overview.
        SubjectPageLinks.Overview.UrlCreator(subject.SubjectId).Redirect();
        return true;
    }

    protected void PerformUnEnrollmentButton_Click(object sender, EventArgs e)
    {
        string changeReason = ChangeReasonText.Text;
        // In projects that screen subjects, a subject that is not enrolled is unscreened;
        // otherwise it is unenrolled. Both use the reason typed in the dialog.
        if (ProjectValue.AreSubjectsScreened && !Entity.Enrollment.IsEnrolled)
        {
            Entity.Enrollment.Unscreen(changeReason);    
        }
        else
        {
            Entity.Enrollment.UnEnroll(changeReason);
        }
        

        ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
        SubjectPageLinks.Overview.UrlCreator(Entity.SubjectId).Redirect();
    }

    protected void TurnOffDataCompletionStatusMessageButton_Click(object sender, EventArgs e)
    {
        // Stops showing the data-completion-status dialog for this user, then reloads the current
        // page from the page history.
        UserPreference.ShowDataCompletionStatusMeaningDialog = false;
        SessionManager.PageHistory.ToCurrentPage();
    }

    private int? SubjectViewUserId
    {
        get
        {
            // A current page URL containing "?p=EntityId" makes AttributesAdapter load data with
            // no viewing user id.
            if (SessionManager.PageHistory.CurrentPage.Contains("?p=EntityId"))
            {
                return null; // don't pass the subjectviewerid in this case (we are coming from the ssm)
            }
            else
            {
                return UserId;
            }
        }
    }
}
