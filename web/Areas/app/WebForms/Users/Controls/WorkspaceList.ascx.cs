/*
 * Lists the users of a workspace. When the add-user button posts back, the page history is sent
 * back to the current page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;

public partial class Users_Controls_WorkspaceList : ListUserControl<WorkspaceUser>
{
    public int WorkspaceId { get; set; }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void UserAddedButton_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToCurrentPage();
    }
}
