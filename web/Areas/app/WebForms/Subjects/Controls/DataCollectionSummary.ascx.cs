/*
 * Shows a subject's data collection summary as variable groups, either project-level or per
 * encounter, and lets the user sign or unsign groups through check boxes. The markup binding calls
 * GetVariableGroupClass for each cell's completion class and CanModifyIsSignedFlag to decide
 * whether signing can be changed. Validate checks the password typed into the ChangeReason control
 * against the user's stored hash. Save walks the visible check boxes, parses their ItemData and
 * sends the requested signed state to the project-subject or encounter services. EditMode survives
 * postbacks in ViewState, and Page_Load uses it to hide every icon button.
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
using CymeVik.Business.VariableGroups;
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
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;

/// <summary>
/// Subjects_Controls_DataCollectionSummary class.
/// </summary>
public class Subjects_Controls_DataCollectionSummary : UpdateEntityUserControl<DataCollectionSummary> {
    
    /// <summary>
    /// ChangeReason control.
    /// </summary>
    protected global::VariableGroups_Controls_SignChangeReason ChangeReason;
    
    /// <summary>
    /// Image1 control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Standard.Image Image1;
    
    /// <summary>
    /// PlaceHolder1 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
    
    /// <summary>
    /// Image2 control.
    /// </summary>
    protected global::CymeVik.Web.UI.Controls.Standard.Image Image2;
    
    /// <summary>
    /// HeaderListView control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ListView HeaderListView;
    
    /// <summary>
    /// RowsListView control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ListView RowsListView;

    public bool EditMode {
        get {
            // The null check is needed because the flag is only in ViewState after it has been set
            // once, so an unset control reads as false instead of failing to unbox.
            return ViewState["EditMode"] != null && (bool)ViewState["EditMode"];
        }
        set {
            ViewState["EditMode"] = value;
        }
    }

    public Subject Subject {
        get {
            // The subject comes from DataCache through the SubjectWithProjectData loader, not from
            // SubjectId, and Save reads it again for every check box.
            return DataCache.GetCachedObject<int, IList<CymeVik.Common.Core.Security.UserRoleAssignment>, int, bool, Subject>(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    public int SubjectId { get; set; }

    public override bool Validate() {
        var principal = CymeVik.Web.UI.Security.CymeVikPrincipal.Current;
        // The cached login result, looked up by session, portal and user, supplies the stored
        // hashed password for the comparison below.
        LoginResult loginResult = CymeVikWebApiCache.Instance.GetLoginResult(principal.Session.SessionId, principal.Session.PortalId, principal.UserId);
        // On a mismatch an "InvalidPassword" failure is added to the page validators and base
        // validation is skipped entirely.
        if (!PasswordHash.DoesPasswordMatch(ChangeReason.Password, loginResult.UserLogin.HashedPassword)) {
            Page.Validators.Add(new FailedValidation("InvalidPassword", new object[0]));
            return false;
        }
        return base.Validate();
    }

    public override void Save() {
        IList<global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox> checkBoxes =
            ControlUtils.FindAllControls<global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox>(RowsListView);
        int userId = UserId;
        string changeReason = ChangeReason.ChangeReason;
        foreach (global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox checkBox in checkBoxes) {
            // Hidden check boxes are skipped, so groups whose flag can't be changed are never
            // signed or unsigned here.
            if (!checkBox.Visible) {
                continue;
            }
            // ItemData holds either one id, such as "12" for project-level group 12, or two ids,
            // such as "12,34" for group 12 in encounter 34; anything after the second id is
            // ignored.
            string[] ids = checkBox.ItemData.Split(",".ToCharArray());
            int variableGroupId = TypeConvert.ChangeType<int>(ids[0]);
            if (ids.Length == 1) {
                SqlInt32 projectId = Subject.Enrollment.ProjectSubject.ProjectId;
                IProjectSubjectServices projectSubjectServices = ServiceLocator<IProjectSubjectServices>.Instance;
                // All of the subject's project-level statuses are fetched, narrowed to this group
                // with IsSigned set to the check box state, and sent back with the change reason.
                projectSubjectServices.SignOrUnSignVariableGroupStatuses(userId, projectId.Value, Subject.SubjectId, changeReason,
                    GetStatusesToSign(projectSubjectServices.GetVariableGroupStatuses(projectId.Value, Subject.SubjectId, null), variableGroupId, checkBox.Checked), null);
            } else {
                int encounterId = TypeConvert.ChangeType<int>(ids[1]);
                int projectId = Subject.Enrollment.ProjectSubject.ProjectId;
                // The encounter service needs the interval id, which is found from the encounter
                // id through the entity's interval encounter collection.
                int intervalId = Entity.IntervalEncounterCollection.GetIntervalEncounterByEncounterId(encounterId).IntervalId;
                IEncounterServices encounterServices = ServiceLocator<IEncounterServices>.Instance;
                encounterServices.SignOrUnSignVariableGroupStatuses(userId, projectId, Subject.SubjectId, encounterId, changeReason,
                    GetStatusesToSign(encounterServices.GetVariableGroupStatuses(projectId, intervalId, Subject.SubjectId, encounterId, null), variableGroupId, checkBox.Checked), null);
            }
        }
    }

    /// <summary>
    /// The stored statuses of the group, each set to the signed state the check box asks for.
    /// </summary>
    private static IList<DataEntryVariableGroupStatus> GetStatusesToSign(IEnumerable<DataEntryVariableGroupStatus> statuses, int variableGroupId, bool isSigned) {
        // Only statuses of the requested group are kept; if none match, an empty list is returned
        // and the service receives nothing to change.
        List<DataEntryVariableGroupStatus> statusesToSign = statuses.Where(status => status.VariableGroupId == variableGroupId).ToList();
        foreach (DataEntryVariableGroupStatus status in statusesToSign) {
            // The fetched status objects are changed in place, and those same objects are what the
            // caller sends to the sign service.
            status.IsSigned = isSigned;
        }
        return statusesToSign;
    }

    private void Page_Load(object sender, EventArgs e) {
        // This runs only on a postback while in edit mode; every IconButton anywhere in the
        // control is hidden then.
        if (IsPostBack && EditMode) {
            IList<global::CymeVik.Web.UI.Controls.Buttons.IconButton> buttons =
                ControlUtils.FindAllControls<global::CymeVik.Web.UI.Controls.Buttons.IconButton>(this);
            foreach (global::CymeVik.Web.UI.Controls.Buttons.IconButton button in buttons) {
                button.Visible = false;
            }
        }
    }

    protected string GetLabel(string resourceKey) {
        // Returns the label text for the resource key, used by the markup for captions.
        return ApplicationContext.ResourceProvider.GetText(ResourceType.Label, resourceKey, new object[0]);
    }

    protected string GetVariableGroupClass(int variableGroupId) {
        DataCompletionStatus status = Entity.GetProjectSubjectDataCompletionStatus(variableGroupId);
        // The CSS class is the completion status enum's name, so renaming an enum member changes
        // the class the markup emits.
        return status.ToString();
    }

    protected string GetVariableGroupClass(ListViewDataItem container) {
        // The container is an encounter cell in a nested list; two NamingContainer steps up lead
        // to the variable group row, whose DataItem is a DictionaryEntry keyed by group id.
        ListViewDataItem variableGroupItem = (ListViewDataItem)container.NamingContainer.NamingContainer;
        DictionaryEntry entry = (DictionaryEntry)variableGroupItem.DataItem;
        int variableGroupId = (int)entry.Key;
        IntervalEncounter encounter = (IntervalEncounter)container.DataItem;
        return Entity.GetEncounterDataCompletionStatus(encounter.EncounterId.Value, variableGroupId).ToString();
    }

    protected bool CanModifyIsSignedFlag(ListViewDataItem container, bool isProjectVariableGroup) {
        bool signable;
        bool signed;
        if (isProjectVariableGroup) {
            int variableGroupId = (int)((DictionaryEntry)container.DataItem).Key;
            signable = Entity.IsProjectSubjectVariableGroupSignable(variableGroupId);
            // A group is checked for being signed only when it is signable; otherwise signed stays
            // false.
            signed = signable && Entity.IsProjectSubjectVariableGroupSigned(variableGroupId);
        } else {
            ListViewDataItem variableGroupItem = (ListViewDataItem)container.NamingContainer.NamingContainer;
            int variableGroupId = (int)((DictionaryEntry)variableGroupItem.DataItem).Key;
            // Eval reads EncounterId from the item currently being data-bound, which is the
            // encounter cell.
            int encounterId = (int)Eval("EncounterId");
            signable = Entity.IsEncounterVariableGroupSignable(encounterId, variableGroupId);
            signed = signable && Entity.IsEncounterVariableGroupSigned(encounterId, variableGroupId);
        }
        if (!signable) {
            return false;
        }
        // A signed group needs the Unsigning role to change, an unsigned one needs Signing; either
        // role is checked for the current project and the subject's site.
        CymeVik.Common.Core.Enums.UserRole requiredRole = signed ? CymeVik.Common.Core.Enums.UserRole.Unsigning : CymeVik.Common.Core.Enums.UserRole.Signing;
        return AuthorizationUtils.HasAnyRole(ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId, requiredRole);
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
