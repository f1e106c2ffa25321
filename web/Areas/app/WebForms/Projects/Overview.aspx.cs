 /*
  * Backs a project overview page whose panels (checklist, features, intervals, medications,
  * randomization attributes, subject reports, variable groups and users) read their rows through
  * the matching *_GetData methods and change them through the *_DeleteItem, *_Delete and *_Copy
  * handlers. Most data lives in the page's DataCache, either under loader keys or under this
  * page's own keys. Each handler that changes data calls a manager or service first. It then
  * removes or edits the matching cache entry before rebinding, so the next *_GetData reads current
  * data. Page_Load stores the project in the user's preferences and clears a remembered active
  * panel that this project does not show.
  */
 using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using User = CymeVik.Business.Security.User;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.App.Projects.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

public partial class Projects_Overview : OverviewEntityBasePage
{
    #region Data Cache Keys
    /// <summary>
    /// Id given to the category placeholder rows in the variable group list;
    /// IsOneEncounterVariableGroupPublished skips rows with this id.
    /// </summary>
    private const int VariableGroupIdForCategories = -1;
    /// <summary>
    /// Page-local cache key for the project user list; User_DeleteItem edits the list stored here
    /// in place instead of reloading it.
    /// </summary>
    private const string ProjectUserListKey = "ProjectUserList";
    /// <summary>
    /// Key of the sorted variable group list, placeholders included. Interval_DeleteItem and the
    /// variable group handlers remove it so the list is rebuilt on its next read.
    /// </summary>
    public const string VariableGroupListDataCacheKey = "VariableGroupListDataCacheKey";
    #endregion

    #region Data Cache Handlers

