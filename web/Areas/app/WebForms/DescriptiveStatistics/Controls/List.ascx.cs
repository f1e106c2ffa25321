/*
 * A list of variable statistics that raises VariableClicked when a variable name is clicked. The
 * event carries the output variable id and the optional interval id, read from data keys 0 and 1
 * of the clicked row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public class DescriptiveStatistics_Controls_List : EntityUserControl<List<VariableDescriptiveStatistics>>, IListUserControl
{
    protected VariableDescriptiveStatisticsListView ListView;

    public event EventHandler<DescriptiveStatisticsEventArgs> VariableClicked;

    public ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void VariableNameButton_Click(object sender, EventArgs e)
    {
        // The data keys are read only when a handler is attached.
        if (VariableClicked != null)
        {
            int outputVariableId = ListView.GetDataKey<int>(sender, 0);
            // Key 1 is read as a nullable int, so a row without an interval passes null.
            int? intervalId = ListView.GetDataKey<int?>(sender, 1);
            VariableClicked(this, new DescriptiveStatisticsEventArgs(outputVariableId, intervalId));   
        }
    }
}

/// <summary>
/// Set only by the constructor.
/// </summary>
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
