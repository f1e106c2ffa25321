/*
 * Lets the user build a data view definition from the cached workspace export metadata. A rows
 * drop-down picks a variable, an aggregation drop-down picks how to summarise it, and a columns
 * drop-down picks a categorical or checkbox variable to group by. The add buttons append a
 * group-by or an item definition to Entity and then raise Changed so the host can redraw. Which
 * aggregation methods and column variables are offered depends on the group-bys already in Entity,
 * which are read through two lazily built id lists. DataBind fills all three lists, while a
 * visible postback rebuilds only the rows list in OnLoad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.MiscellaneousExports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

public partial class DataViews_Controls_ComponentSelector : EntityUserControl<DataViewDefinition>
{
    /// <summary>
    /// Key, in the AggregationMethod resource list, of the entry that is offered alone for
    /// non-numeric variables and withheld for variables already used as view-level group-bys.
    /// </summary>
    private const string AggregationMethodCount = "1";
    /// <summary>
    /// Full id-to-label map of aggregation methods, loaded once per control instance.
    /// RebindAggregationMethodList may hand this same dictionary to the drop-down, so the code here
    /// only reads it and never modifies it.
    /// </summary>
    private readonly IDictionary<string, string> _allAggregationMethods = ApplicationContext.ResourceProvider.GetList<string>(ResourceType.Custom, "AggregationMethod");

    public event EventHandler<EventArgs> Changed;

    /// <summary>
    /// Export metadata for the current workspace, taken from the data cache; every drop-down and
    /// column lookup in this control reads from it.
    /// </summary>
    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    public void ReDataBindColumns()
    {
        SetColumnGroupByVariableDataSource(ColumnsDrop);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // The rows list is rebuilt on every visible postback; ReDataBindRows keeps the posted
        // selection when that variable is still among the offered columns.
        if (IsPostBack && Visible)
        {
            ReDataBindRows();
        }

    }

    public override void DataBind()
    {
        base.DataBind();
        ReDataBindColumns();
        ReDataBindRows();
        RebindAggregationMethodList();
    }

    /// <summary>
    /// Fills the aggregation drop-down for the variable chosen in RowsDrop. A non-numeric variable
    /// gets only the count entry. A numeric variable already grouped at view level gets every entry
    /// except count, and any other numeric variable gets the whole list. With no row selected, the
    /// map passed to PopulateList stays null.
    /// </summary>
    private void RebindAggregationMethodList()
    {
        IDictionary<string, string> allowedAggregationMethods = null;

        var selectedDataSetOutputVariableId = TypeConvert.ChangeType<int?>(RowsDrop.SelectedValue);

        if (selectedDataSetOutputVariableId.HasValue)
        {
            var selectedColumnDef = MetaData.GetColumnDefinitionByOutputVariableId(selectedDataSetOutputVariableId.Value);

            if (!selectedColumnDef.VariableType.HasNumericValue())
            {
                allowedAggregationMethods = new Dictionary<string, string>();
                string value = _allAggregationMethods[AggregationMethodCount];
                allowedAggregationMethods.Add(AggregationMethodCount, value);
            }
            else
            {
                bool usedAsDataViewLevelGroupBy = OutputVariableIdsUsedAsDataViewLevelGroupBys.Contains(
                    selectedDataSetOutputVariableId.Value);
                if (usedAsDataViewLevelGroupBy)
                {
                    // The map is copied before the removal so the shared _allAggregationMethods
                    // keeps its count entry.
                    allowedAggregationMethods = new Dictionary<string, string>(_allAggregationMethods);
                    allowedAggregationMethods.Remove(AggregationMethodCount);

                }
                else
                {
                    allowedAggregationMethods = _allAggregationMethods;
                }
            }
        }

        // Old entries are cleared first so repeated rebinds do not pile up items.
        AggregationMethodDrop.Items.Clear();
        ResourceListUtils.PopulateList(AggregationMethodDrop, allowedAggregationMethods, ListItemSort.ValueAscending);
    }

    private void ReDataBindRows()
    {
        var selectedValue = RowsDrop.SelectedValue;
        // Hides only columns that are both the Interval system variable and a Measurement entity;
        // a column matching just one of the two conditions stays. The query is lazy and is
        // enumerated again below and again at DataBind.
        var availableColumns = MetaData.Columns.Where(
            c => c.EntityId != SystemVariableEnum.Interval.IntValue ||
                 c.EntityType != DataSetExportableEntityType.Measurement);
        RowsDrop.DataSource = availableColumns;
        RowsDrop.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        RowsDrop.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;

        // The previous selection is restored only if it is still offered. Setting SelectedValue
        // before DataBind lets the list apply it once its items are bound.
        if (!String.IsNullOrEmpty(selectedValue))
        {
            var intSelectedValue = int.Parse(selectedValue);

            var availableColumnIds = availableColumns.Select(c => c.DataSetOutputVariableId);
            if (availableColumnIds.Contains(intSelectedValue))
            {
                RowsDrop.SelectedValue = selectedValue;
            }
        }

        RowsDrop.DataBind();
    }

    private void SetColumnGroupByVariableDataSource(DropDownList dropDown)
    {
        var availableColumns = GetAvailableColumnGroupingVariables();
        dropDown.DataSource = availableColumns;
        dropDown.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        dropDown.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;
        dropDown.DataBind();
    }

    /// <summary>
    /// Offers categorical and checkbox variables that are not yet a group-by, either at view level
    /// or inside any item, so one variable is not grouped twice.
    /// </summary>
    private IEnumerable<ExportColumnDefinition> GetAvailableColumnGroupingVariables()
    {
        var categoricalVariables = MetaData.GetCategoricalAndCheckboxColumnDefinitions();
        var available = categoricalVariables.Where(
            c => !OutputVariableIdsUsedAsDataViewLevelGroupBys.Contains(c.DataSetOutputVariableId) &&
                 !OutputVariableIdsUsedAsItemLevelGroupBys.Contains(c.DataSetOutputVariableId));
        return available;
    }

    /// <summary>
    /// Adds the chosen column group-by, then refreshes the column choices and the aggregation
    /// methods, both of which depend on view-level group-bys, before notifying listeners.
    /// </summary>
    protected void AddColumnButton_Click(object sender, EventArgs e)
    {
        AddGroupBy(GroupByType.Column);
        ReDataBindColumns();
        RebindAggregationMethodList();
        OnChanged();
    }

    private void OnChanged()
    {
        if (Changed != null)
        {
            Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Only Column copies the selected variable's id and text into the new group-by. Row adds it
    /// without setting either, and any other type throws NotImplementedException.
    /// </summary>
    private void AddGroupBy(GroupByType type)
    {
        var groupBy = new GroupByOutputVariable(type);
        switch (type)
        {
            case GroupByType.Column:
                groupBy.DataSetOutputVariableId = TypeConvert.ChangeType<int>(ColumnsDrop.SelectedValue);
                groupBy.DisplayName = ColumnsDrop.SelectedItem.Text;
                break;

            case GroupByType.Row:
                break;

            default:
                throw new NotImplementedException();
        }

        Entity.GroupByOutputVariableList.Add(groupBy);
    }


    /// <summary>
    /// Builds an item from the selected row variable and aggregation method and appends it to the
    /// view. DisplayOrder is one past the current maximum, so orders 0 and 2 give 3; an empty list
    /// gives 0.
    /// </summary>
    protected void AddItemButton_Click(object sender, EventArgs e)
    {
        var dataSetOutputVariableId = TypeConvert.ChangeType<int>(RowsDrop.SelectedValue);
        var view = Entity;
        var aggregationMethodType = AggregationMethodType.GetById(int.Parse(AggregationMethodDrop.SelectedValue));

        var item = DataViewItemDefinition.Create();
        item.DataSetOutputVariableId = dataSetOutputVariableId;
        item.DisplayOrder = view.DataViewItemDefinitionList.Count == 0
                                ? 0
                                : view.DataViewItemDefinitionList.Max(i => i.DisplayOrder) + 1;
        // Count items are named after the variable alone, while other methods are prefixed using
        // the method's string form.
        if (aggregationMethodType == AggregationMethodType.Count)
        {
            item.DisplayName = RowsDrop.SelectedItem.Text;
        }
        else
        {
            item.DisplayName = string.Format("{0} {1}", aggregationMethodType, RowsDrop.SelectedItem.Text);
        }

        item.AggregationMethodType = aggregationMethodType;

        // A count over a categorical or checkbox variable also gets an item-level group-by on that
        // same variable, so the count is taken per category. Its DisplayOrder is the next position
        // in the item's own group-by list.
        if (aggregationMethodType == AggregationMethodType.Count)
        {
            var ecd = MetaData.GetColumnDefinitionByOutputVariableId(dataSetOutputVariableId);
            if (ecd.VariableType.IsCategorical() || ecd.VariableType == VariableType.CHECKBOX)
            {
                var groupBy = new GroupByOutputVariable(GroupByType.Item);
                groupBy.DataSetOutputVariableId = dataSetOutputVariableId;
                groupBy.DisplayName = RowsDrop.SelectedItem.Text;
                groupBy.DisplayOrder = item.GroupByOutputVariableList.Count;
                item.GroupByOutputVariableList.Add(groupBy);
            }
        }

        view.DataViewItemDefinitionList.Add(item);

        // Only count items can gain an item-level group-by, and
        // GetAvailableColumnGroupingVariables filters on those, so the columns are rebound only in
        // this case.
        if (aggregationMethodType == AggregationMethodType.Count)
        {
            ReDataBindColumns();
        }

        OnChanged();
    }

    protected void RowsDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        RebindAggregationMethodList();
    }

    #region Private Properties

    /// <summary>
    /// Ids of view-level group-by variables, built from Entity.GroupByOutputVariableList on first
    /// read and reused for the rest of the control's lifetime; duplicates are kept.
    /// </summary>
    private List<int> _outputVariableIdsUsedAsDataViewLevelGroupBys;

    private List<int> OutputVariableIdsUsedAsDataViewLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsDataViewLevelGroupBys == null)
            {
                var groupBys = Entity.GroupByOutputVariableList;
                var result = groupBys.Select(gb => gb.DataSetOutputVariableId).ToList();
                _outputVariableIdsUsedAsDataViewLevelGroupBys = result;
            }

            return _outputVariableIdsUsedAsDataViewLevelGroupBys;
        }
    }

    private List<int> _outputVariableIdsUsedAsItemLevelGroupBys;

    /// <summary>
    /// Ids of the group-by variables attached to each item in Entity.Items, concatenated into one
    /// list and cached in the same way as the view-level list.
    /// </summary>
    private List<int> OutputVariableIdsUsedAsItemLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsItemLevelGroupBys == null)
            {
                var ids = new List<int>();
                foreach (var item in Entity.Items)
                {
                    var groupBys = item.GroupByOutputVariableList;
                    var idsUsedForItem = groupBys.Select(gb => gb.DataSetOutputVariableId);
                    ids.AddRange(idsUsedForItem);
                }

                _outputVariableIdsUsedAsItemLevelGroupBys = ids;
            }

            return _outputVariableIdsUsedAsItemLevelGroupBys;
        }
    }

    #endregion
}
