/*
 * Shows one subject's overview page: a summary, a set of switchable panels (dashboard, attributes,
 * medications, account settings, tasks, adverse events, encounters, report templates), enrollment
 * actions, a subject search box and medication deletion. GetDataCacheParameters builds the loader
 * parameters, and resolves the subject from a ReferenceId when no EntityId is given. GetEntity and
 * each *_GetData method then read their data from DataCache. The enroll, screen and randomize
 * buttons all go through SubjectSummary_EnrollmentStatusChange, which checks license capacity for
 * subjects not yet in the project, saves, and redirects back here. Deleting a medication can take
 * two requests, with the pending id kept in ViewState until the change reason dialog is confirmed
 * or cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business;
using CymeVik.Business.Core;
using CymeVik.Business.Loaders;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Protocols;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Tasks;
using CymeVik.Business.UserNS;
using CymeVik.Business.Validation;
using CymeVik.Business.Variables;
using CymeVik.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Licenses;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Applications;
using System.Web.UI;
using System.Web.UI.WebControls;
using LinkButton = CymeVik.Web.UI.Controls.Buttons.LinkButton;
using TextArea = CymeVik.Web.UI.Controls.Input.Generic.TextArea;
using NavigationPanel = CymeVik.Web.UI.Controls.NavigationPanel;
using DateUtils = CymeVik.Common.Core.Utils.DateUtils;
using StringUtils = CymeVik.Common.Core.Utils.StringUtils;
using ValidationMessage = CymeVik.Common.Core.Validation.ValidationMessage;
using SubjectManager = CymeVik.Business.Managers.SubjectManager;
using DataLoaders = CymeVik.Web.UI.DataLoaders;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using ASP;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Licenses;
using CymeVik.Common.Core.License;

public partial class Subjects_Overview : EntityBasePage<Subject>, IProjectSelector
{
    /// <summary>
    /// Cache for DiscontinuedDescription; null means not yet computed for this page instance, while
    /// an empty string is a computed "no status" result.
    /// </summary>
    private string _discontinuedDescription;
    public string DiscontinuedDescription
    {
        get
        {
            // For subjects with DEATH enrollment status this returns an empty string on every call
            // and never fills the cache field.
            if (Entity.Enrollment.EnrollmentStatus == EnrollmentStatus.DEATH) return "";
            if (_discontinuedDescription == null)
            {
                // Both dates stay empty when no flagged variable exists or that variable has no
                // stored value.
                var deceasedDate = "";
                var discontinuedDate = "";

                // AttributesAdapter builds the adapter on first use and caches it, so this shares
                // the dataset used by the attributes panel.
                var adapter = (DataEntryDataSetAdapter)AttributesAdapter;
                // Only the first variable flagged as the death date is used; any others are
                // ignored.
                var variable = adapter.DataSet.Variable.Where(v => v.IsDeathDate).FirstOrDefault();
                if (variable != null)
                {
                    var variableId = variable.VariableId;
                    var variableValue = adapter.DataSet.VariableValue.Where(vv => vv.VariableId == variableId).FirstOrDefault();
                    if (variableValue != null)
                    {
                        // The stored value is held in a culture-neutral date form and is converted
                        // for display in the current culture.
                        deceasedDate = DateUtils.ConvertNeutralDateToCurrentCulture(variableValue.VariableValue);
                    }
                }

                if (string.IsNullOrEmpty(discontinuedDate))
                {
                    // The same lookup is repeated for the first variable flagged as the
                    // discontinuation date, reusing the variable local.
                    variable = adapter.DataSet.Variable.Where(v => v.IsDiscontinuationDate).FirstOrDefault();
                    if (variable != null)
                    {
                        var variableId = variable.VariableId;
                        var variableValue = adapter.DataSet.VariableValue.Where(vv => vv.VariableId == variableId).FirstOrDefault();
                        if (variableValue != null)
                        {
                            discontinuedDate = DateUtils.ConvertNeutralDateToCurrentCulture(variableValue.VariableValue);
                        }
                    }
                }

                // Each part becomes "<localized label> - <date>", or stays empty when its date is
                // missing.
                var deceasedStatus = string.IsNullOrEmpty(deceasedDate) ? "" : string.Format("{0} - {1}", ApplicationContext.ResourceProvider.GetText(ResourceType.Common, "Deceased"), deceasedDate);
                var discontinuedStatus = string.IsNullOrEmpty(discontinuedDate) ? "" : string.Format("{0} - {1}", ApplicationContext.ResourceProvider.GetText(ResourceType.Common, "Discontinued"), discontinuedDate);
                // With both dates present the result is "Deceased - D1, Discontinued - D2"; with
                // only one, the other part is empty and concatenation leaves just the present one.
                if (!string.IsNullOrEmpty(deceasedStatus) && !string.IsNullOrEmpty(discontinuedStatus))
                {
                    _discontinuedDescription = deceasedStatus + ", " + discontinuedStatus;
                }
                else if (!string.IsNullOrEmpty(deceasedStatus) || !string.IsNullOrEmpty(discontinuedStatus))
                {
                    _discontinuedDescription = deceasedStatus + discontinuedStatus;
                }
                else
                {
                    // Caching the empty string keeps later reads from repeating the dataset
                    // lookups.
                    _discontinuedDescription = "";
                }
            }
            return _discontinuedDescription;
        }
    }
    #region Control References

    protected ToolbarProjectDrop ToolbarProjectDrop;
    protected ToolbarImageButton ToolbarImageButton1;
    protected ToolbarImageButton DeleteButton;

    protected ResourceDrop SearchType;
    protected TextBox SearchParameter;
    protected Button GoButton;

    protected Subjects_Controls_Summary SubjectSummary;
    protected ActivationButton DashboardButton;
    protected ActivationButton AttributesButton;
    protected ActivationButton MedicationListButton;
    protected ActivationButton AccountSettingsButton;
    protected ActivationButton TaskSearchButton;
    protected ActivationButton AdverseEventListButton;
    protected ActivationButton EncounterListButton;
    protected ActivationButton SubjectReportTemplatesButton;
    protected NavigationPanel NavigationPanel;
    protected UpdatePanel EntityDetailsUpdatePanel;
    protected LinkButton LinkButton1;
    protected HtmlGenericControl Div1;

    protected Subjects_Controls_Dashboard Dashboard;
    protected Subjects_Controls_AttributesView Attributes;
    protected SubjectMedications_Control_List MedicationList;
    protected Subjects_Controls_AccountSettingsView AccountSettings;
    protected Tasks_Controls_Search TaskSearch;
    protected AdverseEvents_Controls_List AdverseEventList;
    protected Encounters_Controls_List EncounterList;
    protected Reports_Controls_SubjectReports SubjectReportTemplates;

    /// <summary>
    /// Panel whose activation is limited by ActivatableControlPanel_CanActivate.
    /// </summary>
    protected ActivatableControlPanel ActivatableControlPanel;

    protected TextArea ChangeReason;
    protected Panel ChangeReasonPanel;
    protected UpdatePanel ChangeReasonUpdatePanel;

    protected Randomizations_Controls_RandomizeSubject RandomizeSubject;
    protected Button DeleteMedicationButton;
    protected Button DeleteMedicationCancelButton;//dialog canceled
    protected Button RandomizeButton;
    #endregion

    /// <summary>
    /// Gets the current ProjectSelector control in the page
    /// </summary>
    public ToolbarProjectDrop ProjectDropControl { get { return ToolbarProjectDrop; } }

    /// <summary>
    /// The Variable Dependency Adapter.
    /// </summary>
    protected IVariablePanelItemProvider AttributesAdapter
    {
        get
        {
            // The adapter is built once and stored in DataCache under this key, so
            // DiscontinuedDescription and Attributes_GetData work on the same instance. SubjectId
            // and ProjectId must have values: .Value on a null nullable throws
            // InvalidOperationException.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                var subject = Entity;
                var isInProject = subject.Enrollment.IsInProject;
                var subjectId = subject.SubjectId.Value;
                var projectId = ProjectId.Value;
                // Data is fetched with the subject's in-project flag, and separately the values of
                // variables that depend on data outside this subject's dataset.
                var dataSet = SubjectDataEntryManager.GetData(CustomerId, projectId, subjectId, isInProject);
                var externalValues = VariableManager.SelectProjectSubjectExternalDependantVariableValues(projectId, subjectId);
                var adapter = new DataEntryDataSetAdapter(UserId, projectId, subjectId, dataSet, externalValues);
                // Registers the variable group set expression under the name "ProjectExpression"
                // so the adapter can evaluate it.
                adapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(dataSet));
                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    /// <summary>
    /// Gets whether enrollment status is shown
    /// </summary>
    protected bool IsInProject
    {
        get { return Entity.Enrollment.IsInProject; }
    }

    /// <summary>
    /// Returns whether the enroll button should be show or not
    /// </summary>
    protected bool ShowEnrollButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            // CanEnrollSubject must allow it, and the user also needs the SUBJECT_MANAGEMENT role
            // in this project at the subject's site.
            if (enrollment.CanEnrollSubject)
            {
                //check that we have the appropriate roles in this context
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId.Value, UserRoleEnum.SUBJECT_MANAGEMENT);
            }
            return false;
        }
    }

    /// <summary>
    /// Returns whether the randomize button should be show or not
    /// </summary>
    protected bool ShowRandomizeButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            // Uses the RANDOMIZE role, unlike enroll and screen, which both require
            // SUBJECT_MANAGEMENT.
            if (enrollment.CanRandomizeSubject)
            {
                //see if db says to show - takes into account if already enrolled 
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId.Value, UserRoleEnum.RANDOMIZE);
            }
            return false;
        }
    }

    /// <summary>
    /// Returns whether the screen button should be show or not
    /// </summary>
    protected bool ShowScreenButton
    {
        get
        {
            var enrollment = Entity.Enrollment;
            if (enrollment.CanScreenSubject)
            {
                //see if db says to show - takes into account if already screened
                return AuthorizationUtils.HasAnyRole(ProjectId.Value, enrollment.ProjectSubject.SiteId.Value, UserRoleEnum.SUBJECT_MANAGEMENT);
            }
            return false;
        }
    }

    /// <summary>
    /// Gets or sets the medication id to delete.
    /// </summary>
    private int? MedicationIdToDelete
    {
        // Kept in ViewState so the id survives from the delete request to the later postback from
        // the change reason dialog; null means no deletion is pending.
        get { return (int?)ViewState["MedicationIdToDelete"]; }
        set { ViewState["MedicationIdToDelete"] = value; }
    }

    #region IProjectSelector


    public void OnProjectChanged()
    {
        // Redirects to the overview URL for the newly selected project, so the page reloads in
        // that project's context.
        PageLinks.Subjects.OverviewWithProject.UrlCreator(ProjectId.Value, Entity.SubjectId.Value).Redirect();
    }

    #endregion

    #region Entity

    /// <summary>
    /// Gets the data cache parameters.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        // The global parameters dictionary is assigned to the session data cache before the
        // subject entries below are added to it.
        var parameters = ContextManager.Current.GetGlobalParameters();
        SessionManager.DataCache.Parameters = parameters;

        // Without an EntityId, the subject is found from the ReferenceId page parameter. An
        // unknown reference is removed from the most recently used list, and an exception carrying
        // a SubjectNotFound message with that reference is thrown.
        if (EntityId == null)
        {
            var referenceId = PageParameters.Get<string>("ReferenceId");                       
            var subjectId = SubjectManager.GetSubjectIdFromReferenceId(CustomerId, referenceId);
            if(subjectId == null)
            {
                SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(referenceId);
                var validationMessages = new ValidationMessage("SubjectNotFound", new object[] { referenceId });
                throw new CymeVik.Common.Core.Exceptions.CymeVikException(string.Format("Subject {0} was not found.",referenceId),validationMessages);
            }

            // The resolved id is stored as the EntityId page parameter as well as in the loader
            // parameters.
            PageParameters.Add("EntityId", subjectId);
            parameters.Add("subjectId", subjectId);
        }
        else
        {
            parameters.Add("subjectId", EntityId);
        }

        parameters.Add("includeUserInfo", true);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);

        // Loaded after subjectId is added but before the remaining entries, so its enrollment
        // status, when there is an enrollment, can be passed on to the other loaders.
        var subject = DataCache.GetCachedObject(DataLoaders.SubjectsDataLoaders.SubjectWithProjectData);

        if (subject.Enrollment != null)
        {
            parameters.Add("enrollmentStatus", subject.Enrollment.EnrollmentStatus);
        }

        // Parameters for the task search panel: a default filter, subject tasks only, and no
        // workspace.
        parameters.Add("taskFilter", new TaskFilter());
        parameters.Add("taskType", TaskType.Subject);
        parameters.Add("workspaceId", null);

        return parameters;

    }

    /// <summary>
    /// Gets the control's data.
    /// </summary>
    /// <returns>The control's data.</returns>
    protected override Subject GetEntity()
    {
        // Returns the same cached subject that GetDataCacheParameters loaded.
        return DataCache.GetCachedObject(DataLoaders.SubjectsDataLoaders.SubjectWithProjectData);
    }

    #endregion
    #region Page functions
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The toolbar is found by ID anywhere in the page. Its DataBinding handler saves the
        // search type on postback, and SearchType's DataBound handler puts it back after the list
        // is rebound.
        var toolbar = ControlUtils.FindControlRecursive<Control>(Page, "Toolbar");
        toolbar.DataBinding += Subjects_Overview_DataBinding;
        SearchType.DataBound += SearchType_DataBound;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // On each postback the dashboard is rebound while it is visible, so it reflects changes
        // made by event handlers earlier in the request.
        if (IsPostBack && Dashboard.Visible)
        {
           Dashboard.ReDataBind();
        }
    }

    #endregion

    #region Control Data Bind Functions

    protected User AccountSettings_GetData()
    {
        var entity = Entity;
        // A subject without an account gets a new in-memory subject-type User, linked by SubjectId
        // and attached to the entity, so the account settings view always has an object to bind.
        if (entity.User == null)
        {
            entity.User = new User(UserId, CustomerId, UserType.Subject);
            entity.User.SubjectId = entity.SubjectId;
        }
        return entity.User;
    }

    protected void AccountSettings_SendWelcomeMessageProcessed()
    {
        // Rebinds the summary after a welcome message is processed, because the summary shows
        // account information.
        SubjectSummary.ReDataBind();
    }

    protected bool ActivatableControlPanel_CanActivate(ActivatableControl control)
    {
        // Subjects not in the project can open only the Attributes and MedicationList panels;
        // every panel is allowed once they are in the project.
        return Entity.Enrollment.IsInProject || control == Attributes || control == MedicationList;
    }

    protected void AdverseEventList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // Deletes the record, then removes the row from the cached list so the rebind does not
        // show it without reloading the cache.
        AdverseEventManager.Delete(entityId);
        DataCache.GetCachedObject(DataLoaders.AdverseEventDataLoaders.AdverseEventList).RemoveAll(ae => ae.AdverseEventId == entityId);
        AdverseEventList.ReDataBind();
    }

    protected List<AdverseEventDataSet.AdverseEventRow> AdverseEventList_GetData()
    {
        return DataCache.GetCachedObject(DataLoaders.AdverseEventDataLoaders.AdverseEventList);
    }


    protected IVariablePanelItemProvider Attributes_GetData()
    {
        return AttributesAdapter;
    }

    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        // Deletes the subject, drops its reference from the most recently used list, and leaves
        // for the home page, because this overview can no longer load.
        SubjectManager.Delete(Entity.SubjectId.Value);
        SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(Entity.ReferenceId);
        PageLinks.Home.Index.UrlCreator().Redirect();
    }

    protected List<EncounterDataSet.EncounterRow> EncounterList_GetData()
    {
        var data = DataCache.GetCachedObject(EncounterDataLoaders.EncounterList);
        return data;
    }

    protected void EnrollSubject_Click(object sender, EventArgs e)
    {
        // Goes through the same handler the summary control raises, with only the first flag set.
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(true, false, false, false,false));
    }

    protected void MedicationList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // When the project requires change reasons, deletion is deferred. The id is remembered,
        // and the reason panel and dialog are shown. DeleteMedicationButton_Click or
        // DeleteMedicationCancelButton_Click finishes the step.
        if (ProjectValue.UseChangeReason)
        {
            MedicationIdToDelete = entityId;
            ChangeReasonPanel.Visible = true;
            ChangeReasonUpdatePanel.Update();
            ShowDialog("_medicationDeleteChangeReasonDialog");
            return;
        }

        // Without change reasons the medication is deleted at once with an empty reason.
        SubjectMedicationManager.Delete(entityId, UserId, "");
        //need to remove deleted record from the data cache
        MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == entityId);
        ReDataBind();            
    }

    /// <summary>
    /// Medications the list_ get data.
    /// </summary>
    protected List<SubjectMedicationDataSet.SubjectMedicationRow> MedicationList_GetData()
    {
        return DataCache.GetCachedObject(DataLoaders.MedicationDataLoaders.SubjectMedications);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so postbacks keep the user's own search input.
        if (!IsPostBack)
        {
			//if subjects are not allowed to log in then need to reset the SubjectOverview
			if (!ProjectValue.AllowSubjectsToLogin  && AccountSettings.ID == SessionManager.UserPreference.GetValue<string>("SubjectOverview", ""))
			{
				// The stored preference held the account settings panel's ID; it is cleared
				// because that panel does not apply when subjects cannot log in.
				SessionManager.UserPreference.SetValue<string>("SubjectOverview", "");
			}

            //put ref id in the mru
            SessionManager.UserPreference.AddReferenceIdToSubjectMru(Entity.ReferenceId);
            // Prefills the search box with a ShortId search for this subject's reference id.
            SearchType.SelectedValue = SubjectSearchType.ShortId.ToString();
            SearchParameter.Text = Entity.ReferenceId;
        }
    }

    protected void RandomizeButton_Click(object sender, EventArgs e)
    {
        // The site id comes from the randomize control as text; int.Parse throws FormatException
        // if it is not numeric.
        int projectSiteId = int.Parse(RandomizeSubject.SiteIdString);
        ProjectSubjectManager.RandomizeSubject(UserId, Entity, projectSiteId, SessionManager.AuthorizationContext.GetProject(ProjectId.Value));
        // Redirects so the overview reloads with the new randomization state.
        PageLinks.Subjects.Overview.UrlCreator(Entity.SubjectId.Value).Redirect(); 
    }

    protected RandomizationConfiguration RandomizeSubject_GetData()
    {
        return DataCache.GetCachedObject(RandomizationDataLoaders.RandomizationConfiguration);
    }

    protected void ScreenSubject_Click(object sender, EventArgs e)
    {
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, true, false,false));
    }

    protected void SearchButton_Click(object sender, EventArgs e)
    {
        // Converts the selected value to SubjectSearchType and trims the entered text with
        // TrimUIField before passing both to the search page.
        var searchType = TypeConvert.ChangeType<SubjectSearchType>(SearchType.SelectedValue);
        string clean =StringUtils.TrimUIField( SearchParameter.Text) ;
        PageLinks.Subjects.Search.UrlCreator(searchType, clean ).Redirect();
    }

    protected SubjectReportTemplateDataSet SubjectReportTemplates_GetData()
    {
        return DataCache.GetCachedObject(SubjectReportDataLoaders.SubjectReportListForDataEntry);
    }
    protected void SubjectSummary_EnrollmentStatusChange(object sender, EnrollmentStatusChangeEventArgs e)
    {
        var subject = Entity;
        //check our license and number of subjects currently in project
        if (!subject.Enrollment.IsInProject)
        {
            // The license capacity check applies only to subjects not yet in the project, and only
            // for screening, randomizing or enrolling; unenroll and unscreen skip it.
            if (e.Screened || e.Randomized || e.Enrolled)
            {
                ProjectValue2 projectValue = ProjectCache.GetValue(ProjectId.Value);
                var license = SessionManager.AuthorizationContext.LoginResult.CustomerLicense;
                // When no more subjects are allowed, nothing is saved. The summary is rebound, and
                // a startup script shows the message filled with the allowed count, turns on the
                // loading indicator and reloads the overview.
                if (!ProjectSubjectManager.CanIncludeMoreSubjectsInProject(license, projectValue))
                {
                    //refresh data
                    SubjectSummary.DataBind();
                    var maxSubjects = ProjectSubjectManager.NumberOfSubjectsAllowed(license, projectValue);
                    var subjectNotEnrolled = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.UIValidator, "CannotEnrollMoreSubjects");
                    subjectNotEnrolled = string.Format(subjectNotEnrolled, maxSubjects);
                    var script = string.Format(@"<script language='javascript'>alert('{0}');stx.Utils.showLoadingIndicator(true);window.location='{1}'</script>", subjectNotEnrolled, PageLinks.Subjects.Overview.UrlCreator(subject.SubjectId.Value).Create());
                    RegisterStartupScript("invalidLicense", script);
                    return;
                }
            }
        }

        // Flags are checked in this order: enrolled, unenrolled, screened, unscreened, randomized.
        // The first set flag wins, and no set flag throws.
        if (e.Enrolled)
        {
            subject.Enrollment.Enroll();
        }
        else if (e.UnEnrolled)
        {
            subject.Enrollment.UnEnroll();
        }
        else if (e.Screened)
        {
            subject.Enrollment.Screen();
        }
        else if (e.UnScreened)
        {
            subject.Enrollment.Unscreen();
        }
        else if (e.Randomized)
        {
            // Randomizing does not change enrollment here. It opens the randomize dialog, whose
            // RandomizeButton_Click does the work, and returns before the save and redirect below.
            ShowDialog("_randomizeDialog");
            //need to refresh the summary
            SubjectSummary.ReDataBind();         
            return;
        }
        else
        {
            throw new Exception("Unhandled Enrollment Status Change");
        }

        // Saves the changed project subject data, then redirects so the page reloads with the new
        // status.
        ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet);
        PageLinks.Subjects.Overview.UrlCreator(subject.SubjectId.Value).Redirect();

    }

    private void SearchType_DataBound(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // On postback this restores the value saved in Subjects_Overview_DataBinding, so
            // rebinding the list does not reset the user's search type.
            SearchType.SelectedValue = _searchTypeSelectedValue;
        }
    }

    /// <summary>
    /// Holds the search type only between the toolbar's DataBinding and SearchType's DataBound
    /// within one request; it is not persisted.
    /// </summary>
    private string _searchTypeSelectedValue;
    private void Subjects_Overview_DataBinding(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            _searchTypeSelectedValue = SearchType.SelectedValue;
        }
    }

    #endregion

    protected void RandomizeSubject_Click(object sender, EventArgs e)
    {
        // Requests randomization; the status change handler then opens the randomize dialog
        // instead of saving.
        SubjectSummary_EnrollmentStatusChange(this, new EnrollmentStatusChangeEventArgs(false, false, false, false, true));
    }

    protected void DeleteMedicationButton_Click(object sender, EventArgs e)
    {
        // MedicationList_DeleteItem must have set the id in an earlier request; .Value throws
        // InvalidOperationException when none is pending.
        var medicationId = MedicationIdToDelete.Value;
        SubjectMedicationManager.Delete(medicationId, UserId, ChangeReason.Text);
        // The lambda reads MedicationIdToDelete, so this removal must run before the id is cleared
        // below.
        MedicationList_GetData().RemoveAll(m => m.SubjectMedicationId == MedicationIdToDelete.Value);
        ReDataBind();
        SubjectSummary.ReDataBind();//update computed variables
        // Clears the pending id and reason, then hides the panel so the next deletion starts
        // clean.
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }
    protected void DeleteMedicationCancelButton_Click(object sender, EventArgs e)
    {
        // Cancelling discards the pending id and reason without deleting anything.
        MedicationIdToDelete = null;
        ChangeReason.Text = "";
        ChangeReasonPanel.Visible = false;
        ChangeReasonUpdatePanel.Update();
    }
}
