/*
 * Shows a list of variable statistics and, when a variable name is clicked, raises VariableClicked
 * with that row's variable id and optional interval id, both read from the list view's data keys.
 */
using System;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages.Admin.UI.Menu;

public partial class DescriptiveStatistics_Controls_List : EntityUserControl<System.Collections.Generic.List<VariableDescriptiveStatistics>>, IListUserControl
{
    public event EventHandler<DescriptiveStatisticsEventArgs> VariableClicked;

    public ListViewDecorator GetListView()
    {
        return ListView;
    }


    protected void VariableNameButton_Click(object sender, EventArgs e)
    {
        if (VariableClicked != null)
        {
            // Data key 0 holds the variable id and key 1 holds the interval id, which can be null
            // for statistics not tied to an interval.
            var variableId = ListView.GetDataKey<int>(sender, 0);
            var intervalId = ListView.GetDataKey<int?>(sender, 1);
            var statistics = new DescriptiveStatisticsEventArgs(variableId, intervalId);
            VariableClicked(this, statistics);
        }
    }
}

public class DescriptiveStatisticsEventArgs : EventArgs
{
    public int? IntervalId { get; private set; }

    public int VariableId { get; private set; }

    public DescriptiveStatisticsEventArgs(int variableId, int? intervalId)
    {
        VariableId = variableId;
        IntervalId = intervalId;
    }
}
