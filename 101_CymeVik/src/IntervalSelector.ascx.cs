/*
 * Edit control that lets the user pick which project intervals a data set includes. Binding splits
 * the project's intervals into fixed and non-fixed lists, each shown in its own list view. Save
 * sets the all-fixed-intervals flag and then, for every row in both lists, adds the interval when
 * its IsIncluded box is checked and removes it otherwise.
 */
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

public partial class DataSets_Controls_IntervalSelector : UpdateEntityUserControl<DataSet>
{
    /// <summary>
    /// Defaults to true until a page sets it.
    /// </summary>
    private bool _showEntityDescription = true;

    public bool ShowEntityDescription
    {
        get { return _showEntityDescription; }
        set { _showEntityDescription = value; }
    }

    public override void DataBind()
    {
        // The false argument is passed through unchanged to the data set when it gets the
        // project's intervals.
        var intervals = Entity.GetAllIntervalsInProject( false );

        var fixedIntervals = intervals.Where( i => i.IsIntervalFixed ).ToList();
        var nonFixedIntervals = intervals.Where( i => !i.IsIntervalFixed ).ToList();

        FixedIntervalListView.DataSource = fixedIntervals;
        NonFixedIntervalListView.DataSource = nonFixedIntervals;
        base.DataBind();
    }

    public override void Save()
    {
        Entity.IsForAllFixedIntervals = AllFixedIntervals.Checked;

        foreach( ListViewDataItem item in FixedIntervalListView.Items )
        {
            // Data key 0 of each row holds the interval id.
            int intervalId = FixedIntervalListView.GetDataKey<int>( item, 0 );
            var isIncludedControl = ( CheckBox )item.FindControl( "IsIncluded" );

            if( isIncludedControl.Checked )
            {
                Entity.AddInterval( intervalId );
            }
            else
            {
                // Unchecked rows are removed on every save, so the data set ends up matching the
                // check boxes exactly.
                Entity.RemoveInterval( intervalId );
            }
        }

        foreach( ListViewDataItem item in NonFixedIntervalListView.Items )
        {
            int intervalId = NonFixedIntervalListView.GetDataKey<int>( item, 0 );
            var isIncludedControl = ( CheckBox )item.FindControl( "IsIncluded" );

            if( isIncludedControl.Checked )
            {
                Entity.AddInterval( intervalId );
            }
            else
            {
                Entity.RemoveInterval( intervalId );
            }
        }
    }
}
