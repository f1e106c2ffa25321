/*
 * Lists projects through a ProjectListView that it hands to the base list code, and on submit it
 * passes the search box text to PerformSearch with a predicate that tests each row's ProjectName.
 */
using System;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.EntityLists;
using ScriptManager = System.Web.UI.ScriptManager;

public partial class Projects_Controls_List : ListUserControl<ProjectDataSet.ProjectRow>
{
    public bool AllowNew { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        var searchText = SearchText.Text;
        PerformSearch(searchText, p => TextSearcher.IsMatch(p.ProjectName));
    }
}
