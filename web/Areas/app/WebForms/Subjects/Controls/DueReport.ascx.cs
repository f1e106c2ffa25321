/*
 * Supplies the server-side logic for a set of subject user controls. Read-only views fetch the
 * subject from DataCache through SubjectsDataLoaders.SubjectWithProjectData. The search filter
 * copies its inputs into SubjectSearchParameters in Save and passes its button click on as the
 * Search event. The two subject editors check the reference id, and in one case also the
 * project-specific id, for duplicates in Validate, while Save writes the inputs onto the subject.
 * Other controls send a welcome email, clear the search flag held by ContextManager, or record
 * that a treatment name was viewed; the email control and the editors report problems by adding
 * FailedValidation entries to Page.Validators.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;

/// <summary>
/// Subjects_Controls_DueReport class.
/// </summary>
public class Subjects_Controls_DueReport : BaseUserControl {
    
    /// <summary>
    /// EntityDescriptionPanel1 control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel1;

    protected void Page_Load(object sender, EventArgs e) {
    }

    /// <summary>
    /// Casts the request's profile to DefaultProfile; the explicit cast throws InvalidCastException
    /// if the profile is of another type. Every control here repeats this accessor and the
    /// ApplicationInstance one.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Gives the running application as the site's global.asax type, under the same cast rule.
    /// </summary>
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

/// <summary>
/// Subjects_Controls_AttributesView class.
/// </summary>
public class Subjects_Controls_AttributesView : EntityUserControl<IVariablePanelItemProvider> {
    
    /// <summary>
    /// Fetched from DataCache on every read through SubjectsDataLoaders.SubjectWithProjectData,
    /// without the extra true argument that GetSubject in the account-settings view passes.
    /// </summary>
    public Subject Subject {
        get {
            return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

/// <summary>
/// Subjects_Controls_AccountSettingsView class.
/// </summary>
public class Subjects_Controls_AccountSettingsView : EntityUserControl<global::CymeVik.Business.UserNS.User> {
    
    /// <summary>
    /// UpdateAttributesButton control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Buttons.IconButton UpdateAttributesButton;
    
    /// <summary>
    /// EntityDescriptionPanel control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel;
    
    /// <summary>
    /// SendWelcomeMessage control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlTableRow SendWelcomeMessage;
    
    /// <summary>
    /// EmailSentMessage control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlTableRow EmailSentMessage;

    /// <summary>
    /// Raised at the end of every send click, whether the email went out or failed; the null check
    /// in the handler skips it when no handler is attached.
    /// </summary>
    public event Action SendWelcomeMessageProcessed;

    public bool ShowNameInformation { get; set; }

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Sends the welcome email through the IEmailServices instance from the service locator,
    /// passing the project's cached value, the subject and the subject's user. No exception from
    /// the send leaves this handler. A CymeVikException adds its own validation message, any other
    /// failure adds ErrorSendingEmail with a message, and both are logged.
    /// </summary>
    protected void SendWelcomeMessageButton_Click(object sender, EventArgs e) {
        Subject subject = GetSubject();
        int projectId = subject.Enrollment.ProjectSubject.ProjectId;
        try {
            // No portal is passed, as for the legacy welcome link on the subject account settings page.
            ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(ProjectValueCache.GetValue(projectId), null, subject, subject.User);
            // The rows swap only after a successful send; on failure the send row stays visible,
            // so the user can try again.
            SendWelcomeMessage.Visible = false;
            EmailSentMessage.Visible = true;
        } catch (CymeVikException ex) {
            Page.Validators.Add(new FailedValidation(ex.ValidationMessage));
            LogFactory.GetErrorLogger(LogType.Web).Log(ex);
        } catch (Exception ex) {
            // Only one level is unwrapped: when the exception wraps another, the inner exception's
            // message is shown, otherwise the exception's own.
            string message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
            Page.Validators.Add(new FailedValidation("ErrorSendingEmail", new object[] { message }));
            LogFactory.GetErrorLogger(LogType.Web).Log(ex);
        }
        if (SendWelcomeMessageProcessed != null) {
            SendWelcomeMessageProcessed();
        }
    }

    /// <summary>
    /// Same lookup as the Subject property of the attributes view, but with a second argument of
    /// true.
    /// </summary>
    private Subject GetSubject() {
        return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData, true);
    }
}

/// <summary>
/// Subjects_Controls_Filter class.
/// </summary>
public class Subjects_Controls_Filter : UpdateEntityUserControl<global::CymeVik.Business.Subjects.SubjectSearchParameters> {
    
    /// <summary>
    /// OnlyShowDueSubjectsCheckBox control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox OnlyShowDueSubjectsCheckBox;
    
    /// <summary>
    /// ReferenceIdText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdText;
    
    /// <summary>
    /// ProjectSpecificIdText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectSpecificIdText;
    
    /// <summary>
    /// FirstNameText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstNameText;
    
    /// <summary>
    /// LastNameText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox LastNameText;
    
    /// <summary>
    /// EnrollmentDateRangeFromDate control.
    /// </summary>
    protected global::Telerik.Web.UI.RadDatePicker EnrollmentDateRangeFromDate;
    
    /// <summary>
    /// EnrollmentDateRangeToDate control.
    /// </summary>
    protected global::Telerik.Web.UI.RadDatePicker EnrollmentDateRangeToDate;
    
    /// <summary>
    /// SearchButton control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Buttons.Button SearchButton;

    public event EventHandler<EventArgs> Search;

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Enables the due-only checkbox only when a current project is set, then sets the entity's
    /// SearchType from the box before rebinding just that checkbox. Unlike Save, this ignores
    /// whether the box is enabled, so a checked box gives Due here even with no current project.
    /// </summary>
    public void EnableSubjectsDueCheckboxIfNecessary() {
        OnlyShowDueSubjectsCheckBox.Enabled = ContextManager.Current.CurrentProjectId.HasValue;
        Entity.SearchType = OnlyShowDueSubjectsCheckBox.Checked ? CymeVik.Business.Subjects.SubjectSearchType.Due : CymeVik.Business.Subjects.SubjectSearchType.All;
        OnlyShowDueSubjectsCheckBox.DataBind();
    }

    public override void Save() {
        global::CymeVik.Business.Subjects.SubjectSearchParameters parameters = Entity;
        // Due needs the box to be both enabled and checked; e.g. with no current project the box
        // is disabled, and the search is All whatever its Checked state.
        parameters.SearchType = OnlyShowDueSubjectsCheckBox.Enabled && OnlyShowDueSubjectsCheckBox.Checked ? CymeVik.Business.Subjects.SubjectSearchType.Due : CymeVik.Business.Subjects.SubjectSearchType.All;
        // The text boxes are copied as typed, without trimming.
        parameters.ReferenceId = ReferenceIdText.Text;
        parameters.ProjectSpecificId = ProjectSpecificIdText.Text;
        parameters.FirstName = FirstNameText.Text;
        parameters.LastName = LastNameText.Text;
        // An empty date picker gives a null SelectedDate, which leaves that bound of the
        // enrollment range null.
        parameters.EnrollmentDateFrom = EnrollmentDateRangeFromDate.SelectedDate;
        parameters.EnrollmentDateTo = EnrollmentDateRangeToDate.SelectedDate;
    }

    /// <summary>
    /// Forwards the button's own sender and args to the Search listeners; with no listener nothing
    /// happens.
    /// </summary>
    protected void SearchButton_Click(object sender, EventArgs e) {
        if (Search != null) {
            Search(sender, e);
        }
    }

    /// <summary>
    /// Decides whether the project-specific id filter is offered. Without a current project, it is
    /// offered when any project the user can reach for this customer uses project-specific ids. For
    /// example, projects 4 and 7 where only 7 uses them give true, and no projects give false. With
    /// a current project, only that project's setting counts.
    /// </summary>
    protected bool AllowProjectSpecificIdFilter() {
        if (!ContextManager.Current.CurrentProjectId.HasValue) {
            IList<int> projects = CymeVikPrincipal.Current.SecurityContext.GetProjectIds(CustomerId);
            List<CymeVik.Core.Value.ProjectValue> projectValues = ProjectValueCache.GetValueList(projects);
            return projectValues.Where(pv => pv.UseProjectSpecificId).Count() > 0;
        }
        return ContextManager.Current.CurrentProject.UseProjectSpecificId;
    }
}

/// <summary>
/// Subjects_Controls_FilterSummary class.
/// </summary>
public class Subjects_Controls_FilterSummary : EntityUserControl<global::CymeVik.Business.Subjects.SubjectSearchParameters> {
    
    /// <summary>
    /// ClearSearchResultsButton control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Buttons.ImageLinkButton ClearSearchResultsButton;

    public event EventHandler<EventArgs> ClearResults;

    /// <summary>
    /// Clears the PerformSubjectSearch flag before raising ClearResults, so a handler that reads
    /// the flag already sees the search turned off.
    /// </summary>
    protected void ClearSearchResultsButton_Click(object sender, EventArgs e) {
        ContextManager.Current.PerformSubjectSearch = false;
        if (ClearResults != null) {
            ClearResults(sender, e);
        }
    }

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

/// <summary>
/// Subjects_Controls_IdentifyingAttributes class.
/// </summary>
public class Subjects_Controls_IdentifyingAttributes : UpdateEntityUserControl<Subject> {
    
    /// <summary>
    /// ReferenceId control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceId;
    
    /// <summary>
    /// FirstName control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstName;
    
    /// <summary>
    /// MiddleInitial control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MiddleInitial;
    
    /// <summary>
    /// LastName control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox LastName;

    /// <summary>
    /// Memo for ShowNameFields: null until the first read, then fixed for the life of this control
    /// instance.
    /// </summary>
    private bool? _showNameFields;

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// The reference id is always copied, untrimmed. The names are written only when ShowNameFields
    /// is true, so hidden name boxes never overwrite the subject's stored names.
    /// </summary>
    public override void Save() {
        Subject subject = Entity;
        subject.ReferenceId = ReferenceId.Text;
        if (ShowNameFields) {
            subject.FirstName = FirstName.Text;
            subject.MiddleInitial = MiddleInitial.Text;
            subject.LastName = LastName.Text;
        }
    }

    /// <summary>
    /// The duplicate lookup runs only when the trimmed id differs from both the current and the
    /// original reference id, so keeping or restoring the subject's own id never counts as a
    /// duplicate. For example, an original "S-01" entered as " S-01 " trims to a match and skips
    /// the lookup.
    /// </summary>
    public override bool Validate() {
        bool valid = true;
        string referenceId = ReferenceId.Text.Trim();
        if (Entity.ReferenceId != referenceId && Entity.OriginalReferenceId != referenceId
            && SubjectManager.DoesReferenceIdExist(CustomerId, referenceId)) {
            Page.Validators.Add(new FailedValidation("DuplicateReferenceId", new object[] { referenceId }));
            valid = false;
        }
        // A duplicate returns false at once, without running base.Validate and its checks; the
        // attributes editor below runs base.Validate even then.
        if (!valid) {
            return false;
        }
        return base.Validate();
    }

    /// <summary>
    /// Works out once per control whether the name boxes are used. It stays false when the
    /// customer's cached value hides inaccessible universal variables. Otherwise it becomes true as
    /// soon as any project where the user has SubjectManagement permission shows subject names;
    /// e.g. projects 2 and 6 with only 6 showing names give true. No such project, or no projects
    /// at all, gives false.
    /// </summary>
    protected bool ShowNameFields {
        get {
            if (_showNameFields.HasValue) {
                return _showNameFields.Value;
            }
            _showNameFields = false;
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
            if (!ServiceLocator<ICacheServices>.Instance.GetCustomerValue(CustomerId).HideInaccessibleUniversalVariables) {
                IList<int> projects = securityContext.GetProjectIds(CustomerId, UserPermission.SubjectManagement);
                List<CymeVik.Core.Value.ProjectValue> projectValues = ProjectValueCache.GetValueList(projects);
                foreach (CymeVik.Core.Value.ProjectValue projectValue in projectValues) {
                    if (projectValue.IsSubjectNameShown) {
                        _showNameFields = true;
                        break;
                    }
                }
            }
            return _showNameFields.Value;
        }
    }
}

/// <summary>
/// Subjects_Controls_Attributes class.
/// </summary>
public class Subjects_Controls_Attributes : UpdateEntityUserControl<Subject> {
    
    /// <summary>
    /// ReferenceId control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceId;
    
    /// <summary>
    /// ProjectSpecificIdText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectSpecificIdText;
    
    /// <summary>
    /// SiteDrop control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList SiteDrop;
    
    /// <summary>
    /// FirstNameText control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox FirstNameText;
    
    /// <summary>
    /// MiddleInitial control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MiddleInitial;
    
    /// <summary>
    /// LastName control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox LastName;
    
    /// <summary>
    /// AllowDoubleDataEntry control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllowDoubleDataEntry;

    /// <summary>
    /// Registers six identifying inputs in the data entry panel's VariableControls; the
    /// AllowDoubleDataEntry checkbox is not among them.
    /// </summary>
    public void AddVariableControlIds(global::CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel panel) {
        panel.VariableControls.Add(ReferenceId);
        panel.VariableControls.Add(ProjectSpecificIdText);
        panel.VariableControls.Add(SiteDrop);
        panel.VariableControls.Add(FirstNameText);
        panel.VariableControls.Add(MiddleInitial);
        panel.VariableControls.Add(LastName);
    }

    /// <summary>
    /// True only when the subject already allows double data entry and has a secondary encounter;
    /// &amp;&amp; skips the encounter lookup when the flag is false.
    /// </summary>
    protected bool DisableDoubleDataEntryCheckbox {
        get {
            return Entity.Enrollment.ProjectSubject.AllowDoubleDataEntry && DoesSubjectHaveSecondaryEncounter;
        }
    }

    /// <summary>
    /// Sites the user may pick: role assignments with SubjectManagement permission in this project
    /// that carry a site, reduced to the first one per site id. For example, sites 2, 2, 5 and null
    /// give two entries, for 2 and 5.
    /// </summary>
    protected IList<CymeVik.Common.Core.Security.UserRoleAssignment> Sites {
        get {
            return CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, Project.ProjectId, null, UserPermission.SubjectManagement)
                .Where(a => a.SiteId != null).GroupBy(a => a.SiteId).Select(g => g.First()).ToList();
        }
    }

    /// <summary>
    /// Writes the inputs onto the subject and its project subject, and the order of steps matters.
    /// The MRU update reads the old reference id before it is overwritten. The change-reason checks
    /// run after the site, project-specific id and double-entry flag are set, so they compare the
    /// new values with the originals.
    /// </summary>
    public override void Save() {
        CymeVik.Core.Value.ProjectValue project = Project;
        Subject subject = Entity;
        ProjectSubjectLegacy projectSubject = subject.Enrollment.ProjectSubject;
        // The MRU list is touched only when the id changed: the old id is removed and the new one
        // added.
        if (subject.ReferenceId != ReferenceId.Text) {
            SessionManager.UserPreference.RemoveReferenceIdFromSubjectMru(subject.ReferenceId);
            SessionManager.UserPreference.AddReferenceIdToSubjectMru(ReferenceId.Text);
        }
        subject.ReferenceId = ReferenceId.Text;
        IList<CymeVik.Common.Core.Security.UserRoleAssignment> projectRoles = subject.Enrollment.ProjectRoles;
        int siteId = TypeConvert.ChangeType<int>(SiteDrop.SelectedValue);
        // The site is set through SetSiteId with the user's project roles (which carry the site
        // codes) rather than by assigning SiteId directly.
        projectSubject.SetSiteId(siteId, projectRoles);
        projectSubject.ProjectSpecificId = ProjectSpecificIdText.Text;
        // When the project doesn't allow double data entry, the checkbox is ignored and the
        // subject's flag keeps its value.
        if (project.AllowDoubleDataEntry) {
            projectSubject.AllowDoubleDataEntry = AllowDoubleDataEntry.Checked;
        }
        // With change reasons on, a reason is set only for a field that now differs from its
        // original value; unchanged fields keep whatever reason they had.
        if (project.UseChangeReason) {
            if (projectSubject.SiteId != projectSubject.OriginalSiteId) {
                projectSubject.SiteIdChangeReason = "Why was site changed";
            }
            if (projectSubject.ProjectSpecificId != projectSubject.OriginalProjectSpecificId) {
                projectSubject.ProjectSpecificIdChangeReason = "Why was project id changed";
            }
            if (projectSubject.AllowDoubleDataEntry != projectSubject.OriginalAllowDoubleDataEntry) {
                projectSubject.AllowDoubleDataEntryChangeReason = "";
            }
        }
        // Names are copied unconditionally here, unlike the identifying-attributes editor, which
        // writes them only when ShowNameFields is true.
        subject.FirstName = FirstNameText.Text;
        subject.MiddleInitial = MiddleInitial.Text;
        subject.LastName = LastName.Text;
    }

    /// <summary>
    /// Runs both duplicate checks without stopping early, so a reference-id message and a
    /// project-specific-id message can appear together. Each lookup runs only when the trimmed
    /// input differs from both the current and the original value.
    /// </summary>
    public override bool Validate() {
        string referenceId = ReferenceId.Text.Trim();
        bool valid = true;
        if (Entity.ReferenceId != referenceId && Entity.OriginalReferenceId != referenceId
            && SubjectManager.DoesReferenceIdExist(CustomerId, referenceId)) {
            Page.Validators.Add(new FailedValidation("DuplicateReferenceId", new object[] { referenceId }));
            valid = false;
        }
        string projectSpecificId = ProjectSpecificIdText.Text.Trim();
        ProjectSubjectLegacy projectSubject = Entity.Enrollment.ProjectSubject;
        if (projectSubject.ProjectSpecificId != projectSpecificId && projectSubject.OriginalProjectSpecificId != projectSpecificId) {
            // The project-specific id must be unique within the project.
            if (ProjectSubjectManager.DoesProjectSpecificIdExist(projectSubject.ProjectId, projectSpecificId)) {
                Page.Validators.Add(new FailedValidation("DuplicateProjectSpecificId", new object[] { projectSpecificId }));
                valid = false;
            }
        }
        // On failure base.Validate still runs, so its own checks can add their messages next to
        // the duplicate ones, but its result is ignored and false is returned.
        if (!valid) {
            base.Validate();
            return false;
        }
        return base.Validate();
    }

    /// <summary>
    /// Read through the session's DataCache by
    /// EncounterDataLoaders.DoesSubjectHaveSecondaryEncounter, unlike the DataCache lookups used
    /// for the subject.
    /// </summary>
    private bool DoesSubjectHaveSecondaryEncounter {
        get {
            return SessionManager.DataCache.GetCachedObject<int, int, bool>(EncounterDataLoaders.DoesSubjectHaveSecondaryEncounter);
        }
    }

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

/// <summary>
/// Subjects_Controls_Mru class.
/// </summary>
public class Subjects_Controls_Mru : ListUserControl<UserPreference.SubjectMruObject> {
    
    /// <summary>
    /// ListView control.
    /// </summary>
    protected global::CymeVik.Web.UI.App_Code.MruListView ListView;

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Gives the base list control the MruListView declared above as the list view it works with.
    /// </summary>
    public override ListViewDecorator GetListView() {
        return ListView;
    }
}

/// <summary>
/// Subjects_Controls_ShowTreatment class.
/// </summary>
public class Subjects_Controls_ShowTreatment : EntityUserControl<Subject> {
    
    /// <summary>
    /// TreatementRow control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlTableRow TreatementRow;
    
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// The treatment row appears only after the click and is rebound then, so its bound values are
    /// evaluated only when it is shown. Every click, repeats included, records a treatment-name
    /// view for the user, the subject's project and the subject.
    /// </summary>
    protected void ShowTreatment_Click(object sender, EventArgs e) {
        TreatementRow.Visible = true;
        TreatementRow.DataBind();
        SubjectDataEntryManager.RecordTreatmentNameView(UserId, Entity.Enrollment.ProjectSubject.ProjectId, Entity.SubjectId);
    }
}

/// <summary>
/// Subjects_Controls_TimelineInterval class.
/// </summary>
public class Subjects_Controls_TimelineInterval : UserControl {

    /// <summary>
    /// Unlike the other controls here, this one derives from plain UserControl and has no entity.
    /// It holds the summary and encounter only in these two properties, which nothing in this class
    /// sets.
    /// </summary>
    public DataCollectionSummary DataCollectionSummary { get; set; }

    public IntervalEncounter IntervalEncounter { get; set; }

    protected void Page_Load(object sender, EventArgs e) {
    }
    
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
#pragma warning restore 1591
