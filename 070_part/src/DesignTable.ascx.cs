/*
 * Renders a design-time layout of a data view definition. Two list views for column and row
 * entries are bound at PreRender, and header rows are built as HTML strings. Column group-bys are
 * expanded into groupings by a Grouper over the workspace export metadata, sorted, and cut to
 * those under the first three top-level values. Each header row merges neighbouring groupings that
 * share a value into one colspan cell, and the last row labels each grouping by its innermost
 * value. Item commands from either list view are re-raised through one ItemCommand event, with
 * that list view as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_DesignTable : EntityUserControl<DataViewDefinition>
{
    private const int NumberOfTopLevelColumsnToDisplay = 3;
    protected ListView ColumnsListView;
    protected ListView RowListView;
    private List<GroupByGrouping> _displayColumns;

    /// <summary>
    /// Row group-bys and item definitions share one untyped list, with row group-bys first. A new
    /// list is built on every read.
    /// </summary>
    protected ArrayList Rows
    {
        get
        {
            var rows = new ArrayList();
            rows.AddRange(Entity.GroupBys.GetCollection(GroupByType.Row));
            rows.AddRange(Entity.DataViewItemDefinitionList);
            return rows;
        }
    }

    protected List<GroupByGrouping> DisplayColumns
    {
        // The groupings are built on first access and reused for the rest of this control
        // instance.
        get { return (_displayColumns ?? (_displayColumns = GetDisplayColumns())); }
    }

    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    protected override void OnPreRender(EventArgs e)
    {
        // Binding in PreRender happens after postback events, so the list views reflect changes
        // that event handlers made during this request.
        ColumnsListView.DataBind();
        RowListView.DataBind();

        base.OnPreRender(e);
    }

    /// <summary>
    /// Counts distinct first values by treating each change between neighbours as a new case, and
    /// keeps groupings while that count is at most numberOfColumns. For example, first values A, A,
    /// B, C, D with a limit of 3 keep the first four. The loop still runs to the end but adds
    /// nothing more. Values are compared with !=.
    /// </summary>
    private static List<GroupByGrouping> GetTopLevelColumns(int numberOfColumns, List<GroupByGrouping> groupings)
    {
        var topLevelColumns = new List<GroupByGrouping>();
        var numberOfUniqueTopLevelCases = 1;
        GroupByOutputVariableValue priorTopLevelValue = null;
        for (var i = 0; i < groupings.Count; i++)
        {
            var grouping = groupings[i];
            if (priorTopLevelValue == null)
            {
                priorTopLevelValue = grouping.Values[0];
            }
            else if (priorTopLevelValue != grouping.Values[0])
            {
                priorTopLevelValue = grouping.Values[0];
                numberOfUniqueTopLevelCases++;
            }

            if (numberOfUniqueTopLevelCases <= numberOfColumns)
            {
                topLevelColumns.Add(grouping);
            }
        }
        return topLevelColumns;
    }

    private List<GroupByGrouping> GetDisplayColumns()
    {
        var grouper = new Grouper(MetaData);
        var columnBys =
            grouper.CreateGroupings(Entity.GroupBys.GetCollection(GroupByType.Column));
        // GetTopLevelColumns counts changes between neighbouring groupings, so it is given the
        // sorted list.
        columnBys.Sort();
        columnBys = GetTopLevelColumns(NumberOfTopLevelColumsnToDisplay, columnBys);

        return columnBys;
    }

    protected string GetColumnHeaderRows()
    {
        // With no column groupings the result is an empty string. AddColumnGroupByRows reads
        // groupings[0], so it needs a non-empty list.
        if (DisplayColumns.Count == 0)
        {
            return "";
        }
        var html = new StringBuilder();
        AddColumnGroupByRows(DisplayColumns, html);
        AddHeaderValueLabels(DisplayColumns, html);

        return html.ToString();
    }

    /// <summary>
    /// Writes one row for each group-by level except the last, and each row starts with two empty
    /// cells. At each level, a run of neighbouring groupings with the same value becomes one cell
    /// whose colspan is the run length. For example, values A, A, B give A with colspan 2 and B
    /// with colspan 1. The level count is taken from the first grouping.
    /// </summary>
    private static void AddColumnGroupByRows(List<GroupByGrouping> groupings, StringBuilder builder)
    {
        var numberOfColumnGroupByValues = groupings[0].Values.Count;
        for (var valueIndex = 0; valueIndex < numberOfColumnGroupByValues - 1; valueIndex++)
        {
            GroupByOutputVariableValue priorColumnGroupByValue = null;
            var columns = 0;
            builder.Append("<tr class='LayoutTableHeaderRow'><td></td><td></td>");
            for (var index = 0; index < groupings.Count; index++)
            {
                var grouping = groupings[index];
                if (priorColumnGroupByValue == null)
                {
                    priorColumnGroupByValue = grouping.Values[valueIndex];
                }
                else if (priorColumnGroupByValue != grouping.Values[valueIndex])
                {
                    // Display text is shortened by GetShortString(10, ...) and HTML-encoded before
                    // it is written into the markup.
                    builder.AppendFormat("<td colspan='{0}'>{1}</td>", columns + 1,
                                         HttpUtility.HtmlEncode(StringUtils.GetShortString(10,
                                                                    priorColumnGroupByValue.DisplayValue)));
                    priorColumnGroupByValue = grouping.Values[valueIndex];
                    columns = 0;
                }
                else
                {
                    columns++;
                }
                // At the last grouping the run that is still open is written out, whichever branch
                // ran above.
                if (index == groupings.Count - 1)
                {
                    builder.AppendFormat("<td colspan='{0}'>{1}</td>", columns + 1,
                                         HttpUtility.HtmlEncode(StringUtils.GetShortString(10,
                                                                    priorColumnGroupByValue.DisplayValue)));
                }
            }
            builder.AppendFormat("</tr>");
        }
    }

    /// <summary>
    /// Writes one cell per grouping holding its last, innermost value, shortened and encoded like
    /// the cells above.
    /// </summary>
    private static void AddHeaderValueLabels(IEnumerable<GroupByGrouping> groupings, StringBuilder builder)
    {
        IList values = new ArrayList();
        foreach (var grouping in groupings)
        {
            values.Add(grouping.Values[grouping.Values.Count - 1].DisplayValue);
        }
        builder.AppendFormat("<tr class='LayoutTableHeaderValueRow'><td></td><td></td>");
        foreach (var columnHeaderLabel in values)
        {
            builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(StringUtils.GetShortString(10, columnHeaderLabel.ToString())));
        }
        builder.AppendFormat("</tr>");
    }

    public event EventHandler<ListViewCommandEventArgs> ItemCommand;

    protected void ColumnsListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        var handler = ItemCommand;
        // The sender is the list view rather than this control, which lets handlers tell column
        // commands from row commands.
        if (handler != null) handler(ColumnsListView, e);
    }

    protected void RowListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        var handler = ItemCommand;
        if (handler != null) handler(RowListView, e);
    }
}
