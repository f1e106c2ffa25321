using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using OutputIntervalManager = CymeVik.Business.Managers.OutputIntervalManager;

/// <summary>
/// Upper-level user control used to maintain all the options of a data set.
/// </summary>
public partial class DataSets_Controls_Attributes : UpdateEntityUserControl<DataSet>
{
    /// <summary>
    /// The filter list depends on the data set's output interval group, so this key is removed
    /// whenever the group changes.
    /// </summary>
    private const string FilterDataCacheKey = "Filter";
    private const string OutputIntervalGroupDataCacheKey = "OutputIntervalGroup";

    // Hardcoded for the "None" option in the  filter drop-down list.
    private const int FilterIdForNone = -1;
    /// <summary>
    /// Stands for "None" in the output interval group drop-down; Save turns it back into null.
    /// </summary>
    private const int OutputIntervalGroupIdForNone = -1;

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;
    protected DropDownList OutputIntervalGroupDrop;
    protected DropDownList FilterDrop;
    protected CheckBox IncludeOnlyEnrolledSubjectsCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox CollapseCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseCodeCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ShowCategoricalVariableValueCheckBox;
    protected CymeVik.Web.UI.Controls.Standard.Label Label2;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ValidatedDataOnlyCheckBox;
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeSubjectsWithNoEncountersCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList EncountersToIncludeList;

    /// <summary>
    /// Update the current data table cache
    /// </summary>
    public override void ReDataBind()
    {
        base.ReDataBind();

        // Remove any previous options so that we don't accidentally add them more than once.
        this.EncountersToIncludeList.Items.Clear();
        this.EncountersToIncludeList.ForceDataBind();
    }


    /// <summary>
    /// Get the selected value of the filter drop list for binding purposes.
    /// </summary>
    public string FilterSelectedValue
    {
        get
        {
            // A null filter ID selects the "None" item.
            int? filterId =  this.Entity.FilterId;
            if (filterId == null)
            {
                return FilterIdForNone.ToString();
            }

            // A stored filter that is not in the list for the current output interval group falls
            // back to "None", so the drop-down is never given a value it does not contain.
            bool filterIdIsValid = this.Filters.Any(f => f.FilterId == filterId.Value);
            if (filterIdIsValid  == false)
            {
                return FilterIdForNone.ToString();    
            }

            return filterId.ToString();
        }
    }

    /// <summary>
    /// Get the list of project filters. Note that this list is cached in the view queue.
    /// </summary>
    public List<FilterDataSet.FilterRow> Filters
    {
        get
        {
            if (this.DataCache.Contains(FilterDataCacheKey) == false)
            {
                // Loaded for the data set's current output interval group; a cached list from an
                // earlier group stays in use until the key is removed.
                FilterDataSet.FilterDataTable filterDataTable = 
                    FilterManager.SelectListForOutputInterval(
                        ProjectId.Value,
                        this.Entity.OutputIntervalGroupId);
                
                List<FilterDataSet.FilterRow> filteredSorted = filterDataTable.ToList();
                // Sorted before "None" is added, so "None" stays first whatever its name.
                filteredSorted.Sort(FilterComparer);

                // add the include all filter
                FilterDataSet.FilterRow allFilterRow = filterDataTable.NewFilterRow();
                allFilterRow.FilterId = FilterIdForNone;
                allFilterRow.FilterName =
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "None");

                filteredSorted.Insert(0, allFilterRow);

                this.DataCache.AddCachedObject(FilterDataCacheKey, filteredSorted);
            }
            return this.DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }

