/*
 * Loads a subject's project data entry, lets the user edit its attributes and variable groups, and
 * saves them with change reasons. GetEntity reads the subject from the data cache and sends
 * subjects not in the project to the identity page. ItemProvider builds one
 * DataEntryDataSetAdapter per data cache, and the table of contents, the save and the upgrade all
 * share it. OnSave first collects the attribute and table-of-contents edits. If every changed
 * value has a reason, it calls Persist, which writes the project subject, the variable data, the
 * documents and the completion status in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Documents;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

public class Subjects_Update : DataEntryUpdateBasePage<Subject> {

    protected ToolbarImageButton SaveAndReturnButton;
    protected ToolbarImageButton SaveAndContinueButton;
    protected RefreshButton MyRefreshButton;
    protected ToolbarImageButton RecalculateVariableGroupStatusesButton;
    protected ToolbarImageButton UpgradeButton;
    protected LinkButton PersistButton;
    protected VariableGroups_Controls_TableOfContents TableOfContents;
    protected Subjects_Controls_Attributes Attributes;
    protected DataEntryPanel DataEntryPanel;

    public Subjects_Update() {
        // OnSave resets the dirty state itself, and only after Persist succeeds, so edits stay
        // dirty while change reasons are missing or a concurrency error occurs.
        ResetDirtyStateOnSave = false;
    }

    protected bool IsUpdateable {
        get {
            // True only when the user holds SubjectManagement for this project at the subject's
            // own site.
            return AuthorizationUtils.HasAnyRole(ProjectId.Value, Subject.Enrollment.ProjectSubject.SiteId, new UserRole[] { UserRole.SubjectManagement });
        }
    }

    protected override IVariablePanelItemProvider ItemProvider {
        get {
            // The adapter is built once and then reused from the cache. UpgradeButton_Click
            // replaces it under the same key, so the key text must match in both places.
            if (!DataCache.Contains("DataEntryDataSetAdapter")) {
                bool isInProject = Entity.Enrollment.IsInProject;
                int projectId = ProjectId.Value;
                int subjectId = Entity.SubjectId;
                VariableDataEntryDataSet dataSet = SubjectDataEntryManager.GetData(UserId, CustomerId, projectId, subjectId, isInProject, false);
                DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(projectId, subjectId, dataSet);
                // The expression is computed from the same data set the adapter wraps and is
                // registered under the name "ProjectExpression".
                adapter.Expressions.Add("ProjectExpression", DataEntryEntity.GetVariableGroupSetExpression(dataSet));
                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    protected override DataEntryPanel DataEntryPanelControl {
        get { return DataEntryPanel; }
    }

    protected override Encounter Encounter {
        get { return null; }
    }

    protected override RefreshButton RefreshButton {
        get { return MyRefreshButton; }
    }

    protected override Subject Subject {
        get { return Entity; }
    }

    protected override BaseUserControl TableOfContentsControl {
        get { return TableOfContents; }
    }

    protected override int SubjectId {
        get { return Entity.SubjectId; }
    }

    protected IList<NameValue<int>> Sites {
        get {
            List<NameValue<int>> sites = new List<NameValue<int>>();
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
            foreach (UserRoleAssignment assignment in securityContext.GetRoleAssignments(CustomerId, ProjectId, null, new UserPermission[] { UserPermission.SubjectManagement })) {
                sites.Add(new NameValue<int>(assignment.SiteName, assignment.SiteId.Value));
            }
            return sites;
        }
    }

    protected string SubjectName {
        get {
            // Returns an empty string when the project hides names. Otherwise the parts are joined
            // with single spaces, so an empty middle initial yields "Ann  Lee" with two spaces.
            if (!ProjectValue.IsSubjectNameShown)
                return "";
            Subject subject = Entity;
            return subject.FirstName + " " + subject.MiddleInitial + " " + subject.LastName;
        }
    }

    public override bool OnSave() {
        if (Attributes.Visible)
            Attributes.Save();
        TableOfContents.ReDataBind();
        ChangedValueCollection.Update();
        // When any change lacks a reason, the dialog is shown and nothing is persisted. The method
        // still returns true, and the dirty state is kept.
        if (!ChangedValueCollection.HasAllChangeReasons) {
            ShowDialog("ready", "_changeReasonDialog", null, false);
        } else {
            // Persist returns false on a conflict or concurrency error. Returning here skips
            // ResetDirtyState.
            if (!Persist())
                return false;
            ResetDirtyState();
        }
        return true;
    }

    protected override IDictionary GetDataCacheParameters() {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("includeUserInfo", false);
        parameters.Add("subjectId", EntityId);
        parameters.Add("usersProjectRoles", ContextManager.Current.CurrentUsersProjectRoles);
        return parameters;
    }

    protected override Subject GetEntity() {
        // The loader delegate serves as the cache key for both storing and reading the subject.
        Function<int, IList<UserRoleAssignment>, int, bool, Subject> loader = SubjectsDataLoaders.SubjectWithProjectData;
        // For a new entity, a blank Subject is placed in the cache under the loader key, so the
        // read below returns it instead of loading one.
        if (IsNewEntity(loader)) {
            Subject newSubject = new Subject(CustomerId, UserId);
            DataCache.AddCachedObject(loader, newSubject);
        }
        Subject subject = DataCache.GetCachedObject<int, IList<UserRoleAssignment>, int, bool, Subject>(loader);
        // With no enrollment or a NotInProject status, the page removes itself from history so
        // that going back skips it, then redirects and returns null.
        if (subject.Enrollment == null || subject.Enrollment.EnrollmentStatus == EnrollmentStatus.NotInProject) {
            ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
            Response.Redirect(MvcPageLinks.SubjectUpdateIdentity.GetUrl(EntityId.Value));
            return null;
        }
        return subject;
    }

    protected override bool Persist() {
        // Without all change reasons, Persist writes nothing and still reports success.
        if (ChangedValueCollection.HasAllChangeReasons) {
            ChangedValueCollection.SetChangeReasonInProvider(ItemProvider);
            ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
            // The ids of invalid variable groups are passed to the manager along with the data
            // set.
            IList<int> invalidVariableGroupIds = InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();
            DataEntryDataSetAdapter adapter = (DataEntryDataSetAdapter)ItemProvider;
            IList<DataEntryDocument> documents = adapter.GetDocumentInfoList();
            DataCompletionStatus completionStatus;
            try {
                // The returned completion status is stored on the project subject once the
                // documents are flushed.
                completionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(UserId, ProjectId.Value, Entity.SubjectId, ProjectValue.AreSubjectsScreened, invalidVariableGroupIds, adapter.DataSet, documents, false);
            } catch (CymeVikException ex) {
                // Conflict and concurrency errors become a validation message and a false result.
                // Any other error is rethrown unchanged.
                if (ex.Error.ErrorDefinition.Type == ErrorType.Conflict || ex.Error.ErrorDefinition.Type == ErrorType.Concurrency) {
                    Validators.Add(new FailedValidation(new ValidationMessage(ErrorCode.DataEntryConcurrecyError)));
                    return false;
                }
                throw;
            }
            // Documents are flushed only after the variable data update has succeeded without an
            // exception.
            adapter.FlushDocuments();
            Entity.Enrollment.ProjectSubject.DataCompletionStatus = completionStatus;
            SubjectManager.UpdateData(Entity);
            if (DidHitSaveAndReturn)
                RedirectBackToOverviewPage();
            ChangedValueCollection.Update();
            Attributes.ReDataBind();
        }
        return true;
    }

    protected IVariablePanelItemProvider TableOfContents_GetData() {
        return ItemProvider;
    }

    protected void TableOfContents_NewPage(object sender, TableOfContentsEventArgs e) {
        // Attributes are shown only on page 1. Leaving page 1, for example moving to page 3 with
        // LastPageNumber 1, saves them first so their edits are kept.
        Attributes.Visible = e.PageNumber == 1;
        if (e.LastPageNumber == 1)
            Attributes.Save();
        BaseTableOfContents_NewPage(sender, e);
    }

    protected void UpgradeButton_Click(object sender, EventArgs e) {
        // Upgrade data is selected for the project without a subject id, then applied to the
        // current data set for this subject.
        VariableDataEntryDataSet upgradeData = SubjectVariableDAO.SelectData(null, CustomerId, ProjectId.Value, null, true, false);
        DataEntryEntity dataEntryEntity = new DataEntryEntity(false, ((DataEntryDataSetAdapter)ItemProvider).DataSet);
        dataEntryEntity.Upgrade(Entity.SubjectId, ProjectId.Value, null, upgradeData);
        DataEntryDataSetAdapter adapter = new DataEntryDataSetAdapter(ProjectId.Value, Entity.SubjectId, null, upgradeData, null);
        // The upgraded adapter replaces the cached one, so later ItemProvider calls and saves use
        // it.
        DataCache.ReplaceCachedObject("DataEntryDataSetAdapter", adapter);
        Entity.Enrollment.ProjectSubject.CanUpgrade = false;
        // The paging cache is cleared so the table of contents recomputes its pages from the new
        // adapter.
        TableOfContents.ClearPagingVariableGroupCache();
        ReDataBind();
        // The page is forced dirty because the upgrade changed data that has not been saved yet.
        ForceDirty();
    }

    private void Page_Load(object sender, EventArgs e) {
        // Only the first request starts both the panel and the table of contents at page 1;
        // postbacks keep their current pages.
        if (!IsPostBack) {
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }
        // This runs on every request, including postbacks.
        Attributes.AddVariableControlIds(DataEntryPanel);
    }
}
