/*
 * Edits a DataSet entity's name, output interval group, filter and enrolled-subjects flag. The
 * filter list and the output interval group list are each built once into DataCache with a "None"
 * row of id -1 at the top, and Save stores that -1 on the entity as null. The filter list is
 * queried for the entity's current output interval group. When the group changes, the handler
 * drops the cached filter list, saves the page values into the entity and rebinds, so the filter
 * list is rebuilt for the new group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

public partial class DataSets_Controls_Attributes : UpdateEntityUserControl<DataSet>
{
    /// <summary>
    /// DataCache keys for the two lists. The filter key is removed whenever the output interval
    /// group changes, so that list is queried again.
    /// </summary>
    private const string FilterDataCacheKey = "Filter";
    private const string OutputIntervalGroupDataCacheKey = "OutputIntervalGroup";
    /// <summary>
    /// Id of the prepended None rows; a selected value of -1 is stored on the entity as null.
    /// </summary>
    private const int FilterIdForNone = -1;
    private const int OutputIntervalGroupIdForNone = -1;

    #region Propeties

    public string FilterSelectedValue
    {
        get
        {
            var filterId = Entity.FilterId;
            if (filterId == null)
                return FilterIdForNone.ToString();

            // After a group change, the stored filter may not be in the new list, so the None id
            // is returned instead to keep the value one that the filter drop offers.
            var isInList = Filters.Any(f => f.FilterId == filterId.Value);
            if (!isInList)
                return FilterIdForNone.ToString();

            return filterId.ToString();
        }
    }

    public List<FilterDataSet.FilterRow> Filters
    {
        get
        {
            if (!DataCache.Contains(FilterDataCacheKey))
            {
                // The filters depend on Entity.OutputIntervalGroupId, which may be null. The
                // entity must already hold the group the user picked, which is why the change
                // handler calls Save before rebinding.
                FilterDataSet.FilterDataTable filterData = FilterManager.SelectListForOutputInterval(
                    ProjectId.Value, Entity.OutputIntervalGroupId);

                var filterList = filterData.ToList();
                // The None row is created by the table but inserted only into the list copy, at
                // index 0, so it shows first without being added to the table.
                FilterDataSet.FilterRow addNoneRow = filterData.NewFilterRow();
                addNoneRow.FilterId = FilterIdForNone;
                addNoneRow.FilterName = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, "None");
                filterList.Insert(0, addNoneRow);

                DataCache.AddCachedObject(FilterDataCacheKey, filterList);
            }

            return DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }

    public List<OutputIntervalDataSet.OutputIntervalGroupRow> OutputIntervalGroups
    {
        get
        {
            if (!DataCache.Contains(OutputIntervalGroupDataCacheKey))
            {
                OutputIntervalDataSet.OutputIntervalGroupDataTable outputIntervalGroupData = OutputIntervalManager.SelectGroupListData(ContextManager.Current.CurrentProjectId.Value);

                OutputIntervalDataSet.OutputIntervalGroupRow addNoneRow = outputIntervalGroupData.NewOutputIntervalGroupRow();
                addNoneRow.OutputIntervalGroupId = OutputIntervalGroupIdForNone;
                addNoneRow.IntervalGroupName = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, "None");

                var outputIntervalGroupList = outputIntervalGroupData.ToList();
                outputIntervalGroupList.Insert(0, addNoneRow);

                DataCache.AddCachedObject(OutputIntervalGroupDataCacheKey, outputIntervalGroupList);
            }

            return DataCache.GetCachedObject<List<OutputIntervalDataSet.OutputIntervalGroupRow>>(OutputIntervalGroupDataCacheKey);
        }
    }

    protected string WorkspaceName
    {
        get
        {
            if (Entity.WorkspaceId == null)
                return "";


            List<Workspace> list = DataCache.GetCachedObject<int, int, List<Workspace>>(
                    WorkspaceDataLoaders.WorkspaceList);

            Workspace workspace = list.Where(w => w.WorkspaceId == Entity.WorkspaceId).SingleOrDefault();
            return workspace.WorkspaceName;
        }
    }

    #endregion

    #region Eventing
    public override void Save()
    {
        Entity.DataSetName = NameText.Text;

        // Example: a selected value of "-1" becomes null, while "7" becomes group 7.
        int outputIntervalGroupId = OutputIntervalGroupDrop.SelectedValue.ChangeType<int>();
        Entity.OutputIntervalGroupId = (outputIntervalGroupId == OutputIntervalGroupIdForNone) ? null : (int?)outputIntervalGroupId;

        Entity.FilterId = FilterDrop.SelectedValue.ChangeType<int>();
        if (Entity.FilterId == FilterIdForNone)
        {
            Entity.FilterId = null;
        }

        Entity.IncludeOnlyEnrolledSubjects = IncludeOnlyEnrolledSubjectsCheckBox.Checked;
    }

    protected void OtuputIntervalGroupDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        //delete cached data, and save the changes we have already made on the page.
        DataCache.Remove(FilterDataCacheKey);
        Save();
        // Runs after the cache removal and Save, so the Filters getter finds no entry and queries
        // with the newly chosen group.
        ReDataBind();
    }

    #endregion
}
