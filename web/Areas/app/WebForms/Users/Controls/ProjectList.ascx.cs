/*
 * Shows a list of users given as the entity. It also lets the viewer pick a user from a cached
 * list of non-project users and opens the role-assignment page for that user in the current
 * project. A row command raises Delete with that row's user id; the host does the removal, not
 * this control.
 */
using System;
using System.Collections.Generic;

using App_Code;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business;
using CymeVik.Business.Security;

using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Users_Controls_ProjectList : EntityUserControl<List<User>>
{
    public event ListUserControlCommandHandler Delete;

    public List<DisplayUser> Users
    {
        get
        {
            // The non-project users come from the data cache through the NonProjectUsers loader
            // rather than from the entity.
            return DataCache.GetCachedObject<int, int, List<DisplayUser>>(UsersDataLoaders.NonProjectUsers);
        }
    }

    public override void DataBind()
    {
        ListView.DataSource = Entity;

        base.DataBind();
    }


    protected void AddUser_Click(object sender, EventArgs e)
    {
        ShowDialog("_dialog");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        UserList.DataSource = Users;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // On postbacks the list is bound again after the event handlers have run, so it shows any
        // changes they made.
        if (IsPostBack)
        {
            ReDataBind();
        }
    }

    protected void SelectUserButton_Click(object sender, EventArgs e)
    {
        // The dropdown's value is converted to an int user id. The redirect reads
        // CurrentProjectId.Value, so a current project must be set.
        int userId = TypeConvert.ChangeType<int>(UserList.SelectedValue);

        PageLinks.Projects.UserRoleAssignment.UrlCreator(ContextManager.Current.CurrentProjectId.Value, userId).Redirect();
    }

    protected void ListView_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        // Commands from rows that are not data rows are ignored, because only data items are
        // looked up by data key below.
        if (e.Item.ItemType != System.Web.UI.WebControls.ListViewItemType.DataItem)
        {
            return;
        }

        int id = ListView.GetDataKey<int>(e.Item, 0);

        if (Delete != null)
        {
            // The row's user id goes in the first argument, with this control as the sender.
            Delete(id, this, EventArgs.Empty);
        }
    }
}
