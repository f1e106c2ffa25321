/*
 * Code-behind for a project overview page. Its panels (checklist, features, variable groups,
 * intervals, medications, subject reports, users, randomization) each get their rows through a
 * *_GetData method backed by the page's DataCache, under either a loader key or a local string
 * key. The project itself comes from GetProject and is exposed as Entity, and several lists and
 * checks are derived from it. Delete and copy handlers first change stored data through a manager
 * class. They then either drop the matching cache entry, so the next GetData call reloads, or trim
 * the cached collection directly. Finally they call ReDataBind so the list redraws from the
 * updated cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Business.Medications;
using CymeVik.Business.Randomizers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectReportsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions.MessageInterpreter;
using CymeVik.Common.Core.Logging;
using CymeVik.Common.Core.Utils.StringParsers;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.Workflow;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.Utils;
using FullCalendar = Telerik.Web.UI.Calendar;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Data.Value;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Utils.Exceptions;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Controls.Input.DataLists;
using CymeVik.Web.UI.Navigation.Pages.WorkflowPages;
using CymeVik.Data.Xsd;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CymeVik.Business.Validators;
using CymeVik.Business.Encryption;
using CymeVik.Common.Core.Enums.Validation;
using CymeVik.Configuration;
using CymeVik.Web;
using System.Web.Security;
using CymeVik.Common.Core.Entity;
using CymeVik.Core.FileUtils;
using CymeVik.Core.Utils;
using CymeVik.Web.UI.Controls.Spinners;

public partial class Projects_Overview : OverviewEntityBasePage
{
    /// <summary>
    /// Id shared by the three category placeholder rows added in VariableGroupList_GetData;
    /// IsOneEncounterVariableGroupPublished filters on -1 to skip them.
    /// </summary>
    private const int VariableGroupIdForCategories = -1;
    /// <summary>
    /// Local cache key for the project user list; UserList_GetData fills it and User_DeleteItem
    /// edits the cached list in place.
    /// </summary>
    private const string ProjectUserListKey = "ProjectUserList";

    //shared cache of rogue data
    public const string VariableGroupListDataCacheKey = "VariableGroupListDataCacheKey";

    /// <summary>
    /// Every read goes through GetProject, so callers get whatever the DataCache holds under the
    /// project loader key rather than a field stored on the page.
    /// </summary>
    public Project Entity
    {
        get { return GetProject(); }
    }

    /// <summary>
    /// Adds userType = ProjectManager to the global parameters; the user list loader used in
    /// UserList_GetData is typed with a UserType argument, which lines up with this entry.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["userType"] = UserType.ProjectManager;
        return parameters;
    }

    /// <summary>
    /// True only once at least one real, non-placeholder Encounter variable group is published;
    /// reading it loads the variable group list if that list is not cached yet.
    /// </summary>
    protected bool CanCreateNewIntervals
    {
        get { return IsOneEncounterVariableGroupPublished; }
    }

    protected ProjectValidator Checklist_GetData()
    {
        // Builds the ProjectValidator once from the current project and caches it, so later calls
        // reuse that instance and do not reflect project edits until the key is removed.
        if (!DataCache.Contains("ProjectChecklist"))
        {
            ProjectValidator request = new ProjectValidator(Entity);
            DataCache.AddCachedObject("ProjectChecklist", request);
        }
        return DataCache.GetCachedObject<ProjectValidator>("ProjectChecklist");
    }

    protected Project Features_GetData()
    {
        return Entity;
    }

    protected void Interval_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // Drops the interval row from the cached project's Interval table so the page's copy
        // matches the database delete that follows.
        DataSetUtils.DeleteRowAndAcceptChanges(Entity.Interval, "IntervalId", entityId);
        IntervalManager.Delete(Entity.ProjectId.Value, entityId);
        
        // Dropping the variable group list cache makes the next VariableGroupList_GetData call
        // rebuild it from storage.
        DataCache.Remove(VariableGroupListDataCacheKey);
        IntervalList.ReDataBind();
    }

    //called by ActivatableControl
    protected List<IntervalDataSet.IntervalRow> IntervalList_GetData()
    {
        return Entity.Interval.ToList();
    }

    protected void Medication_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // Removes the medication from the cached project, then persists the whole project under
        // the current user so the removal is stored.
        Entity.RemoveMedication(entityId);
        ProjectManager.UpdateData(SessionManager.AuthorizationContext.UserId, Entity);

        MedicationList.ReDataBind();
    }

    //called by ActivatableControl
    protected List<MedicationDataSet.MedicationRow> MedicationList_GetData()
    {
        return Entity.ProjectMedication.ToList();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Remembers the opened project in the user preferences.
        SessionManager.UserPreference.ProjectId = EntityId;

        //deactivate medication panel if information not shown
        if (!Entity.IsMedicationInfoShown 
            && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "") == MedicationList.ID)
        {
            SessionManager.UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, null);
        }

        //deactivate randomizations panel if randomizations aren't turned on
        if (!Entity.UseRandomization
            && SessionManager.UserPreference.GetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, "") == RandomizationAttributes.ID)
        {
            SessionManager.UserPreference.SetValue<string>(ActivatableControlPanel.ActivatedPanelPreferenceId, null);
        }

        // Sets how the medication list builds its New link, using the Medications.Assign page
        // link.
        MedicationList.NewLinkUrlCreator = PageLinks.Medications.Assign.UrlCreator();
    }

    protected RandomizationConfiguration RandomizationAttributes_GetData()
    {
        // Randomization settings come straight from the cache under the randomization loader key;
        // nothing here checks UseRandomization, which Page_Load only uses to clear the stored
        // active panel.
        return DataCache.GetCachedObject<int, int, RandomizationConfiguration>(RandomizationDataLoaders.RandomizationConfiguration);
    }

    /// <summary>
    /// Deletes the template in storage first, then trims the cached dataset instead of reloading
    /// it, and redraws the list.
    /// </summary>
    protected void SubjectReport_DeleteItem(int entityId, object sender, EventArgs e)
    {
        SubjectReportTemplateManager.Delete(entityId);

        //still in cache so remove/dipose the row
        var dataSet = DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList);
        DataSetUtils.DeleteRowAndAcceptChanges(dataSet.SubjectReportTemplate, "SubjectReportTemplateId", entityId);

        SubjectReportList.ReDataBind();
    }

    protected void SubjectReportList_Copy(int entityid, object sender, EventArgs e)
    {
        var data = SubjectReportTemplateManager.SelectData(UserId, CustomerId, entityid);
        // The loaded template is copied, renamed with the localized EntityCopySuffix and saved
        // through UpdateData; for example, a template named Intake with a suffix of " (copy)"
        // would be stored as "Intake (copy)".
        var copy = data.Copy();
        //make the copy unique
        copy.DisplayName = data.DisplayName + ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "EntityCopySuffix");
        SubjectReportTemplateManager.UpdateData(copy);

        // Unlike the delete handler, the cache entry is dropped here so the new row is loaded on
        // rebind.
        DataCache.Remove(SubjectReportDataLoaders.SubjectReportList);
        SubjectReportList.ReDataBind();
    }

    //called by ActivatableControl
    protected List<SubjectReportTemplateDataSet.SubjectReportTemplateRow> SubjectReportList_GetData()
    {
        // Reads the subject report dataset from the cache by loader key and flattens its table to
        // a list for the control.
        var dataSet = DataCache.GetCachedObject<int, SubjectReportTemplateDataSet>(SubjectReportDataLoaders.SubjectReportList);
        return dataSet.SubjectReportTemplate.ToList();
    }

    protected void VariableGroup_DeleteItem(int entityid, object sender, ListViewCommandEventArgs e)
    {
        //called by activatable control
        var vgListControl = (ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>)sender;
        
        //get the variablegroupid from the datakeys collection
        //(as entity id id may not be first data key in the list)
        ListViewDecorator vgList = vgListControl.GetListView();
        // Data key index 1 of the clicked item holds the variable group Identity; it is cast to
        // Identity and then to int for the manager call.
        Identity variableGroupIdentity = (Identity)vgList.GetDataKey<int>(e.Item, 1);
        var variableGroupId = (int)variableGroupIdentity;
        // Every revision of the group is deleted, not only the one shown.
        VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);

        //remove item from cache
        var data = vgListControl.List;
        // Edits the control's bound List in place rather than dropping
        // VariableGroupListDataCacheKey, so no reload happens before the rebind.
        data.RemoveAll(vg => vg.VariableGroupId == variableGroupId);

        //need to refresh the list in order for the list template to "see" the item as deleted
        vgListControl.ReDataBind();
    }

    protected Project GetProject()
    {
        return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project, true);
    }

    protected List<Users> UserList_GetData()
    {
        if (!DataCache.Contains(UsersDataLoaders.GetUserList))
        {
            // When the user list loader key is absent from the cache, the list is loaded through
            // it and stored under ProjectUserListKey, which later reads and User_DeleteItem use.
            var users = DataCache.GetCachedObject<int, int?, UserType, List<Users>>(UsersDataLoaders.GetUserList);
            DataCache.ReplaceCachedObject(ProjectUserListKey, users);
        }

        return DataCache.GetCachedObject<List<Users>>(ProjectUserListKey);
    }

    protected void User_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // Removes the link in storage, then drops the user from the cached list in place, so the
        // rebind shows the user gone without a reload.
        UserManager.RemoveUserFromProject((int)ProjectId, (int)entityId);

        var data = DataCache.GetCachedObject<List<Users>>(ProjectUserListKey);
        data.RemoveAll(u => u.UserId == entityId);

        UserList.ReDataBind();
    }

    protected List<IReferenceableVariableGroup> VariableGroupList_GetData()
    {
        /*
         * The following is always tracked in the list even when not yet added to the Project/VariableGroupLink tables:
         *      Subject 
         *      Enrollment 
         *      Encounter 
         */

        if (!DataCache.Contains(VariableGroupListDataCacheKey))
        {
            // Loads the project's variable groups and views them through
            // IReferenceableVariableGroup so the placeholder rows can sit in the same list.
            IList<IReferenceableVariableGroup> data = VariableGroupManager.GetAllVariableGroupsInProject(CustomerId, (int)ProjectId, true, false)
                .Cast<IReferenceableVariableGroup>().ToList();

            //add rows for categories only (not groups)
            //id = -1 for all of the following (placeholders, really)
            //name/display are blank so CategorizedVariableGroupRowComparer.Compare has something to grab when called during "ReDataBind"
            data.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, (VariableGroupCategory)VariableGroupCategory.Subject, VariableGroupIdForCategories, true, 1, true, false, false));
            // All three placeholders share id -1 and differ only by category.
            data.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, (VariableGroupCategory)VariableGroupCategory.Enrollment, VariableGroupIdForCategories, true, 1, true, false, false));
            data.Add(new ReferenceableVariableGroup(VariableGroupIdForCategories, new Identity(VariableGroupIdForCategories), "", null, (VariableGroupCategory)VariableGroupCategory.Encounter, VariableGroupIdForCategories, true, 1, true, false, false));

            // Sorting by Category and then DisplayOrder after the placeholders are added places
            // each placeholder among the rows of its own category.
            data = data.SortCollection("Category,DisplayOrder");
            // Cached once; VariableGroupList_ItemAdded, VariableGroupList_Delete,
            // VariableGroupList_Copy and Interval_DeleteItem remove this key so the next call
            // rebuilds the list.
            DataCache.AddCachedObject(VariableGroupListDataCacheKey, data);
        }
        return DataCache.GetCachedObject<List<IReferenceableVariableGroup>>(VariableGroupListDataCacheKey);
    }

    protected void VariableGroupList_Delete(int entityId, object sender, EventArgs e)
    {
        // Deletes all revisions, drops the cached list and rebinds the whole page rather than just
        // the list control.
        VariableGroupManager.DeleteAllRevisions(UserId, (int)entityId);
        DataCache.Remove(VariableGroupListDataCacheKey);
        ReDataBind();
    }

    protected void VariableGroupList_ItemAdded(object sender, EventArgs e)
    {
        // After an add the cached list is stale, so it is dropped and the whole page rebinds.
        DataCache.Remove(VariableGroupListDataCacheKey);
        ReDataBind();
    }

    private bool IsOneEncounterVariableGroupPublished
    {
        get
        {
            var variableGroups = VariableGroupList_GetData();
            // The VariableGroupId != -1 test excludes the category placeholders, so the Encounter
            // placeholder never counts as a published group.
            bool anyPublishedOne = variableGroups
                .Any(vg => vg.VariableGroupId != -1 && vg.Category == VariableGroupCategory.Encounter && vg.IsPublished);
            return anyPublishedOne;
        }
    }

    protected void VariableGroupList_ClearData()
    {
        // Only clears the cache; the caller is responsible for rebinding.
        DataCache.Remove(VariableGroupListDataCacheKey);
    }

    protected void VariableGroupList_Copy(int entityId, object sender, EventArgs e)
    {
        var variableGroups = VariableGroupList_GetData();
        // Finds the group to copy by id in the cached list; SingleOrDefault expects at most one
        // match.
        var target = variableGroups.Where(vg => vg.VariableGroupId == entityId).SingleOrDefault();

        var project = ProjectValueCache.GetValue((int)ProjectId);
        var copySuffix = ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "CopySuffix");
        // Copies the group within the cached project value, passing its identity, its category and
        // the localized CopySuffix; the cached list is then cleared so the copy shows after the
        // rebind.
        VariableGroupManager.CopyVariableGroup(UserId, CustomerId, project, target.VariableGroupIdentity, target.Category, copySuffix);

        VariableGroupList_ClearData();
        VariableGroupList.ReDataBind();
    }
}
