/*
 * Shows a project's user list and a dialog for picking a user from the non-project users. Picking
 * one redirects to the role-assignment page for the current project. Delete commands on list rows
 * are passed to the Delete event with the row's user ID. The list is rebound on every postback
 * during pre-render, after the event handlers have run.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

   public partial class Users_Controls_ProjectList : EntityUserControl<List<User>>
      {
      public event ListUserControlCommandHandler Delete;

      public List<DisplayUser> Users
         {
         get { return DataCache.GetCachedObject<int, int, List<DisplayUser>>(UsersDataLoaders.NonProjectUsers); }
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
         // Only assigns the data source on each load; binding happens elsewhere.
         UserList.DataSource = Users;
         }

      protected override void OnPreRender(EventArgs e)
         {
         base.OnPreRender(e);
         // Rebinding after postback events makes the list reflect any changes they made.
         if (IsPostBack)
            {
            ReDataBind();
            }
         }

      protected void SelectUserButton_Click(object sender, EventArgs e)
         {
         // The dropdown's selected value is converted to a user ID.
         int userId = TypeConvert.ChangeType<int>(UserList.SelectedValue);

         // CurrentProjectId must have a value here, because .Value on an empty nullable throws.
         PageLinks.Projects.UserRoleAssignment.UrlCreator(ContextManager.Current.CurrentProjectId.Value, userId).Redirect();
         }

      protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
         {
         // Commands from rows that are not data items are ignored.
         if (e.Item.ItemType != ListViewItemType.DataItem)
            {
            return;
            }

         var userId = ListView.GetDataKey<int>(e.Item);
         // With no subscribers, the command has no effect.
         if (Delete != null)
            {
            Delete(userId, this, EventArgs.Empty);
            }
         }
      }
