/*
 * Lets a user build a data view definition by adding column group-bys and aggregated items to the
 * bound Entity. Column metadata for the workspace comes from the data cache. The rows dropdown
 * lists every column except the Interval system variable. The columns dropdown lists categorical
 * and checkbox columns not yet used as group-bys at data-view or item level. Choosing a row
 * variable refilters the aggregation methods through FilterAggregationMethods, and each add button
 * changes Entity, rebinds the dropdowns that depend on it and raises Changed for the host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Utils;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

public partial class DataViews_Controls_ComponentSelector : EntityUserControl<DataViewDefinition>
{
    /// <summary>
    /// Backs OutputVariableIdsUsedAsDataViewLevelGroupBys; filled on first read and then kept for
    /// the rest of the request.
    /// </summary>
    private List<int> _outputVariableIdsUsedAsDataViewLevelGroupBys;
    /// <summary>
    /// Backs OutputVariableIdsUsedAsItemLevelGroupBys, filled on first read in the same way.
    /// </summary>
    private List<int> _outputVariableIdsUsedAsItemLevelGroupBys;
    /// <summary>
    /// Display names of the aggregation methods keyed by method id as text;
    /// FilterAggregationMethods builds its subsets from copies of this.
    /// </summary>
    readonly IDictionary<string, string> _allAggregationMethods = ResourceContext.ResourceProvider.GetList<string>(ResourceType.EntityList, "AggregationMethod");
    /// <summary>
    /// Read through DataCache on every access rather than held in a field.
    /// </summary>
    protected DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
        }
    }
    /// <summary>
    /// Raised after an add changes Entity; Design has a handler, ComponentSelector_Changed, that
    /// rebinds its table.
    /// </summary>
    public event EventHandler<EventArgs> Changed;    

    public void ReDataBindColumns()
    {
        SetColumnGroupByVariableDataSource(ColumnsDrop);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // On postback the rows dropdown is rebound from current metadata before the event handlers
        // that read RowsDrop run, keeping the posted selection when it is still listed.
        if (IsPostBack && Visible)
        {
            ReDataBindRows();
        }
    }

    /// <summary>
    /// The aggregation list is bound last because it reads the row variable selected by
    /// ReDataBindRows.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();
        ReDataBindColumns();
        ReDataBindRows();
        RebindAggregationMethodList();
    }

    private void RebindAggregationMethodList()
    {
        IDictionary<string, string> dictionary = null;
        // With no row variable selected there is no id, and dictionary stays null when passed to
        // PopulateList.
        int? outputVariableId = TypeConvert.ChangeType<int?>(RowsDrop.SelectedValue);
        if (outputVariableId.HasValue)
        {
            dictionary = FilterAggregationMethods(outputVariableId.Value, MetaData, _allAggregationMethods, OutputVariableIdsUsedAsDataViewLevelGroupBys);
        }
        // Cleared first so methods from a previously selected row variable are not left beside the
        // new list.
        AggregationMethodDrop.Items.Clear();
        ResourceListUtils.PopulateList(AggregationMethodDrop, dictionary, ListItemSort.Value);
    }

    /// <summary>
    /// Picks the aggregation methods allowed for one output variable. Non-numeric variables get
    /// Count only, numeric variables already used as data-view-level group-bys lose Count and
    /// CountAndPercent, and other numeric variables start from the full set. Non-categorical
    /// variables then also lose CountAndPercent and Percent. Example: a numeric, non-categorical
    /// variable not used as a group-by keeps every method except CountAndPercent and Percent. It is
    /// static and takes all inputs as arguments, so it reads no control state.
    /// </summary>
    public static IDictionary<string, string> FilterAggregationMethods(int outputVariableId, DataSetExportMetaData metaData, IDictionary<string, string> allAggregationMethods,
        IList<int> outputVariableIdsUsedAsDataViewLevelGroupBys)
    {
        ExportColumnDefinition columnDefinitionByOutputVariableId = metaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
        IDictionary<string, string> dictionary;
        // Key form of the Count id, used both to look up its display name and to remove it.
        var countId = AggregationMethodType.Count.Id.ToString();
        if (!columnDefinitionByOutputVariableId.VariableType.HasNumericValue())
        {
            dictionary = new Dictionary<string, string>();
            var count = allAggregationMethods[countId];
            dictionary.Add(countId, count);
        }
        else if (outputVariableIdsUsedAsDataViewLevelGroupBys.Contains(outputVariableId))
        {
            dictionary = new Dictionary<string, string>(allAggregationMethods);
            dictionary.Remove(countId);
            dictionary.Remove(AggregationMethodType.CountAndPercent.Id.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            // A copy is made so the removals below leave the passed dictionary as it is.
            dictionary = new Dictionary<string, string>(allAggregationMethods);
        }
        // Runs after every branch, so the Count-only dictionary passes through too; removing a key
        // that is not present leaves a Dictionary unchanged.
        if (!columnDefinitionByOutputVariableId.VariableType.IsCategorical())
        {
            dictionary.Remove(AggregationMethodType.CountAndPercent.Id.ToString(CultureInfo.InvariantCulture));
            dictionary.Remove(AggregationMethodType.Percent.Id.ToString(CultureInfo.InvariantCulture));
        }
        return dictionary;
    }

    private void ReDataBindRows()
    {
        string selectedValue = RowsDrop.SelectedValue;
        // Where is lazy, so this filter runs again for the binding and for the Contains check
        // below.
        var exportColumnDefinitions = MetaData.Columns.Where(c => !(c.EntityId == SystemVariableEnum.Interval.IntValue && c.EntityType == DataSetExportableEntityType.SystemVariable));
        RowsDrop.DataSource = exportColumnDefinitions;
        // Binding reads these property names on each ExportColumnDefinition, so the column type
        // must expose properties with the same names.
        RowsDrop.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        RowsDrop.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;
        // The earlier selection is restored only when its id is still listed, since DataBind
        // throws if SelectedValue is not among the bound items.
        if (!string.IsNullOrEmpty(selectedValue))
        {
            int id = int.Parse(selectedValue);
            if (exportColumnDefinitions.Select(c => c.DataSetOutputVariableId).Contains(id))
            {
                RowsDrop.SelectedValue = selectedValue;
            }
        }
        RowsDrop.DataBind();
    }

    private void SetColumnGroupByVariableDataSource(DropDownList dropDown)
    {
        IEnumerable<ExportColumnDefinition> availableColumnGroupingVariables = GetAvailableColumnGroupingVariables();
        dropDown.DataSource = availableColumnGroupingVariables;
        dropDown.DataValueField = DataSetOutputVariable.ClassMetadata.Instance.DataSetOutputVariableId.Name;
        dropDown.DataTextField = DataSetOutputVariable.ClassMetadata.Instance.DisplayName.Name;
        dropDown.DataBind();
    }

    /// <summary>
    /// A variable already used as a group-by at either level is not offered again as a column.
    /// </summary>
    private IEnumerable<ExportColumnDefinition> GetAvailableColumnGroupingVariables()
    {
        return
            MetaData.GetCategoricalAndCheckboxColumnDefinitions()
                .Where(c =>
                        !OutputVariableIdsUsedAsDataViewLevelGroupBys.Contains(c.DataSetOutputVariableId) &&
                        !OutputVariableIdsUsedAsItemLevelGroupBys.Contains(c.DataSetOutputVariableId));
    }

    /// <summary>
    /// The columns and the aggregation list are both rebound because both filter on group-by ids
    /// that the new column adds to.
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
        // Checked first because raising an event with no subscribers through a null delegate
        // throws NullReferenceException.
        if (Changed != null)
        {
            Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Only Column takes its variable from ColumnsDrop; a Row group-by is added with no variable
    /// set, and any other type throws before Entity is touched.
    /// </summary>
    private void AddGroupBy(GroupByType type)
    {
        GroupByOutputVariable groupBy = new GroupByOutputVariable(type);
        switch (type)
        {
            case GroupByType.Column:
                // Needs a selection in ColumnsDrop; on an empty list SelectedItem is null and the
                // next line throws.
                groupBy.DataSetOutputVariableId = TypeConvert.ChangeType<int>(ColumnsDrop.SelectedValue);
                groupBy.DisplayName = ColumnsDrop.SelectedItem.Text;
                break;

            case GroupByType.Row:
                break;

            default:
                throw new ArgumentOutOfRangeException("type");
        }
        Entity.GroupByOutputVariableList.Add(groupBy);
    }

    /// <summary>
    /// Builds one item definition from the selected row variable, aggregation method, decimal
    /// places and template, and appends it to Entity. A Custom method has its template validated
    /// first, and any error adds page validators and returns without adding anything.
    /// </summary>
    protected void AddItemButton_Click(object sender, EventArgs e)
    {
        int outputVariableId = TypeConvert.ChangeType<int>(RowsDrop.SelectedValue);
        DataViewDefinition instance = Entity;
        // int.Parse throws when AggregationMethodDrop has no selected value, as when no row
        // variable was chosen.
        AggregationMethodType selectedAggregationMethod = AggregationMethodType.GetById(int.Parse(AggregationMethodDrop.SelectedValue));
        ExportColumnDefinition columnDefinition = MetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);

        if (selectedAggregationMethod.Equals(AggregationMethodType.Custom))
        {
            var errors = DescriptiveStatisticsProcessor.ValidateTemplate(Template.Text, columnDefinition.VariableType, false);

            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    // Each error becomes a failed validator so it is reported with the page's
                    // other validation messages.
                    Page.Validators.Add(new FailedValidation(error.ToValidationMessage()));
                }
                return;
            }
        }

        DataViewItemDefinition item = DataViewItemDefinition.Create();
        item.AggregationMethodType = selectedAggregationMethod;
        item.DataSetOutputVariableId = outputVariableId;
        // DecimalPoints must hold an integer; int.Parse throws otherwise.
        item.DecimalPoints = int.Parse(DecimalPoints.Text);
        // A second precision is stored only for MeanAndStandardDeviation; other methods get null
        // even when the box has text.
        item.DecimalPoints2 = (selectedAggregationMethod.Equals(AggregationMethodType.MeanAndStandardDeviation) 
            ? DataTypeConvert.ToIntNullable(DecimalPoints2.Text) 
            : null);
        item.Template =
            selectedAggregationMethod.Equals(AggregationMethodType.Custom) ? Template.Text : null;
        // Places the item after the current last one: with orders 0, 2 and 5 it gets 6, and an
        // empty list starts at 0.
        item.DisplayOrder =
            instance.DataViewItemDefinitionList.Count == 0
                ? 0
                : instance.DataViewItemDefinitionList.Max(i => i.DisplayOrder) + 1;
        item.DisplayName = RowsDrop.SelectedItem.Text;
        // For non-custom methods that group by categories, a categorical or checkbox variable gets
        // an item-level group-by on itself.
        if (
            !selectedAggregationMethod.Equals(AggregationMethodType.Custom) && selectedAggregationMethod.AggregationMethod.ShouldGroupByCategories(item))
        {
            if (columnDefinition.VariableType.IsCategorical() || columnDefinition.VariableType == VariableType.Checkbox)
            {
                GroupByOutputVariable groupBy = new GroupByOutputVariable(GroupByType.Item);
                groupBy.DataSetOutputVariableId = outputVariableId;
                groupBy.DisplayName = RowsDrop.SelectedItem.Text;
                // The count is taken before the add, so on a new item this is 0.
                groupBy.DisplayOrder = item.GroupByOutputVariableList.Count;
                item.GroupByOutputVariableList.Add(groupBy);
            }
        }

        instance.DataViewItemDefinitionList.Add(item);

        // Asked again, now for Custom too; when true the columns are rebound because item-level
        // group-by ids filter the column choices.
        if (selectedAggregationMethod.AggregationMethod.ShouldGroupByCategories(item))
        {
            ReDataBindColumns();
        }

        OnChanged();
    }

    protected void RowsDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        RebindAggregationMethodList();
    }

    private List<int> OutputVariableIdsUsedAsDataViewLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsDataViewLevelGroupBys == null)
            {
                // Ids of the variables in Entity's group-by list, read once per request.
                var outputVariables = Entity.GroupByOutputVariableList.Select(gb => gb.DataSetOutputVariableId).ToList();
                _outputVariableIdsUsedAsDataViewLevelGroupBys = outputVariables;
            }
            return _outputVariableIdsUsedAsDataViewLevelGroupBys;
        }
    }

    private List<int> OutputVariableIdsUsedAsItemLevelGroupBys
    {
        get
        {
            if (_outputVariableIdsUsedAsItemLevelGroupBys == null)
            {
                List<int> itemLevelGroupByIds = new List<int>();
                // Flattens the group-by variable ids of every item in Entity.Items into one list.
                foreach (var item in Entity.Items)
                {
                    var itemGroupByIds = item.GroupByOutputVariableList.Select(gb => gb.DataSetOutputVariableId);
                    itemLevelGroupByIds.AddRange(itemGroupByIds);
                }
                _outputVariableIdsUsedAsItemLevelGroupBys = itemLevelGroupByIds;
            }
            return _outputVariableIdsUsedAsItemLevelGroupBys;
        }
    }
}
