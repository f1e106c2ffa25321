/*
 * Lists the project's intervals in two list views, fixed and non-fixed, and copies each row's
 * IsIncluded checkbox back to the DataSet entity. DataBind splits the interval list by
 * IsIntervalFixed before binding. Save walks both list views, adding the ids of checked rows and
 * removing the ids of unchecked ones.
 */
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.Managers;
using CymeVik.Business.SecurityNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

/// <summary>
/// This web user control handles the rendering of intervals for the dataset
/// </summary>
public partial class DataSets_Controls_IntervalSelector : UpdateEntityUserControl<DataSet>
{
    #region Public Properties

    private bool _showEntityDescription = true;

    public bool ShowEntityDescription
    {
        get { return _showEntityDescription; }
        set { _showEntityDescription = value; }
    }

    #endregion

    #region Override Methods

    /// <summary>
    /// databind override that does filtering
    /// </summary>
    public override void DataBind()
    {
        // filter fixed and unfixed into lists
      bool showCapComposite = SessionManager.Current.AuthorizationContext.GetProject(ProjectId.Value).IsCapCompositeScoring;

	 // Intervals come from the entity for the whole project. The project's IsCapCompositeScoring
	 // flag is passed in, and the IsVisible == true test is applied.
	 var intervals = Entity.GetAllIntervalsInProject(showCapComposite).SafeConvert(i => i.IsVisible == true);

        var lfixedIntervals = intervals.Where(i => i.IsIntervalFixed).ToList();
        var lunfixedIntervals = intervals.Where(i => !i.IsIntervalFixed).ToList();

        FixedIntervalListView.DataSource = lfixedIntervals;
        NonFixedIntervalListView.DataSource = lunfixedIntervals;


        base.DataBind();
    }

    #endregion

    public override void Save()
    {
        // Each row's data key 0 is the interval id. Every displayed interval is explicitly added
        // or removed, so unchecking a row removes an interval that was included before.
        Entity.IsForAllFixedIntervals = AllFixedIntervals.Checked;
        foreach (ListViewDataItem item in FixedIntervalListView.Items)
        {
            int id = FixedIntervalListView.GetDataKey<int>(item, 0);
            var isIncludedCheckBox = (CheckBox)item.FindControl("IsIncluded");
            if (isIncludedCheckBox.Checked)
            {
                Entity.AddInterval(id);
            }
            else
            {
                Entity.RemoveInterval(id);
            }
        }

        // Non-fixed intervals are handled the same way, whatever the AllFixedIntervals checkbox
        // holds.
        foreach (ListViewDataItem item in NonFixedIntervalListView.Items)
        {
            int id = NonFixedIntervalListView.GetDataKey<int>(item, 0);
            var isIncludedCheckBox = (CheckBox)item.FindControl("IsIncluded");
            if (isIncludedCheckBox.Checked)
            {
                Entity.AddInterval(id);
            }
            else
            {
                Entity.RemoveInterval(id);
            }
        }
    }
}