    /// <summary>
    /// Get the list of project output interval groups. Note that this list is cached in the view queue.
    /// </summary>
    public List<OutputIntervalGroup> OutputIntervalGroups
    {
        get
        {
            if (this.DataCache.Contains(OutputIntervalGroupDataCacheKey) == false)
            {
                List<OutputIntervalGroup> outputIntervalGroups =
                    OutputIntervalManager.SelectGroupListData(ContextManager.Current.CurrentProjectId.Value);

                // add the "None" option
                OutputIntervalGroup noneIntervalGroup = new OutputIntervalGroup()
                    { OutputIntervalGroupId = OutputIntervalGroupIdForNone, IntervalGroupName = "None"};
                // "None" goes first; the other groups keep the order the manager returns.
                outputIntervalGroups.Insert(0, noneIntervalGroup);

                this.DataCache.AddCachedObject(OutputIntervalGroupDataCacheKey, outputIntervalGroups);
            }
            return this.DataCache.GetCachedObject<List<OutputIntervalGroup>>(OutputIntervalGroupDataCacheKey);
        }
    }           
    

    /// <summary>
    /// Gets the name of the workspace containing the dataset
    /// </summary>
    protected string WorkspaceName
    {
        get
        {
            // A data set with no workspace shows an empty name.
            if (Entity.WorkspaceId.HasValue == false)
            {
                return String.Empty;
            }
            
            var workspaceFunction = new Function<int, CymeVik.Business.Workspaces.Workspace>(WorkspaceManager.GetWorkspace);

            var workspace = this.DataCache.GetCachedObject(workspaceFunction, Entity.WorkspaceId.Value);

            return workspace.WorkspaceName;
        }
    }

    /// <summary>
    /// Save the attribute values from the UI into the current data set.
    /// </summary>
    public override void Save()
    {
        this.Entity.DataSetName = this.NameText.Text;

        // The output interval group and filter can be set through this control. 
        this.Entity.OutputIntervalGroupId = TypeConvert.ChangeType<int>(this.OutputIntervalGroupDrop.SelectedValue);
        // Map the -1 "None" sentinel back to null so the data set stores no group.
        this.Entity.OutputIntervalGroupId = 
            (this.Entity.OutputIntervalGroupId == OutputIntervalGroupIdForNone) 
                ? null : this.Entity.OutputIntervalGroupId;
        
        this.Entity.FilterId = TypeConvert.ChangeType<int>(this.FilterDrop.SelectedValue);
        // Same sentinel handling as the output interval group above.
        if (this.Entity.FilterId == FilterIdForNone)
        {
            this.Entity.FilterId = null;
        }

        this.Entity.IncludeOnlyEnrolledSubjects = IncludeOnlyEnrolledSubjectsCheckBox.Checked;

        this.Entity.CollapseIntervals = this.CollapseCheckBox.Checked;
        this.Entity.UseCodeForColumnName = this.UseCodeCheckBox.Checked;
        this.Entity.ShowCategoricalVariableValue = this.ShowCategoricalVariableValueCheckBox.Checked;
        
    
        this.Entity.ValidatedDataOnly = this.ValidatedDataOnlyCheckBox.Checked;
        this.Entity.IncludeSubjectsWithNoEncounters = this.IncludeSubjectsWithNoEncountersCheckBox.Checked;
        // Only the value "1" sets this; any other value, including no selection, stores false.
        this.Entity.OnlyIncludeEncountersThatOccurred = (this.EncountersToIncludeList.SelectedValue == "1");
    }
    

    /// <summary>
    /// Order matters: the filter cache is dropped, Save writes the new group ID into the entity,
    /// and ReDataBind then reloads filters for that group. A filter that is not valid for the new
    /// group then shows as "None".
    /// </summary>
    protected void OutputIntervalGroupDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Delete the possibly stale filter data cache, because we are changing the output interval.
        this.DataCache.Remove(FilterDataCacheKey);

        this.Save();
        this.ReDataBind();
    }

    /// <summary>
    /// Used to sort the filter list
    /// </summary>
    /// <param name="first">First element</param>
    /// <param name="second">Second element</param>
    /// <returns>Int value for comparison</returns>
    private static int FilterComparer(FilterDataSet.FilterRow first, FilterDataSet.FilterRow second)
    {
        // Ordinal comparison is case-sensitive and goes by character code, so "Zeta" sorts before
        // "alpha".
        return String.Compare(first.FilterName, second.FilterName, StringComparison.Ordinal);
    }  
}
