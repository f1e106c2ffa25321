/*
 * List control over workspace users that exposes its ListView to the ListUserControl base.
 * UserAddedButton returns to the current page in page history.
 */
using System;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Interfaces;
using CymeVik.Web.UI.Navigation;

public partial class Users_Controls_WorkspaceList : ListUserControl<WorkspaceUsers>
{
    public int WorkspaceId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void UserAddedButton_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToCurrentPage();
    }
}
