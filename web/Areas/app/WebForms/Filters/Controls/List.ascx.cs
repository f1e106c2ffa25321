/*
 * Lists filters and lets the user start a new one. A dropdown of output interval group choices is
 * filled from resource options and the cached interval groups. The selected value becomes the
 * interval group id in the new-filter link, and the search button matches text against filter
 * names and where clauses.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;

public partial class Filters_Controls_List : ListUserControl<FilterDataSet.FilterRow>
{
  public override ListViewDecorator GetListView()
  {
    return ListView;
  }

  protected void RedirectToNewPageButton_Click(object sender, EventArgs e)
  {
    // The selected value may be one of the resource options or a real group id; both are converted
    // to int and passed on to the new-filter page unchanged.
    var intervalGroupId = TypeConvert.ChangeType<int>(OutputIntervalGroupDrop.SelectedValue);
    PageLinks.Filters.New.UrlCreator(intervalGroupId).Redirect();
  }

  public override void DataBind()
  {
    base.DataBind();
    // The dropdown is filled only on the first bind; a non-empty list returns early, so rebinding
    // keeps the existing items and the user's selection.
    if (OutputIntervalGroupDrop.Items.Count > 0)
      return;

    var intervalGroups = DataCache.GetCachedObject(OutputIntervalDataLoaders.OutputIntervalGroupList).ToList();
    OutputIntervalGroupDrop.Items.Clear();
    // The resource options are added before the real interval groups, so they appear first in the
    // list.
    ResourceListUtils.PopulateList(OutputIntervalGroupDrop, "OutputIntervalGroupOptions");
    foreach (OutputIntervalGroup intervalGroup in intervalGroups)
    {
      OutputIntervalGroupDrop.Items.Add(new ListItem(intervalGroup.IntervalGroupName, intervalGroup.OutputIntervalGroupId.ToString()));
    }
  }

  protected void SubmitButton_Click(object sender, EventArgs e)
  {
    // A filter matches when either its name or its display where clause matches the search text.
    PerformSearch(SearchText.Text, f => TextSearcher.IsMatch(f.FilterName, f.DisplayWhereClause));
  }
}
