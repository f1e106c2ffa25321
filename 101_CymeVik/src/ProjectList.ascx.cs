/*
 * Shows a project's users in ListView, plus a drop-down of users from the cached NonProjectUsers
 * loader. Choosing one from the drop-down redirects to role assignment for the current project.
 * Row commands on data items raise Delete with the row's key, so the deletion itself is left to
 * the listener. On postbacks the list is rebound in OnPreRender, after event handlers have run.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using Users = CymeVik.Business.Security.Users;

using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation;

public partial class Users_Controls_ProjectList : EntityUserControl<List<Users>>
{
    public event ListUserControlCommandHandler Delete;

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

    public List<DisplayUser> Users
    {
        get
        {
            var users = DataCache.GetCachedObject<int, int, List<DisplayUser>>(UsersDataLoaders.NonProjectUsers);
            
            return users;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if(IsPostBack)
        {
            ReDataBind();
        }
    }

    protected void SelectUserButton_Click(object sender, EventArgs e)
    {
        // SelectedValue is a string, and TypeConvert turns it into the user id.
        var userId = TypeConvert.ChangeType<int>(UserList.SelectedValue);
        // CurrentProjectId is nullable, and .Value throws InvalidOperationException when no
        // project is current.
        PageLinks.Projects.UserRoleAssignment.UrlCreator(ContextManager.Current.CurrentProjectId.Value,userId).Redirect();
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Empty and insert items carry no data key, so they are ignored.
        if(e.Item.ItemType!=ListViewItemType.DataItem)
        {
            return;
        }

        var id = ListView.GetDataKey<int>(e.Item);

        if (Delete!=null)
        {
            Delete(id, this, EventArgs.Empty);
        }
    }
}
