/*
 * Lists filter rows and lets the user start a new filter for a chosen output interval group.
 * DataBind fills the group drop-down once: first the resource options, then one item per cached
 * group row. The button click reads the selected value as an int group id and redirects to the
 * new-filter page with it.
 */
using CymeVik.Data;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Menus;
using CymeVik.Data.Xsd.Filters;
using System.Linq;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core;

public class Filters_Controls_List : ListUserControl<FilterDataSet.FilterRow>
{
    protected App_Code.FilterListView ListView;
    protected System.Web.UI.WebControls.LinkButton RedirectToNewPageButton;
    protected System.Web.UI.WebControls.DropDownList OutputIntervalGroupDrop;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    protected void RedirectToNewPageButton_Click(object sender, System.EventArgs e)
    {
        // The selected value is either a resource-supplied option or a group's
        // OutputIntervalGroupId written as a string.
        int groupId = TypeConvert.ChangeType<int>(OutputIntervalGroupDrop.SelectedValue);
		PageLinks.Filters.New.UrlCreator(groupId).Redirect();
    }

    public override void DataBind()
    {
        base.DataBind();
        // Filling the list only when it is empty stops later DataBind calls from adding the group
        // items again.
        if (OutputIntervalGroupDrop.Items.Count == 0)
        {
            var data = DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>
                (OutputIntervalDataLoaders.OutputIntervalGroupList).ToList();
            OutputIntervalGroupDrop.Items.Clear();
            ResourceListUtils.PopulateList(OutputIntervalGroupDrop, "OutputIntervalGroupOptions");
            foreach (var item in data)
            {
                OutputIntervalGroupDrop.Items.Add(new System.Web.UI.WebControls.ListItem(
                        item.IntervalGroupName,
                        item.OutputIntervalGroupId.ToString()));
            }
        }
    }
}
