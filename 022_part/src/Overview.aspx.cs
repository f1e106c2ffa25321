/*
 * Code-behind for a project overview page that shows the project's checklist, features, intervals,
 * medications, sites, subject reports, users, randomization settings and variable groups, each fed
 * by its own GetData method. Every list is read through the page's DataCache, so repeated reads
 * within its lifetime reuse one loaded object. Delete and copy handlers first change the stored
 * data through a manager. Then they either edit the cached object in place or remove its cache key
 * so the next GetData reloads it. Finally they rebind the affected list or the whole page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Preferences;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.UserControls.Intervals;
using CymeVik.Web.UI.UserControls.Medications;
using CymeVik.Web.UI.UserControls.Projects;
using CymeVik.Web.UI.UserControls.Status;
using CymeVik.Web.UI.UserControls.Users;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.UserControls.Sites;
using CymeVik.Web.UI.UserControls.SubjectReports;
using CymeVik.Web.UI.UserControls.Variables;
using CymeVik.Web.UI.UserControls.Randomizations;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.ProjectsNS.ReportTemplates;

public partial class Projects_Overview : OverviewEntityBasePage
{
    #region Public Properties

    /// <summary>
    /// Each read calls GetProject, so the project comes from the DataCache entry of the project
    /// loader rather than a field on the page.
    /// </summary>
    public Project Entity
    {
        get { return GetProject(); }
    }

    /// <summary>
    /// Takes the global parameters and sets the userType key to Customer, overriding any value
    /// already under that key.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["userType"] = UserType.Customer; // always only get the customer variables not the global ones.
        return parameters;
    }

    /// <summary>
    /// Reading this builds or reuses the cached variable group list and asks whether it holds a
    /// published encounter group that is not a placeholder row.
    /// </summary>
    protected bool CanCreateNewIntervals
    {
        get { return IsOneEncounterVariableGroupPublished; }
    }

    #endregion

    #region Private Variables

    /// <summary>
    /// Marks the placeholder rows that VariableGroupList_GetData adds per category, so code can
    /// tell them from groups stored in the project.
    /// </summary>
    private const int VariableGroupIdForCategories = -1;
    private const string ProjectUserListKey = "ProjectUserList";
    /// <summary>
    /// Casts each item to IVariableGroup, so every element passed in must implement it. Placeholder
    /// rows fail the first test even though they are built as published.
    /// </summary>
    private static Func<IReferenceableVariableGroup, Boolean> isOneEncounterVariableGroup = vg => ((IVariableGroup)vg).VariableGroupId != VariableGroupIdForCategories && ((IVariableGroup)vg).Category == VariableGroupCategory.Encounter && vg.IsPublished; //True if a none -1 one encounter variable group is in the data source. That is, there are user created Ones.
    public const string VariableGroupListDataCacheKey = "VariableGroupListDataCacheKey";

    #endregion

    #region CheckList

    /// <summary>
    /// Builds the validator once and stores it under ProjectChecklist. Later calls return that same
    /// validator for as long as the cache entry lives.
    /// </summary>
    protected ProjectValidator Checklist_GetData()
    {
        if (!DataCache.Contains("ProjectChecklist"))
        {
            var validator = new ProjectValidator(Entity);
            DataCache.AddCachedObject("ProjectChecklist", validator);
        }

        return DataCache.GetCachedObject<ProjectValidator>("ProjectChecklist");
    }

    #endregion

    #region Features

    protected Project Features_GetData()
    {
        return Entity;
    }

    #endregion

    #region Interval

    /// <summary>
    /// Removes the row from the in-memory Interval table and accepts changes first, so the cached
    /// project no longer lists it. Then it deletes the interval in the store and drops the cached
    /// variable group list so it is rebuilt on the next read.
    /// </summary>
    protected void Interval_DeleteItem(int entityId, object sender, EventArgs e)
    {
        var result = entityId;
        DataSetUtils.DeleteRowAndAcceptChanges(Entity.Interval, "IntervalId", result);
        IntervalManager.Delete(Entity.ProjectId.Value, result);

        DataCache.Remove(VariableGroupListDataCacheKey);
        IntervalList.ReDataBind();
    }

    protected List<IntervalDataSet.IntervalRow> IntervalList_GetData()
    {
        return Entity.Interval.ToList();
    }

    #endregion

    #region Medications

    /// <summary>
    /// Removes the medication from the project object, then saves the whole project with UpdateData
    /// before rebinding.
    /// </summary>
    protected void Medication_DeleteItem(int entityId, object sender, EventArgs e)
    {
        Entity.RemoveMedication(entityId);
        ProjectManager.UpdateData(SessionManager.AuthorizationContext.UserId, Entity, null);
        MedicationList.ReDataBind();
    }

    protected List<MedicationDataSet.MedicationRow> MedicationList_GetData()
    {
        return Entity.ProjectMedication.ToList();
    }

    #endregion

    #region Page Events

    /// <summary>
    /// Records this project as the current one in the user's preferences.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SessionManager.UserPreference.ProjectId = EntityId;

        // When the project does not use randomization but the saved active panel is the
        // randomization panel, the preference is set back to null.
        if (!Entity.UseRandomization
            && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, string.Empty) == RandomizationAttributes.ID)
        {
            SessionManager.UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, null);
        }

        MedicationList.NewLinkUrlCreator = PageLinks.Medications.Assign.UrlCreator();
    }

    #endregion

    #region Randomization Attributes

    protected RandomizationConfiguration RandomizationAttributes_GetData()
    {
        // Loads or reuses the configuration through the randomization loader key with the page's
        // cache parameters.
        return this.DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    }

    #endregion

    #region Sites

    protected List<SiteDataSet.SiteTableRow> SiteList_GetData()
    {
        return Entity.SitesTable.ToList();
    }

    #endregion

    #region SubjectReports

    /// <summary>
    /// Deletes the template in the store, then removes the same row from the cached dataset and
    /// accepts changes. The rebind then omits it without reloading the list.
    /// </summary>
    protected void SubjectReport_DeleteItem(int entityId, object sender, EventArgs e)
    {
        var result = entityId;
        SubjectReportTemplateManager.Delete(result);
        var templatesDataSet = DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList);

        DataSetUtils.DeleteRowAndAcceptChanges(templatesDataSet.SubjectReportTemplate, "SubjectReportTemplateId", result);
        SubjectReportList.ReDataBind();
    }

    /// <summary>
    /// Duplicates a subject report template by copying its editable content into a new template for
    /// the current project. The display name gets the localized copy suffix appended.
    /// </summary>
    protected void SubjectReportList_Copy(int entityid, object sender, EventArgs e)
    {
        var sourceTemplate = SubjectReportTemplateManager.SelectData(base.UserId, base.CustomerId, entityid);

        var templateForDuplicate = new SubjectReportTemplate(base.UserId, base.CustomerId, base.ProjectId.Value)
        {
            DisplayName = sourceTemplate.DisplayName + ApplicationContext.ResourceProvider.GetText(ResourceType.Common, "EntityCopySuffix"),
            TemplateForEditing = sourceTemplate.TemplateForEditing,
        };

        SubjectReportTemplateManager.UpdateData(templateForDuplicate);

        // Dropping the cached list makes SubjectReportList_GetData reload it, so the new copy
        // shows after the rebind.
        DataCache.Remove(SubjectReportDataLoaders.SubjectReportList);

        SubjectReportList.ReDataBind();
    }
    protected List<SubjectReportTemplateDataSet.SubjectReportTemplateRow> SubjectReportList_GetData()
    {
        var templatesDataSet = DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList);
        return templatesDataSet.SubjectReportTemplate.ToList();
    }

    #endregion

    #region VariableGroup

    /// <summary>
    /// The id is taken from data key index 1 of the clicked item and cast from Identity, not from
    /// the entityid argument.
    /// </summary>
    protected void VariableGroup_DeleteItem(int entityid, object sender, ListViewCommandEventArgs e)
    {
        var control = (ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>)sender;
        var listView = control.GetListView();
        var primaryKeys = (Identity)listView.GetDataKey<int>(e.Item, 1);
        var variableGroupId = (int)primaryKeys;

        // we have to remove all of the revisions and not just the current one since we are eventually
        // going to delete the variable group
        VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);

        // Removes the group from the control's own List in place, so the rebind shows the change
        // without a reload.
        List<VariableGroupLinkDataSet.VariableGroupRow> entities = control.List;
        entities.RemoveAll(vg => vg.VariableGroupId == variableGroupId);

        control.ReDataBind();
    }

    #endregion

    #region Variable Groups

    protected Project GetProject()
    {
        // Fetches the project through the project loader key; the extra true argument is passed to
        // GetCachedObject as is.
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project, true);
    }

    #endregion

    #region User

    /// <summary>
    /// On first use the list is loaded through the user loader and also stored under
    /// ProjectUserListKey. After that the loader key is present, so later calls read
    /// ProjectUserListKey directly.
    /// </summary>
    protected List<Users> UserList_GetData()
    {
        if (!this.DataCache.Contains(UsersDataLoaders.GetUserList))
        {
            var userlist = this.DataCache.GetCachedObject<int, int?, UserType, List<Users>>(UsersDataLoaders.GetUserList);
            DataCache.ReplaceCachedObject(ProjectUserListKey, userlist);
        }

        return DataCache.GetCachedObject<List<Users>>(ProjectUserListKey);
    }

    /// <summary>
    /// Removes the user from the project in the store, then drops the same user from the list under
    /// ProjectUserListKey.
    /// </summary>
    protected void User_DeleteItem(int entityId, object sender, EventArgs e)
    {
        UserManager.RemoveUserFromProject(ProjectId.Value, entityId);
        List<Users> users = DataCache.GetCachedObject<List<Users>>(ProjectUserListKey);
        users.RemoveAll(u => u.UserId == entityId);

        // reload the list component to refresh
        UserList.ReDataBind();
    }

    #endregion

    #region VariableGroup Attributes

    /// <summary>
    /// Builds the list from the project's variable groups plus three placeholder rows with id -1,
    /// one each for Subject, Interval and Encounter. The list is sorted by Category then
    /// DisplayOrder and cached. A project with two encounter groups yields five items, with each
    /// placeholder sorted among its own category.
    /// </summary>
    protected List<IReferenceableVariableGroup> VariableGroupList_GetData()
    {
        if (!DataCache.Contains(VariableGroupListDataCacheKey))
        {
            IList<IReferenceableVariableGroup> variableGroups
                = VariableGroupManager.GetAllVariableGroupsInProject(CustomerId, ProjectId.Value, true, false)
                    .Cast<IReferenceableVariableGroup>()
                    .ToList();

            // add the "categories" for each of the list views the user can create new variable groups in
            variableGroups.Add(new ReferenceableVariableGroup(
                VariableGroupIdForCategories,
                new Identity(VariableGroupIdForCategories),
                string.Empty,
                null,
                VariableGroupCategory.Subject,
                VariableGroupIdForCategories
                , true, 1, true, false));

            variableGroups.Add(new ReferenceableVariableGroup(
                VariableGroupIdForCategories,
                new Identity(VariableGroupIdForCategories),
                string.Empty,
                null,
                VariableGroupCategory.Interval,
                VariableGroupIdForCategories
                , true, 1, true, false));

            variableGroups.Add(new ReferenceableVariableGroup(
                VariableGroupIdForCategories,
                new Identity(VariableGroupIdForCategories),
                string.Empty,
                null,
                VariableGroupCategory.Encounter,
                VariableGroupIdForCategories
                , true, 1, true, false));

            variableGroups = LinqUtils.SortCollection(variableGroups, "Category,DisplayOrder").ToList();

            DataCache.AddCachedObject(VariableGroupListDataCacheKey, variableGroups);
        }

        return DataCache.GetCachedObject<List<IReferenceableVariableGroup>>(VariableGroupListDataCacheKey);
    }

    /// <summary>
    /// Deletes every revision of the group, drops the cached list and rebinds the whole page, not
    /// just one list.
    /// </summary>
    protected void VariableGroupList_Delete(int entityId, object sender, EventArgs e)
    {
        VariableGroupManager.DeleteAllRevisions(UserId, entityId);
        DataCache.Remove(VariableGroupListDataCacheKey);

        // reload the list component to refresh
        ReDataBind();
    }

    /// <summary>
    /// Clearing the cache key makes the next VariableGroupList_GetData rebuild the list, so the
    /// newly added group appears.
    /// </summary>
    protected void VariableGroupList_ItemAdded(object sender, EventArgs e)
    {
        DataCache.Remove(VariableGroupListDataCacheKey);

        // reload the list component to refresh
        ReDataBind();
    }

    private bool IsOneEncounterVariableGroupPublished
    {
        get
        {
            var variableGroups = VariableGroupList_GetData();
            var result = variableGroups.Any(isOneEncounterVariableGroup);
            return result;
        }
    }

    protected void VariableGroupList_ClearData()
    {
        DataCache.Remove(VariableGroupListDataCacheKey);
    }

    /// <summary>
    /// Looks up the group in the cached list by id, copies it into the project with the localized
    /// copy suffix, then clears and rebinds the list. SingleOrDefault expects at most one match,
    /// and all placeholder rows share id -1.
    /// </summary>
    protected void VariableGroupList_Copy(int entityId, object sender, EventArgs e)
    {
        var variableGroups = VariableGroupList_GetData();
        var variableGroup = variableGroups.Where(vg => ((IVariableGroup)vg).VariableGroupId == entityId).SingleOrDefault();

        var projectValue = ProjectCache.GetValue(ProjectId.Value);
        string copySuffix = ApplicationContext.ResourceProvider.GetText(ResourceType.Common, "CopySuffix");

        VariableGroupManager.CopyVariableGroup(UserId, CustomerId, projectValue, ((IVariableGroup)variableGroup).VariableGroupIdentity, ((IVariableGroup)variableGroup).Category, copySuffix);

        VariableGroupList_ClearData();
        VariableGroupList.ReDataBind();
    }

    #endregion
}
