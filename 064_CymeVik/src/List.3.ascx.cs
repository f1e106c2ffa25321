/*
 * Exposes a list of per-variable descriptive statistics through a wrapped list view, and turns a
 * click on a variable name into a VariableClicked event carrying the data keys of the clicked row.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;



public class DescriptiveStatistics_Controls_List : EntityUserControl<List<VariableDescriptiveStatistics>>, CymeVik.Web.UI.Core.IListUserControl
{
    protected CymeVik.Web.UI.App_Code.VariableDescriptiveStatisticsListView ListView;

    public event EventHandler<DescriptiveStatisticsEventArgs> VariableClicked;

    public ListViewDecorator GetListView()
    {
        return this.ListView;
    }

    /// <summary>
    /// Both keys come from the row that holds the clicked button. Key 0 is read as an int and key 1
    /// as a nullable int, and the lookups are skipped when nobody subscribes.
    /// </summary>
    protected void VariableNameButton_Click(object sender, EventArgs e)
    {
        if (VariableClicked != null)
        {
            //We need data key of listview in order to determine that event should be triggred...
            int datakey = ListView.GetDataKey<int>(sender, 0);
            int? intervalId = ListView.GetDataKey<int?>(sender, 1);
            
            VariableClicked(this, new DescriptiveStatisticsEventArgs(datakey, intervalId));
        }
    }
}
