/*
 * Renders a preview of a data view definition using one list view for columns and one for rows.
 * The rows are the row group-bys followed by the item definitions. Column group-bys are expanded
 * into groupings by Grouper, cut down to the first three top-level values, and written as HTML
 * header rows: one spanning row per outer group-by level, then a final row of leaf labels. Both
 * list views are bound in OnPreRender, and their commands are re-raised through ItemCommand with
 * the list view as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.MiscellaneousExports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class DataViews_Controls_DesignTable : EntityUserControl<DataViewDefinition>
{
    /// <summary>
    /// Number of distinct first-level column values to preview; groupings beyond the third such
    /// value are dropped.
    /// </summary>
    private const int NumberOfTopLevelColumsnToDisplay = 3;

    /// <summary>
    /// Built on the first read of DisplayColumns and reused for the rest of the control's lifetime.
    /// </summary>
    private List<GroupByGrouping> _displayColumns;

    public event EventHandler<ListViewCommandEventArgs> ItemCommand;

    /// <summary>
    /// Builds a new mixed list on every read, with row group-bys first and then item definitions,
    /// so the row templates receive both types.
    /// </summary>
    protected ArrayList Rows
    {
        get
        {
            ArrayList items = new ArrayList();
            items.AddRange(Entity.GroupBys.GetCollection(GroupByType.Row));
            items.AddRange(Entity.DataViewItemDefinitionList);
            return items;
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
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    /// <summary>
    /// Both lists are bound here, late in the page lifecycle, so edits made by postback event
    /// handlers appear in the output.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        ColumnsListView.DataBind();
        RowListView.DataBind();
        base.OnPreRender(e);
    }

    #region Private methods

    /// <summary>
    /// Walks the groupings in order and counts a new column each time the first value differs (by
    /// !=) from the previous one. Groupings are kept while that count stays within numberOfColumns.
    /// For example, with first values A,A,B,C,D and a limit of 3, A,A,B,C are kept and D is
    /// dropped; later groupings are still scanned but never added.
    /// </summary>
    private static List<GroupByGrouping> GetTopLevelColumns(int numberOfColumns, List<GroupByGrouping> groupings)
    {
        var topLevelColumns = new List<GroupByGrouping>();

        int currentColumn = 1;
        GroupByOutputVariableValue currentValue = null;
        for (int i = 0; i < groupings.Count; i++)
        {
            var grouping = groupings[i];
            if (currentValue == null)
            {
                currentValue = grouping.Values[0];
            }
            else 
            {
                if (currentValue != grouping.Values[0])
                {
                    currentValue = grouping.Values[0];
                    currentColumn++;
                }
            }

            if (currentColumn <= numberOfColumns)
            {
                topLevelColumns.Add(grouping);
            }
        }

        return topLevelColumns;
    }

    private List<GroupByGrouping> GetDisplayColumns()
    {
        var grouper = new Grouper(MetaData);
        List<GroupByGrouping> items = grouper.CreateGroupings(Entity.GroupBys.GetCollection(GroupByType.Column));
        
        items = GetTopLevelColumns(NumberOfTopLevelColumsnToDisplay, items);
        return items;
    }

    /// <summary>
    /// Returns an empty string when there are no column groupings, which also keeps
    /// AddColumnGroupByRows from reading groupings[0] of an empty list.
    /// </summary>
    protected string GetColumnHeaderRows()
    {
        if (DisplayColumns.Count == 0)
        {
            return "";
        }

        var builder = new StringBuilder();
        AddColumnGroupByRows(DisplayColumns, builder);
        AddHeaderValueLabels(DisplayColumns, builder);
        return builder.ToString();
    }

    /// <summary>
    /// Sorts the groupings in place, which also reorders the cached DisplayColumns, and takes the
    /// column depth from the first grouping. For each level except the last, it writes one row with
    /// two blank leading cells, followed by one cell per run of equal values that spans the run.
    /// For example, values X,X,Y at a level give X with colspan 2 and Y with colspan 1;
    /// currentColumn counts the members after the first, hence the +1.
    /// </summary>
    private static void AddColumnGroupByRows(List<GroupByGrouping> groupings, StringBuilder builder)
    {
        groupings.Sort(new GroupByGroupingComparer());

        var columnDepth = groupings[0].Values.Count;

        for (var depth = 0; depth < columnDepth - 1; depth++)
        {
            GroupByOutputVariableValue currentValue = null;
            var currentColumn = 0;

            builder.Append("<tr class='LayoutTableHeaderRow'>"
                            + "<td></td>"
                            + "<td></td>");
            for (var i = 0; i < groupings.Count; i++)
            {
                var grouping = groupings[i];
                if (currentValue == null)
                {
                    currentValue = grouping.Values[depth];
                }
                else if (currentValue != grouping.Values[depth])
                {
                    builder.AppendFormat("<td colspan='{0}'>{1}</td>",
                                         currentColumn + 1, HttpUtility.HtmlEncode(StringUtils.GetShortString(10, currentValue.DisplayValue)));
                    currentValue = grouping.Values[depth];
                    currentColumn = 0;
                }
                else
                {
                    currentColumn++;
                }
            }

            // The final run is written after the loop, because no later change of value triggers
            // its cell.
            if (currentValue != null)
            {
                builder.AppendFormat("<td colspan='{0}'>{1}</td>",
                                     currentColumn + 1, HttpUtility.HtmlEncode(StringUtils.GetShortString(10, currentValue.DisplayValue)));
            }

            builder.AppendFormat("</tr>");
        }
    }

    /// <summary>
    /// Writes each grouping's leaf value, its last element, as one header cell after the same two
    /// blank leading cells; each label is cut to 10 characters and HTML-encoded.
    /// </summary>
    private static void AddHeaderValueLabels(List<GroupByGrouping> groupings, StringBuilder builder)
    {
        var headerValues = new ArrayList();
        foreach (var grouping in groupings)
        {
            headerValues.Add(grouping.Values[grouping.Values.Count - 1].DisplayValue);
        }

        builder.AppendFormat("<tr class='LayoutTableHeaderValueRow'>"
                             + "<td></td>"
                             + "<td></td>");
        foreach (var value in headerValues )
        {
            builder.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(StringUtils.GetShortString(10, value.ToString())));
        }
        builder.AppendFormat("</tr>");
    }



    #endregion

    /// <summary>
    /// The list view itself is passed as sender so the host can read data keys from it.
    /// </summary>
    protected void ColumnsListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (ItemCommand != null)
        {
            ItemCommand(ColumnsListView, e);
        }
    }

    protected void RowListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (ItemCommand != null)
        {
            ItemCommand(RowListView, e);
        }
    }
}
