/*
 * Drives data entry for one subject within a project. It loads the enrolled subject, builds an
 * adapter over the subject's variable data, open queries and a group-set expression, and caches
 * that adapter under a fixed key so each read works on the same instance. Saving first stores the
 * attributes panel, then checks that every changed value has a change reason. If any reason is
 * missing, a dialog asks for them; otherwise Persist writes the project subject, the variable data
 * and documents, and the subject with its new completion status. Subjects outside the current
 * project context are sent to the identity page, and the upgrade button swaps in an adapter over
 * freshly selected data.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web.UI;
using CymeVik.Business;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.QueryNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Dao;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Variables;
using CymeVik.Data.Xsd;
using Core = CymeVik.Web.UI.Core;
using DataLoaders = CymeVik.Web.UI.DataLoaders;

public partial class Subjects_Update : DataEntryUpdateBasePage<Subject>
{
    public Subjects_Update()
    {
        // OnSave calls ResetDirtyState itself, and only after Persist, so values stay dirty while
        // change reasons are still missing.
        ResetDirtyStateOnSave = false;
    }

    protected override IVariablePanelItemProvider ItemProvider
    {
        get
        {
            // The adapter is built only when the key is absent; later reads, including the casts
            // in Persist and UpgradeButton_Click, get the same cached instance until it is
            // replaced.
            if (!DataCache.Contains("DataEntryDataSetAdapter"))
            {
                var siteSubject = Entity.Enrollment.IsInProject;
                // ProjectId.Value throws when no project is set, so this page needs a project
                // context.
                int projectId = ProjectId.Value;
                int subjectId = Entity.SubjectId;

                var dataSet = SubjectDataEntryManager.GetData(CustomerId, projectId, subjectId, siteSubject);
                var adapter = new DataEntryDataSetAdapter(UserId, projectId, subjectId, dataSet);
                adapter.Queries = QueryManager.GetOpenProjectSubjectQueries(projectId, subjectId);
                adapter.Expressions.Add("ProjectExpression",
                                        DataEntryEntity.GetVariableGroupSetExpression(dataSet));

                DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
            }
            return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
        }
    }

    protected override CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanelControl
    {
        get { return DataEntryPanel; }
    }

    protected override Encounter Encounter
    {
        get { return null; }
    }

    protected override RefreshButton RefreshButton
    {
        get { return MyRefreshButton; }
    }

    protected override Subject Subject
    {
        get { return Entity; }
    }

    protected override BaseUserControl TableOfContentsControl => TableOfContents;

    protected System.Collections.Generic.IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites => SessionManager.AuthorizationContext.GetProjectRoles((int)ProjectId).GetProjectSitesForRole(CymeVik.Common.Core.Enums.SystemRole.SubjectManagement);

    protected string SubjectName
    {
        get
        {
            // Returns an empty string when the project hides subject names. Otherwise the parts
            // are joined with single spaces, so an empty or null middle initial gives two spaces,
            // e.g. "Ann  Lee".
            if (!ProjectValue.IsSubjectNameShown)
            {
                return "";
            }
            var entity = Entity;
            return entity.FirstName + " " + entity.MiddleInitial + " " + entity.LastName;

        }
    }

    public override bool OnSave()
    {
        // Attributes are saved only while shown, which TableOfContents_NewPage limits to page 1.
        if (Attributes.Visible)
        {
            Attributes.Save();
        }
        TableOfContents.ReDataBind();

        // The changed-value set is refreshed before the reason check, so edits from this postback
        // are counted.
        ChangedValueCollection.Update();
        if (!ChangedValueCollection.HasAllChangeReasons)
        {
            // Persist is not called on this path and the method still returns true; the values
            // remain dirty until the reasons are supplied.
            ShowDialog("ready", "_changeReasonDialog");
        }
        else
        {
            Persist();
            ResetDirtyState();
        }

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = Core.ContextManager.Current.GetGlobalParameters();
        // These extra keys join the global parameters used for cached loader lookups on this page,
        // such as the SubjectWithProjectData read in GetEntity.
        parameters.Add("includeUserInfo", false);
        parameters.Add("subjectId", EntityId);
        parameters.Add("usersProjectRoles", Core.ContextManager.Current.CurrentUsersProjectRoles);

        return parameters;
    }

    protected override Subject GetEntity()
    {
        var subjectFunc = DataLoaders.SubjectsDataLoaders.SubjectWithProjectData;
        // For a new entity a blank subject is placed in the cache under the loader key, so the
        // read below returns it instead of loading one.
        if (IsNewEntity(subjectFunc))
        {
            var newSubject = new Subject(CustomerId, UserId);
            DataCache.AddCachedObject(subjectFunc, newSubject);
        }
        var subject = DataCache.GetCachedObject<int, ProjectRoles, int, bool, Subject>(subjectFunc);

        // Is not a new entity but could not be found within the current
        // project context. redirect to update identity
        if (subject.Enrollment == null || subject.Enrollment.EnrollmentStatus == CymeVik.Common.Core.Enums.EnrollmentStatus.ChildCurrent)
        {
            // Removing this page from history first means going back skips it; null is returned
            // after the redirect is issued.
            Core.ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
            PageLinks.Subjects.UpdateIdentity.UrlCreator(EntityId.Value).Redirect();
            return null;
        }

        return subject;
    }

    protected override int SubjectId
    {
        get { return Entity.SubjectId; }
    }

    protected override void Persist()
    {
        if (ChangedValueCollection.HasAllChangeReasons)
        {
            // Reasons are copied into the provider before any data is written, so they are stored
            // together with the changed values.
            ChangedValueCollection.SetChangeReasonInProvider(ItemProvider);

            // Row 0 of the project subject table is written, so an empty table would throw here.
            ProjectSubjectManager.UpdateData(Entity.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);

            // Ids of groups that failed validation go to the manager with the data; it returns the
            // completion status stored on the enrollment below.
            var invalidVariableGroupIds = InvalidVariableGroups.Select(vg => vg.VariableGroupId).ToList();

            var entityDataSet = (DataEntryDataSetAdapter)ItemProvider;

            var documentInfoList = entityDataSet.GetDocumentInfoList();

            var dataCompletionStatus = SubjectDataEntryManager.UpdateSubjectVariableData(UserId, ProjectId.Value,
                Entity.SubjectId, ProjectValue.AreSubjectsScreened, invalidVariableGroupIds, entityDataSet.DataSet, entityDataSet.Queries, documentInfoList);
            // Documents are flushed from the adapter only after the data update has returned.
            entityDataSet.FlushDocuments();

            Entity.Enrollment.ProjectSubject.DataCompletionStatus = dataCompletionStatus;
            SubjectManager.UpdateData(Entity);

            if (DidHitSaveAndReturn)
            {
                // Save-and-return leaves for the overview; otherwise the change set is refreshed
                // and the attributes panel rebound for further editing.
                RedirectBackToOverviewPage();
            }

            ChangedValueCollection.Update();
            Attributes.ReDataBind();
        }
    }

    protected IVariablePanelItemProvider TableOfContents_GetData()
    {
        return ItemProvider;
    }

    protected void TableOfContents_NewPage(object sender, TableOfContentsEventArgs e)
    {
        // The attributes panel is shown only on page 1, and leaving page 1 saves it first so its
        // edits are kept while it is hidden.
        Attributes.Visible = e.PageNumber == 1;

        if (e.LastPageNumber == 1)
        {
            Attributes.Save();
        }

        BaseTableOfContents_NewPage(sender, e);
    }

    protected void UpgradeButton_Click(object sender, EventArgs e)
    {
        // The current adapter's data set is upgraded into newly selected data, and the cached
        // adapter is replaced, so ItemProvider returns the upgraded data from here on.
        var dataSet = SubjectVariableDAO.SelectData(CustomerId, ProjectId.Value, null, true);
        var entity = new DataEntryEntity(false, ((DataEntryDataSetAdapter)ItemProvider).DataSet);

        entity.Upgrade(Entity.SubjectId, ProjectId.Value, null, dataSet);

        var adapter = new DataEntryDataSetAdapter(UserId, ProjectId.Value, Entity.SubjectId, null, dataSet, null);

        DataCache.ReplaceCachedObject("DataEntryDataSetAdapter", adapter);

        // CanUpgrade is cleared on the cached entity; ForceDirty below marks the page as changed,
        // since the upgrade is written only by a later save.
        Entity.Enrollment.ProjectSubject.CanUpgrade = false;

        // The paging cache is cleared so the table of contents works out its pages again from the
        // new adapter.
        TableOfContents.ClearPagingVariableGroupCache();
        ReDataBind();
        ForceDirty();
    }

    private void Page_Load(object sender, EventArgs e)
    {
        // Page numbers reset to 1 only on first load, so postbacks keep the page being edited.
        if (!IsPostBack)
        {
            DataEntryPanel.PageNumber = 1;
            TableOfContents.PageNumber = 1;
        }

        // This runs on every request, so the attributes panel gets the data-entry panel's variable
        // controls each time.
        Attributes.AddVariableControlIds(DataEntryPanel);
    }
}