    /// <summary>
    /// Uses the indexer rather than Add, so an existing userType entry in the global parameters is
    /// overwritten instead of throwing.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["userType"] = UserType.Normal;
        return parameters;
    }

    #endregion

    /// <summary>
    /// Hides the base member. It is true only when the variable group list holds a published
    /// Interval group, and reading it builds and caches that list if it is absent.
    /// </summary>
    protected new bool CanCreateNewIntervals => IsOneEncounterVariableGroupPublished;

    #region Controls

    #region Toolbar
    protected BackButton BackButton;
    protected ToolbarImageButton EditProjectButton;
    protected ToolbarImageButton DataManagementButton;
    protected ToolbarImageButton SubjectDataImportButton;
    protected ToolbarImageButton EditExpressrionButton;
    protected ToolbarImageButton PrintFormsButton;
    #endregion

    #region Buttons
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton IdentifyingSubjectsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton RandomizationAttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton FeaturesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableGroupsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectReportButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton UsersButton;
    #endregion

    protected ActivatableControlPanel ActivatableControlPanel;
    protected Projects_Controls_Attributes Attributes;
    protected IdentifyingSubjects IdentifyingSubjects;
    protected Randomizations_Controls_AttributesView RandomizationAttributes;
    protected Projects_Controls_FeaturesView Features;
    protected Projects_Controls_VariableGroupList VariableGroupList;
    protected Intervals_Controls_List IntervalList;
    protected Medications_Controls_List MedicationList;
    protected SubjectReports_Controls_List SubjectReportList;
    protected Users_Controls_ProjectList UserList;

    #endregion

    /// <summary>
    /// Not stored in a field: every read goes back to the DataCache through GetProject.
    /// </summary>
    public Project Entity
    {
        get { return GetProject(); }
    }

    /// <summary>
    /// The validator is built once under "ProjectChecklist", and later calls return that same
    /// instance until the entry is removed from the cache.
    /// </summary>
    protected ProjectValidator Checklist_GetData()
    {
        if (!DataCache.Contains("ProjectChecklist"))
        {
            ProjectValidator checklist = new ProjectValidator(Entity);
            DataCache.AddCachedObject("ProjectChecklist", checklist);
        }

        return DataCache.GetCachedObject<ProjectValidator>("ProjectChecklist");
    }

    protected Project Features_GetData()
    {
        return Entity;
    }

    /// <summary>
    /// Deletes the interval, drops the cached variable group list so it is rebuilt, then reloads
    /// the project's interval table before rebinding so IntervalList_GetData no longer returns the
    /// deleted row.
    /// </summary>
    protected void Interval_DeleteItem(int entityId, object sender, EventArgs e)
    {
        int projectId = Entity.ProjectId.Value;

        IntervalManager.Delete(projectId, entityId);

        DataCache.Remove(VariableGroupListDataCacheKey);

        Entity.Interval = IntervalManager.SelectProjectData(projectId);

        IntervalList.ReDataBind();

    }

    protected List<IntervalDataSet.IntervalRow> IntervalList_GetData()
    {
        return Entity.Interval.ToList();
    }

    /// <summary>
    /// Removes the medication from the project object and saves the whole project through the
    /// project service as the current user. No cache key is removed; the list rebinds from the
    /// changed Entity.
    /// </summary>
    protected void Medication_DeleteItem(int entityId, object sender, EventArgs e)
    {
        Entity.RemoveMedication(entityId);
        ServiceLocator<IProjectServices>.Instance.Update(CymeVikPrincipal.Current.UserId, Entity);
        MedicationList.ReDataBind();
    }

    protected List<MedicationDataSet.MedicationRow> MedicationList_GetData()
    {
        return Entity.ProjectMedication.ToList();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        SetProjectInUserPreferences(EntityId);

        // The remembered panel is reset when it names the medication list but the project does not
        // show medication info, or names randomization attributes but the project does not use
        // randomization.
        bool resetSelectedPanelForMedications = !Entity.IsMedicationInfoShown && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, string.Empty) == MedicationList.ID;
        bool resetSelectedPanelForRandomizations = !Entity.UseRandomization && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, string.Empty) == RandomizationAttributes.ID;

        if (resetSelectedPanelForMedications || resetSelectedPanelForRandomizations)
            SessionManager.UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, null);

        MedicationList.NewLinkUrlCreator = PageLinks.Medications.Assign.UrlCreator();
    }

    /// <summary>
    /// Only a change of project writes the preference. It also turns AllProjects off, so reloading
    /// the same project leaves AllProjects as it was.
    /// </summary>
    private void SetProjectInUserPreferences(int projectId)
    {
        if (SessionManager.UserPreference.ProjectId != projectId)
        {
            SessionManager.UserPreference.ProjectId = projectId;
            SessionManager.UserPreference.AllProjects = false;
        }
    }

    protected RandomizationConfiguration RandomizationAttributes_GetData()
    {
        return DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    }

    /// <summary>
    /// After the template is deleted, its row is removed from the cached dataset by its
    /// SubjectReportTemplateId, so the list updates without a reload. The cached project is also
    /// dropped so the next Entity read loads it again.
    /// </summary>
    protected void SubjectReport_DeleteItem(int entityId, object sender, EventArgs e)
    {
        SubjectReportTemplateManager.Delete(entityId);
        
        DataSetUtils.DeleteRowAndAcceptChanges(
            DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList).SubjectReportTemplate, 
            "SubjectReportTemplateId",
            entityId);

        DataCache.Remove(ProjectDataLoaders.Project);

        SubjectReportList.ReDataBind();
    }

    protected void SubjectReportList_Copy(int entityId, object sender, EventArgs e)
    {
        // The localized "EntityCopySuffix" label is passed to the copy service as the copy's name
        // text.
        var copyName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
        ServiceLocator<IReportTemplateServices>.Instance.Copy(UserId, entityId, copyName);
        // The cached list is dropped so the new copy appears when the list rebinds.
        DataCache.Remove(SubjectReportDataLoaders.SubjectReportList);
        SubjectReportList.ReDataBind();
    }

    protected List<SubjectReportTemplateDataSet.SubjectReportTemplateRow> SubjectReportList_GetData()
    {
        return DataCache
            .GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList)
            .SubjectReportTemplate.ToList();
    }

    protected void VariableGroup_DeleteItem(int entityId, object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        var list = (ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>)sender;
        // The group id comes from data key index 1 of the clicked item, not from entityId, and is
        // converted through Identity to int.
        Identity identity = (Identity)list.GetListView().GetDataKey<int>(e.Item, 1);
        int variableGroupId = (int)identity;

        VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);

        // Removes the rows from the list control's own List instead of removing
        // VariableGroupListDataCacheKey, as VariableGroupList_Delete does.
        list.List.RemoveAll((vg) => vg.VariableGroupId == variableGroupId);

        list.ReDataBind();
    }

    protected Project GetProject()
    {
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project, true);
    }

    /// <summary>
    /// When the loader's entry is missing, its list is copied under ProjectUserListKey with
    /// Replace, so an older copy is overwritten. All reads use the local key, which User_DeleteItem
    /// edits.
    /// </summary>
    protected List<User> UserList_GetData()
    {
        if (!DataCache.Contains(UsersDataLoaders.GetUserForProject))
        {
            var list = DataCache.GetCachedObject<int, int, List<User>>(UsersDataLoaders.GetUserForProject);
            DataCache.ReplaceCachedObject(ProjectUserListKey, list);            
        }
        return DataCache.GetCachedObject<List<User>>(ProjectUserListKey);
    }

    protected void User_DeleteItem(int entityId, object sender, EventArgs e)
    {
        UserManager.RemoveUserFromProject(ProjectId.Value, entityId);
        // Removes the user from the cached list in place, so rebinding shows the change without
        // another load.
        DataCache.GetCachedObject<List<User>>(ProjectUserListKey).RemoveAll((u) => u.UserId == entityId);
        UserList.ReDataBind();
    }

    protected List<IReferenceableVariableGroup> VariableGroupList_GetData()
    {
        if (!DataCache.Contains(VariableGroupListDataCacheKey))
        {
            // The list is built only when the cache key is missing. It stays cached until a
            // handler removes the key.
            var list = VariableGroupManager.GetAllVariableGroupsInProject(CustomerId, ProjectId.Value, true, false).Cast<IReferenceableVariableGroup>().ToList();
            
            // One placeholder per category, each with display order -1. After sorting by Category
            // then DisplayOrder, each placeholder comes first in its category: Interval groups
            // with orders 1 and 2 sort as -1, 1, 2.
            list.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), string.Empty, null, VariableGroupCategory.Subject, -1, true, 1, true, false, false));
            list.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), string.Empty, null, VariableGroupCategory.ProjectSubject, -1,  true, 1, true, false, false));
            list.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), string.Empty, null, VariableGroupCategory.Interval, -1, true, 1, true, false, false));


            list = LinqUtils
                .SortCollection(list, "Category,DisplayOrder")
                .ToList();
            
            // Add rather than Replace is safe here, because the Contains check above has just
            // shown that the key is absent.
            DataCache.AddCachedObject(VariableGroupListDataCacheKey, list);
        }
        return DataCache.GetCachedObject<List<IReferenceableVariableGroup>>(VariableGroupListDataCacheKey);
    }

    /// <summary>
    /// Example: a list holding only the three placeholders and one unpublished Interval group gives
    /// false. Adding one published Interval group makes it true.
    /// </summary>
    private bool IsOneEncounterVariableGroupPublished => VariableGroupList_GetData().Any((vg) => vg.VariableGroupId != VariableGroupIdForCategories && vg.Category == VariableGroupCategory.Interval && vg.IsPublished);

    /// <summary>
    /// Deletes every revision of the group and drops the cached list. It then rebinds the whole
    /// page rather than only the list, so values built from the list, such as
    /// CanCreateNewIntervals, are read again.
    /// </summary>
    protected void VariableGroupList_Delete(int entityId, object sender, EventArgs e)
    {
        VariableGroupManager.DeleteAllRevisions(UserId, entityId);
        DataCache.Remove(VariableGroupListDataCacheKey);
        ReDataBind();
    }


    /// <summary>
    /// Raised after a group is added; dropping the cache makes the page rebind with the new group
    /// included.
    /// </summary>
    protected void VariableGroupList_ItemAdded(object sender, System.EventArgs e)
    {
        DataCache.Remove(VariableGroupListDataCacheKey);
        ReDataBind();
    }

    protected void VariableGroupList_ClearData()
    {
        DataCache.Remove(VariableGroupListDataCacheKey);
    }

    protected void VariableGroupList_Copy(int entityId, object sender, EventArgs e)
    {
        // The group is looked up in the cached list. A missing id ends the copy without any
        // action, and SingleOrDefault throws if more than one row matches.
        var varGroupToCopy = VariableGroupList_GetData().SingleOrDefault((vg) => vg.VariableGroupId == entityId);

        if (varGroupToCopy == null)
        {
            return;
        }

        var project = ProjectValueCache.GetValue(ProjectId.Value);

        // The copy uses the found row's identity and category together with the cached project
        // value, then only the variable group list is cleared and rebound.
        VariableGroupManager.CopyVariableGroup(UserId, CustomerId, project, varGroupToCopy.VariableGroupIdentity, varGroupToCopy.Category);

        VariableGroupList_ClearData();

        VariableGroupList.ReDataBind();
    }
}
