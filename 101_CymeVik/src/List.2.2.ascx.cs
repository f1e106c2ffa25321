/*
 * Lists filters, with a text search over the filter name and display where clause. A drop-down of
 * output interval groups starts a new filter for the selected group. DataBind fills that drop-down
 * once, from resource options followed by the cached group list.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Data.Xsd.DataSetEnums;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;

public partial class Filters_Controls_List : ListUserControl<FilterDataSet.FilterRow>
{
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void RedirectToNewPageButton_Click(object sender, EventArgs e)
    {
        // A negative value here comes from the resource options, and the update page treats it as
        // one of its no-group cases.
        var outputIntervalGroupId = TypeConvert.ChangeType<int>(OutputIntervalGroupDrop.SelectedValue);

        var url = PageLinks.Filters.New.UrlCreator(outputIntervalGroupId);
        url.Redirect();
    }

    public override void DataBind()
    {
        base.DataBind();

        // Filling only when the list is empty keeps its items, and the user's selection, across
        // rebinds.
        if (OutputIntervalGroupDrop.Items.Count == 0)
        {
            var groups = DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(OutputIntervalDataLoaders.OutputIntervalGroupList).ToList();

            // Resource options are added first, so they appear above the real groups.
            OutputIntervalGroupDrop.Items.Clear();
            ResourceListUtils.PopulateList(OutputIntervalGroupDrop, "OutputIntervalGroupOptions");

            foreach (var entity in groups)
            {
                OutputIntervalGroupDrop.Items.Add(new ListItem(entity.IntervalGroupName, entity.OutputIntervalGroupId.ToString()));
            }
        }
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        PerformSearch(SearchText.Text, f => TextSearcher.IsMatch(f.FilterName, f.DisplayWhereClause));
    }

}
