using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

/// <summary>
/// Provides a user interface for choosing which intervals go into a data set.
/// </summary>
public partial class DataSets_Controls_IntervalSelector : UpdateEntityUserControl<DataSet>
{
    // Interval type ID of intervals with a fixed start time.
    private const int FixedIntervalTypeId = 1;

    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllFixedIntervals;
    protected ListView FixedIntervalListView;
    protected CymeVik.Web.UI.Controls.Standard.Label Label2;
    protected ListView NonFixedIntervalListView;

    /// <summary>
    /// Gets or sets whether to show the data set name and description at the top.
    /// </summary>
    public bool ShowEntityDescription { get; set; } = true;

    /// <summary>
    /// Get all available intervals from the manager and bind them to lists on the right for 
    /// either adding to our outputs or deleting outputs that are redundant and should be removed.
    /// </summary>
    public override void DataBind()
    {
        // Get all the intervals in this project.
        IntervalDataSet.IntervalDataTable intervalsDataTable = this.Entity.GetAllIntervalsInProject(false);

        // Separate the intervals into two lists, depending on whether they have a fixed start time or not.
        List<IntervalDataSet.IntervalRow> fixedIntervals, notFixedIntervals;
        // Only interval type 1 counts as fixed; every other type ID goes to the non-fixed list.
        fixedIntervals = (from i in intervalsDataTable where (i.IntervalTypeId == FixedIntervalTypeId) select i).ToList();
        notFixedIntervals = (from i in intervalsDataTable where (i.IntervalTypeId != FixedIntervalTypeId) select i).ToList();

        // Bind them.
        this.FixedIntervalListView.DataSource = fixedIntervals;
        this.NonFixedIntervalListView.DataSource = notFixedIntervals;

        // The data sources must be set before the base binding so both list views bind them.
        base.DataBind();
    }

    /// <summary>
    /// Commits the descriptive information about the data set into the entity.
    /// </summary>
    public override void Save()
    {
        // Each listed interval is added or removed to match its check box, so after Save the
        // entity agrees with every shown row; intervals not listed are left as they were.
        this.Entity.IsForAllFixedIntervals = AllFixedIntervals.Checked;

        // Now, take a look at all the fixed intervals. If they are checked, then add it
        // to the data set. Otherwise, remove it from the data set.
        foreach (ListViewDataItem item in FixedIntervalListView.Items)
        {
            // Get the associated interval ID.
            int intervalId = ControlUtils.GetDataKey<int>(this.FixedIntervalListView, item, 0);
            if (((CheckBox)item.FindControl("IsIncluded")).Checked)
            {
                this.Entity.AddInterval(intervalId);
                continue;
            }
            this.Entity.RemoveInterval(intervalId);
        }

        // Right-side
        foreach (ListViewDataItem item in NonFixedIntervalListView.Items)
        {
            // Get the associated interval ID.
            int intervalId = ControlUtils.GetDataKey<int>(this.NonFixedIntervalListView, item, 0);

            if (((CheckBox)item.FindControl("IsIncluded")).Checked)
            {
                this.Entity.AddInterval(intervalId);
                continue;                
            }
            this.Entity.RemoveInterval(intervalId);
        }
    }
}
