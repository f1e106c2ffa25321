using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;
using DropDownList = System.Web.UI.WebControls.DropDownList;

/// <summary>
/// Edits one data view item: name, texts, calculation method, decimals, template, and grouping by
/// one category of its output variable.
/// </summary>
public class DataViewItem_Controls_Attributes : UpdateEntityUserControl<DataViewItemDefinition>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Name;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox HeaderText;
    protected System.Web.UI.WebControls.CheckBox GroupByCategoryCheckBox;
    protected HtmlTableRow CategoryToDisplayRow;
    protected DropDownList CategoryToDisplayPickListDrop;
    protected DropDownList AggregationMethodDrop;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TemplateTextBox;
    protected RequiredFieldValidator TemplateTextBoxRequiredFieldValidator;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DecimalPoints;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DecimalPoints2;

    /// <summary>
    /// The calculation methods that are being displayed.
    /// </summary>
    private readonly IDictionary<string, string> _allAggregationMethods = ResourceContext.ResourceProvider.GetList<string>(ResourceType.EntityList, "AggregationMethod");


    /// <summary>
    /// Gets the cached data export meta data.
    /// </summary>
    ///
    /// <value>
    /// The meta data.
    /// </value>
    protected CymeVik.Business.DataSets.Export.ExportColumnDefinition ExportColumn
    {
        get { return MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId); }
    }

    /// <summary>
    /// Gets the meta data.
    /// </summary>
    ///
    /// <value>
    /// The meta data.
    /// </value>
    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    /// <summary>
    /// Gets the pick list elements used in the drop down listing.
    /// </summary>
    ///
    /// <value>
    /// The filtered drop down list, converted to a name value object.
    /// </value>
    protected IEnumerable<NameValue> PickListElements
    {
        get
        {
            List<NameValue> entities = new List<NameValue>();
            // Non-categorical variables get an empty list, without even the "All" entry.
            if (VariableType.IsCategorical())
            {
                // The empty value means no single category. On save it clears both pick list ids.
                entities.Add(new NameValue(string.Empty, "All"));

                ExportColumnDefinition column = MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId);
                DataRowView[] values = MetaData.GetPickListViewForColumn(column);

                // Rows with neither id are dropped.
                entities.AddRange(values
                    .Select(dataRowView => CreateEntityFromPickList(dataRowView))
                    .Where(entity => entity != null));
            }
            return entities;
        }
    }

    /// <summary>
    /// Gets the pick list identifier if one has been selected.
    /// </summary>
    ///
    /// <value>
    /// The selected pick list identifier.
    /// </value>
    protected string SelectedPickListId
    {
        get
        {
            // When both ids are set, the pick list element id wins.
            int? selected = Entity.VariablePickListElementId ?? Entity.RecodedVariableValueId;
            return selected?.ToString();
        }
    }

    /// <summary>
    /// Gets the name of the variable to display.
    /// </summary>
    ///
    /// <value>
    /// The name.
    /// </value>
    protected string VariableName => MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId).DisplayName;

    /// <summary>
    /// Gets the output variable type.
    /// </summary>
    ///
    /// <value>
    /// The type of the variable.
    /// </value>
    protected VariableType VariableType => MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId).VariableType;

    /// <summary>
    /// Binds the data defined for the user control to the page.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();

        var dataSetOutputVariableId = Entity.DataSetOutputVariableId;

        IList<int> excludedAggregationMethods = new int[0];

        var aggregationDropDownValues = DataViews_Controls_ComponentSelector.FilterAggregationMethods(dataSetOutputVariableId, MetaData, _allAggregationMethods, excludedAggregationMethods);

        // The list is cleared before it is filled so repeated DataBind calls do not duplicate
        // items.
        AggregationMethodDrop.Items.Clear();
        ResourceListUtils.PopulateList(AggregationMethodDrop, aggregationDropDownValues, ListItemSort.Value);

        // Set after the list is filled because the value is matched against the items just added.
        AggregationMethodDrop.SelectedValue = Entity.AggregationMethodTypeId.ToString();
    }

    /// <summary>
    /// Saves the user control controls to the loaded data entity.
    /// </summary>
    public override void Save()
    {
        DataViewItemDefinition entity = Entity;
        var aggregationMethod = AggregationMethodType.GetById(TypeConvert.ChangeType<int>(AggregationMethodDrop.SelectedValue));
        // Count always stores 0 and ignores the text box. Otherwise int.Parse throws on blank or
        // non-numeric text.
        entity.DecimalPoints = Equals(aggregationMethod, AggregationMethodType.Count) ? 0 : int.Parse(DecimalPoints.Text);
        // The second decimals value applies only to mean and standard deviation. It falls back to
        // 3 when the converter gives null, and is null for every other method.
        entity.DecimalPoints2 = Equals(aggregationMethod, AggregationMethodType.MeanAndStandardDeviation) ? (DataTypeConvert.ToIntNullable(DecimalPoints2.Text) ?? 3) : default(int?);
        entity.DisplayName = Name.Text;
        entity.Description = Description.Text;
        entity.Header = HeaderText.Text;
        entity.AggregationMethodType = aggregationMethod;
        entity.Template = TemplateTextBox.Text;
        // Grouping uses the name typed in this save as the display name of a new group-by entry.
        AdjustItemGrouping(entity);
        entity.AlignPropertyValues();
    }

    /// <summary>
    /// Adds/removes group for a DataViewItem based on checkbox.
    /// </summary>
    ///
    /// <param name="itemDefinition">The DataViewItem</param>
    ///
    private void AdjustItemGrouping(DataViewItemDefinition itemDefinition)
    {
        var outputVariableId = itemDefinition.DataSetOutputVariableId;
        var groupByVariable = GroupByCategoryCheckBox.Checked;
        // Any existing group-by entry counts, whichever variable it refers to.
        var alreadyGroupedByVariable = itemDefinition.GroupByOutputVariableList.Count > 0;

        if (groupByVariable == true)
        {
            // The selected category is stored even when the item is already grouped.
            SetSelectedPickListOnDataViewItem(itemDefinition);
            if (!alreadyGroupedByVariable)
            {
                // Added only when the list is empty, so DisplayOrder is always 0 here.
                var newGroupByVariable = new GroupByOutputVariable(GroupByType.NotSet)
                {
                    DataSetOutputVariableId = outputVariableId,
                    DisplayName = Name.Text,
                    DisplayOrder = itemDefinition.GroupByOutputVariableList.Count
                };
                itemDefinition.GroupByOutputVariableList.Add(newGroupByVariable);
            }
        }
        else
        {
            // Unchecking clears the category and every group-by entry, not only this variable's.
            SetPickListOnDataViewItemToNull(itemDefinition);
            itemDefinition.GroupByOutputVariableList.Clear();
        }
    }

    /// <summary>
    /// Create a <see cref="NameValue"/> from the provided pick list data row.
    /// </summary>
    ///
    /// <param name="pickListElement">The row to convert.</param>
    ///
    /// <returns>The resulting <see cref="NameValue"/>.</returns>
    private static NameValue CreateEntityFromPickList(DataRowView pickListElement)
    {
        // A recoded value id is preferred: a row holding recoded id 5 and element id 9 yields "5".
        // A row with neither yields null and is skipped.
        var id = (pickListElement["RecodedVariableValueId"] != DBNull.Value ? (int?)pickListElement["RecodedVariableValueId"] : null)
                  ?? (pickListElement["VariablePickListElementId"] != DBNull.Value ? (int?)pickListElement["VariablePickListElementId"] : null);
        if (id == null)
        {
            return null;
        }

        var name = pickListElement["DisplayName"].ToString();
        return new NameValue(id.Value.ToString(), name);
    }

    /// <summary>
    /// Set the value of <see cref="DataViewItemDefinition.RecodedVariableValueId"/> or 
    /// <see cref="DataViewItemDefinition.VariablePickListElementId"/> based on the user selection.
    /// </summary>
    ///
    /// <param name="itemDefinition">The item definition to which the value should apply.</param>
    private void SetSelectedPickListOnDataViewItem(DataViewItemDefinition itemDefinition)
    {
        int result;
        var selectedPickListValue = CategoryToDisplayPickListDrop.SelectedValue;
        // "All" or a non-integer value clears both ids.
        if (string.IsNullOrEmpty(selectedPickListValue) || !int.TryParse(selectedPickListValue, out result))
        {
            SetPickListOnDataViewItemToNull(itemDefinition);
            return;
        }

        var columnDefinition = MetaData.GetColumnDefinitionByOutputVariableId(Entity.DataSetOutputVariableId);
        DataRowView[] pickLists = MetaData.GetPickListViewForColumn(columnDefinition);
        // Recoded values are checked first, so a number present in both columns is stored as a
        // recoded value id. Only one property is set; the other is cleared.
        if (pickLists.Any(p => p["RecodedVariableValueId"] != DBNull.Value && (int)p["RecodedVariableValueId"] == result))
        {
            itemDefinition.RecodedVariableValueId = result;
            itemDefinition.VariablePickListElementId = null;
            return;
        }

        if (pickLists.Any(p => p["VariablePickListElementId"] != DBNull.Value && (int)p["VariablePickListElementId"] == result))
        {
            itemDefinition.VariablePickListElementId = result;
            itemDefinition.RecodedVariableValueId = null;
        }
        else
        {
            // A number not found in the current pick list clears both ids.
            SetPickListOnDataViewItemToNull(itemDefinition);
        }
    }

    /// <summary>
    /// Set the relevant pick list properties to NULL in the provided data view item.
    /// </summary>
    /// <param name="itemDefinition">The item definition to clear.</param>
    private static void SetPickListOnDataViewItemToNull(DataViewItemDefinition itemDefinition)
    {
        itemDefinition.RecodedVariableValueId = null;
        itemDefinition.VariablePickListElementId = null;
    }
}
