/*
 * Lists a workspace's users. After a user has been added, the browser goes back to the current
 * page through the session's page history.
 */
using System;

using App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Dialogs;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Business.Workspaces;

public partial class Users_Controls_WorkspaceList : ListUserControl<WorkspaceUsers>
{
    #region Properties

    public int WorkspaceId { get; set; }

    #endregion

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void UserAddedButton_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToCurrentPage();
    }
}
