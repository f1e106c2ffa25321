/*
 * Lets the user add column group-bys and aggregated items to a data view definition. The rows drop
 * lists the workspace export columns except the interval column. The aggregation drop is rebuilt
 * from the chosen row's variable type. The columns drop offers categorical and checkbox variables
 * not already used as a group-by at either level. Each add button appends a GroupByOutputVariable
 * or a DataViewItemDefinition to the entity, rebinds the affected lists and raises Changed. The
 * two lists of used ids are built from the entity on first access and reused for the rest of the
 * control instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

public partial class DataViews_Controls_ComponentSelector : EntityUserControl<DataViewDefinition>
{
    private const string AggregationMethodCount = "1";

    public event EventHandler<EventArgs> Changed;

    /// <summary>
    /// This is the full map from aggregation method key to display name, taken from the ListItem
    /// resources. RebindAggregationMethodList filters copies of it, and for numeric variables that
    /// are not group-bys it passes this same dictionary on unchanged.
    /// </summary>
    private readonly IDictionary<string, string> _allAggregationMethods =
                  ApplicationContext.ResourceProvider.GetList<string>(ResourceType.ListItem, "AggregationMethod");

    /// <summary>
    /// These are filled on demand by the two properties at the end of the class; null means not yet
    /// computed.
    /// </summary>
    private List<int> _outputVariableIdsUsedAsDataViewLevelGroupBys;
    private List<int> _outputVariableIdsUsedAsItemLevelGroupBys;

    protected DropDownList ColumnsDrop;
    protected CymeVik.Web.UI.Controls.Buttons.Button AddColumnButton;
    protected DropDownList RowsDrop;
    protected DropDownList AggregationMethodDrop;
    protected CymeVik.Web.UI.Controls.Buttons.Button AddItemButton;

    /// <summary>
    /// Each access goes through the data cache; the same loader also backs DesignTable,
    /// GroupByAttributes and Preview.
    /// </summary>
    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    public void ReDataBindColumns()
    {
        SetColumnGroupByVariableDataSource(ColumnsDrop);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // On postback, Load runs before control events, so the rows drop gets its data source back
        // before AddItemButton_Click or RowsDrop_SelectedIndexChanged read it.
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
    /// Non-numeric variables get only the entry keyed "1". Numeric variables already used as data
    /// view level group-bys get every method except "1". Other numeric variables get the full map.
    /// With no row selected, methods stays null, and that null is what gets passed to PopulateList.
    /// </summary>
    private void RebindAggregationMethodList()
    {
        IDictionary<string, string> methods = null;
        // Values in the rows drop are DataSetOutputVariableId values, as set up in ReDataBindRows.
        var dataSetOutputVariableId = TypeConvert.ChangeType<int?>(RowsDrop.SelectedValue);
        if (dataSetOutputVariableId != null)
        {
            var exportColumnDefinition = MetaData.GetColumnDefinitionByOutputVariableId(dataSetOutputVariableId.Value);
            if (exportColumnDefinition.VariableType.HasNumericValue() == false)
            {
                methods = new Dictionary<string, string>();
                var countMethodName = _allAggregationMethods["1"];
                methods.Add("1", countMethodName);
            }
            else
            {
                var usedAsDataViewLevelGroupBy =
                    OutputVariableIdsUsedAsDataViewLevelGroupBys.Contains(dataSetOutputVariableId.Value);
                if (usedAsDataViewLevelGroupBy)
                {
                    // The map is copied before removing "1" so the shared _allAggregationMethods
                    // stays complete for later rebinds.
                    methods = new Dictionary<string, string>(_allAggregationMethods);
                    methods.Remove("1");
                }
                else
                {
                    methods = _allAggregationMethods;
                }
            }
        }
        AggregationMethodDrop.Items.Clear();
        ResourceListUtils.PopulateList(AggregationMethodDrop, methods,
                                       ListItemSort.Display);
    }

    /// <summary>
    /// A column is left out only when both tests match: its EntityId is the Interval system
    /// variable and its type is IntervalValue. A column with the interval id but another entity
    /// type stays in the list.
    /// </summary>
    private void ReDataBindRows()
    {
        var rowDropSelectedValue = RowsDrop.SelectedValue;

        var orderedColumnDefinitions = from c in MetaData.Columns
                                       where c.EntityId != SystemVariableEnum.Interval.IntValue ||
                                       c.EntityType != DataSetExportableEntityType.IntervalValue
                                       select c;
        RowsDrop.DataSource = orderedColumnDefinitions;
        RowsDrop.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        RowsDrop.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;

        // The previous selection is reapplied before DataBind only if its id is still among the
        // new columns. A DropDownList throws on DataBind when SelectedValue names an item that is
        // not present.
        if (!string.IsNullOrEmpty(rowDropSelectedValue))
        {
            var selectedRowValue = int.Parse(rowDropSelectedValue);
            var columnDefinitionIds =
                (from c in orderedColumnDefinitions select c.DataSetOutputVariableId).Contains(selectedRowValue);
            if (columnDefinitionIds)
            {
                RowsDrop.SelectedValue = rowDropSelectedValue;
            }
        }

        RowsDrop.DataBind();
    }

    private void SetColumnGroupByVariableDataSource(DropDownList dropDown)
    {
        var columns = GetAvailableColumnGroupingVariables();
        dropDown.DataSource = columns;
        dropDown.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        dropDown.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;
        dropDown.DataBind();
    }

    /// <summary>
    /// The candidates are categorical and checkbox columns whose output variable id is in neither
    /// used-id list. The query is deferred and runs when the drop binds.
    /// </summary>
    private IEnumerable<ExportColumnDefinition> GetAvailableColumnGroupingVariables()
    {
        var gbTypes = MetaData.GetCategoricalAndCheckboxColumnDefinitions();
        var allUsableGroupBys = from c in gbTypes
                                where !OutputVariableIdsUsedAsDataViewLevelGroupBys.Contains(c.DataSetOutputVariableId) &&
                                      !OutputVariableIdsUsedAsItemLevelGroupBys.Contains(c.DataSetOutputVariableId)
                                select c;

        return allUsableGroupBys;
    }

    /// <summary>
    /// The group-by is added first, then the columns and aggregation lists are rebound, and Changed
    /// is raised last so listeners see the updated entity.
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
        var handler = Changed;
        if (handler != null) handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only the Column case reads its id and text from the columns drop. A Row group-by is added
    /// with no variable set. Any other type throws before anything reaches the entity.
    /// </summary>
    private void AddGroupBy(GroupByType type)
    {
        var groupByOutputVariable = new GroupByOutputVariable(type);
        switch (type)
        {
            case GroupByType.Column:
                groupByOutputVariable.DataSetOutputVariableId = TypeConvert.ChangeType<int>(ColumnsDrop.SelectedValue);
                groupByOutputVariable.DisplayName = ColumnsDrop.SelectedItem.Text;
                break;
            case GroupByType.Row:
                break;
            default:
                throw new NotImplementedException();
        }
        Entity.GroupByOutputVariableList.Add(groupByOutputVariable);
    }

    /// <summary>
    /// Builds one item from the selected row variable and aggregation method, then appends it to
    /// the entity's item list.
    /// </summary>
    protected void AddItemButton_Click(object sender, EventArgs e)
    {
        var dataSetOutputVariableId = TypeConvert.ChangeType<int>(RowsDrop.SelectedValue);
        var dataViewDefinition = Entity;

        var aggMethodType = AggregationMethodType.GetById(int.Parse(AggregationMethodDrop.SelectedValue));
        var item = DataViewItemDefinition.Create();
        item.DataSetOutputVariableId = dataSetOutputVariableId;
        // The new DisplayOrder is one past the current maximum, or 0 for the first item. For
        // example, existing orders 0 and 2 give 3, so gaps are kept rather than filled.
        item.DisplayOrder = dataViewDefinition.DataViewItemDefinitionList.Count == 0
                                ? 0
                                : dataViewDefinition.DataViewItemDefinitionList.Max(i => i.DisplayOrder) + 1;
        // Count items take the variable text as it is. Other methods are prefixed with the
        // method's string form, for example "<method> Age".
        if (aggMethodType == AggregationMethodType.Count)
        {
            item.DisplayName = RowsDrop.SelectedItem.Text;
        }
        else
        {
            item.DisplayName = string.Format("{0} {1}", aggMethodType, RowsDrop.SelectedItem.Text);
        }
        item.AggregationMethodType = aggMethodType;
        // A Count over a categorical or checkbox variable also gets an item-level group-by on that
        // same variable. Its DisplayOrder is the item's current group-by count, which is 0 for
        // this new item.
        if (aggMethodType == AggregationMethodType.Count)
        {
            var columnDefinitionByOutputVariableId = MetaData.GetColumnDefinitionByOutputVariableId(dataSetOutputVariableId);
            if (columnDefinitionByOutputVariableId.VariableType.IsCategorical() ||
                columnDefinitionByOutputVariableId.VariableType == VariableType.CHECKBOX)
            {
                var groupBy = new GroupByOutputVariable(GroupByType.Item);
                groupBy.DataSetOutputVariableId = dataSetOutputVariableId;
                groupBy.DisplayName = RowsDrop.SelectedItem.Text;
                groupBy.DisplayOrder = item.GroupByOutputVariableList.Count;
                item.GroupByOutputVariableList.Add(groupBy);
            }
        }
        dataViewDefinition.DataViewItemDefinitionList.Add(item);

        // Only the Count branch can add an item-level group-by, so only then are the column
        // choices rebound.
        if (aggMethodType == AggregationMethodType.Count)
        {
            ReDataBindColumns();
        }
        OnChanged();
    }

    protected void RowsDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        RebindAggregationMethodList();
    }

    /// <summary>
    /// These are the output variable ids in the entity's GroupByOutputVariableList. The list is
    /// built on first access and then returned as it is for the rest of this instance.
    /// </summary>
    private List<int> OutputVariableIdsUsedAsDataViewLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsDataViewLevelGroupBys == null)
            {
                var groupBys = Entity.GroupByOutputVariableList;
                List<int> groupByOutputVariableIds =
                    (from gb in groupBys select gb.DataSetOutputVariableId).ToList();

                _outputVariableIdsUsedAsDataViewLevelGroupBys = groupByOutputVariableIds;
            }
            return _outputVariableIdsUsedAsDataViewLevelGroupBys;
        }
    }

    /// <summary>
    /// These are the ids from every item's group-by list in Entity.Items, joined into one list.
    /// Duplicates are kept, which only matters for the Contains checks made against it.
    /// </summary>
    private List<int> OutputVariableIdsUsedAsItemLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsItemLevelGroupBys == null)
            {
                var OutputVariableIdsUsedAsItemLevelGroupBy = new List<int>();
                foreach (var item in Entity.Items)
                {
                    var groupBys = item.GroupByOutputVariableList;
                    var groupByOutputVariableIds = from gb in groupBys
                                                   select gb.DataSetOutputVariableId;
                    OutputVariableIdsUsedAsItemLevelGroupBy.AddRange(groupByOutputVariableIds);
                }
                _outputVariableIdsUsedAsItemLevelGroupBys = OutputVariableIdsUsedAsItemLevelGroupBy;
            }
            return _outputVariableIdsUsedAsItemLevelGroupBys;
        }
    }
}
