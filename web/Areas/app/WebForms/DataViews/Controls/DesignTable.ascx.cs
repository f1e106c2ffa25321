/*
 * Shows a data view definition as a layout table whose rows are Entity's row group-bys followed by
 * its items. Its header rows are HTML built from groupings of the column group-bys, made by
 * Grouper from the cached workspace metadata, trimmed to three top-level values and kept for the
 * control's lifetime. Both list views bind in OnPreRender, commands are re-raised through
 * ItemCommand, and Save writes typed display orders back into Entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using ControlUtils = CymeVik.Web.UI.Utils.ControlUtils;

public partial class DataViews_Controls_DesignTable : UpdateEntityUserControl<DataViewDefinition>
{
	/// <summary>
	/// Number of distinct leading values kept by GetTopLevelColumns; groupings under later values
	/// are not shown.
	/// </summary>
	private const int NumberOfTopLevelColumsnToDisplay = 3;
	private List<GroupByGrouping> _displayColumns;
    public event System.EventHandler<ListViewCommandEventArgs> ItemCommand;
	/// <summary>
	/// Built anew on each read, with row group-bys placed before items.
	/// </summary>
	protected ArrayList Rows
	{
		get
		{
			ArrayList rows = new ArrayList();
			rows.AddRange(Entity.GroupBys.GetCollection(GroupByType.Row));
            rows.AddRange(Entity.DataViewItemDefinitionList);
			return rows;
		}
	}

	protected List<GroupByGrouping> DisplayColumns
	{
		get
		{
			if (_displayColumns == null)
			{
				_displayColumns = GetDisplayColumns();
			}
			return _displayColumns;
		}
	}

    protected DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
        }
    }

	/// <summary>
	/// Binding here lets event handlers that change Entity run first, so the lists show their
	/// result.
	/// </summary>
	protected override void OnPreRender(EventArgs e)
	{
		ColumnsListView.DataBind();
		RowListView.DataBind();
		base.OnPreRender(e);
	}

	/// <summary>
	/// Keeps groupings while their first value falls within the first numberOfColumns runs,
	/// counting a new run each time the first value differs from the previous one under !=. Example
	/// with 3 and first values A,A,B,C,D: the cursor goes 1,1,2,3,4, so the groupings under A, B
	/// and C are kept. Each grouping needs at least one value.
	/// </summary>
	private static List<GroupByGrouping> GetTopLevelColumns(int numberOfColumns, List<GroupByGrouping> groupings)
	{
		List<GroupByGrouping> cleansedGroupings = new List<GroupByGrouping>();
		int columnCursor = 1;
		GroupByOutputVariableValue lastValue = null;
		for (int i = 0; i < groupings.Count; i++)
		{
			GroupByGrouping grouping = groupings[i];
			if (lastValue == null)
			{
				lastValue = grouping.Values[0];
			}
			else if (lastValue != grouping.Values[0])
			{
				lastValue = grouping.Values[0];
				columnCursor++;
			}

			if (columnCursor <= numberOfColumns)
			{
				cleansedGroupings.Add(grouping);
			}
		}
		return cleansedGroupings;
	}

	private List<GroupByGrouping> GetDisplayColumns()
	{
        Grouper grouper = new Grouper(MetaData);
        List<GroupByGrouping> groupings = grouper.CreateGroupings(Entity.GroupBys.GetCollection(GroupByType.Column));
		groupings = GetTopLevelColumns(NumberOfTopLevelColumsnToDisplay, groupings);
		return groupings;
	}

	/// <summary>
	/// Empty when there are no column groupings; otherwise one row per upper grouping level, then a
	/// row of last-level values.
	/// </summary>
	protected string GetColumnHeaderRows()
	{
		if (DisplayColumns.Count == 0)
			return "";
		StringBuilder builder = new StringBuilder();
		AddColumnGroupByRows(DisplayColumns, builder);
		AddHeaderValueLabels(DisplayColumns, builder);
		return builder.ToString();
	}
	private static void AddColumnGroupByRows(List<GroupByGrouping> groupings, StringBuilder builder)
	{
		// Sorts in place, which also orders DisplayColumns for AddHeaderValueLabels. The level
		// count comes from the first grouping, so all groupings are read at the same depth.
		groupings.Sort(new GroupByGroupingComparer());
		var columns = groupings[0].Values.Count;
		// Every level but the last gets a row in which consecutive groupings sharing a value merge
		// into one cell. Example with A,A,B: colspan grows to 1, B closes a cell of colspan 2, and
		// the last grouping writes B with colspan 1.
		for (int i = 0; i < columns - 1; i++)
		{
			GroupByOutputVariableValue last = null;
			int colspan = 0;
			// Four empty cells come before the value cells.
			builder.Append("<tr class='LayoutTableHeaderRow'><td></td><td></td><td></td><td></td>");
			for (int j = 0; j < groupings.Count; j++)
			{
				GroupByGrouping grouping = groupings[j];
				if (last == null)
				{
					last = grouping.Values[i];
				}
				else if (last != grouping.Values[i])
				{
					// Labels are shortened with GetShortString(10, ...) and HTML-encoded before
					// going into the markup.
					builder.AppendFormat("<td colspan='{0}'>{1}</td>", colspan + 1, HttpUtility.HtmlEncode(StringUtils.GetShortString(10, last.DisplayValue)));
					last = grouping.Values[i];
					colspan = 0;
				}
				else
				{
					colspan++;
				}
				if (j == groupings.Count - 1)
				{
					// At the last grouping, colspan + 1 counts the cells of the open run.
					builder.AppendFormat("<td colspan='{0}'>{1}</td>", colspan + 1, HttpUtility.HtmlEncode(StringUtils.GetShortString(10, last.DisplayValue)));
				}
			}
			builder.AppendFormat("</tr>");
		}
	}

	private static void AddHeaderValueLabels(List<GroupByGrouping> groupings, StringBuilder builder)
	{
		IList values = new ArrayList();
		foreach (GroupByGrouping grouping in groupings)
		{
			// Takes each grouping's last-level value in the order left by the sort.
			values.Add(grouping.Values[grouping.Values.Count - 1].DisplayValue);
		}

		builder.AppendFormat("<tr class='LayoutTableHeaderValueRow'><td></td><td></td><td></td><td></td>");
		foreach (object value in values)
		{
			builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(StringUtils.GetShortString(10, value.ToString())));
		}
		builder.AppendFormat("</tr>");
	}

	protected void ColumnsListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
        if (ItemCommand != null)
            ItemCommand(ColumnsListView, e);
	}
	protected void RowListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
        if (ItemCommand != null)
            ItemCommand(RowListView, e);
	}

    public override void Save()
    {
        // change the display order of the rows
        foreach (ListViewDataItem row in RowListView.Items)
        {
            // Each row's data key is matched to an item definition, and its DisplayOrder box is
            // read as the new order.
            int definitionId = ControlUtils.GetDataKey<int>(RowListView, row, 0);
            var displayOrder = (TextBox)row.FindControl("DisplayOrder");
            // Single throws if no item, or more than one, has this id.
            var itemDefinition = Entity.DataViewItemDefinitionList.Single(v => v.DataViewItemDefinitionId == definitionId);
            // The typed order becomes DisplayOrderNew; ResetItemsDisplayOrder is then called and
            // the control rebinds.
            itemDefinition.DisplayOrderNew = TypeConvert.ChangeType<double>(displayOrder.Text);
        }

        // reorder the rows
        Entity.ResetItemsDisplayOrder();
        ReDataBind();
    }
}
