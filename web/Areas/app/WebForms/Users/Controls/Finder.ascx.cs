/*
 * Searches users through the IUserSearcher entity and raises ItemAdded with the user picked from
 * the results. A search runs on the first load, and on every postback while the control is visible
 * during pre-render, so the results follow the current search text after the event handlers have
 * run.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Business.Users;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core.UserControls;

public partial class Users_Controls_Finder
   : EntityUserControl<IUserSearcher>
   {   
   public int WorkspaceId {get; set;} 
   
   public event EventHandler<UserFinderItemEventArgs> ItemAdded;

   private void Page_Load(object sender, EventArgs e)
      {
      if (!IsPostBack)
         {
         PerformSearch();
         }
      }

   private void PerformSearch()
      {
      ListView.DataSource = Entity.FindUsers(SearchText.Text, true);
      ReDataBind();
      }
      
   protected override void OnPreRender(EventArgs e)
      {
      base.OnPreRender(e);

      // A hidden finder skips the search on postback.
      if(IsPostBack && Visible)
         {
         PerformSearch();
         }
      }

   protected void SelectButton_Click(object sender, EventArgs e)
      {
      // Reads data key index 0 of the list item that contains the clicked button.
      var userId = ListView.GetDataKey<int>((System.Web.UI.Control)sender, 0);
      // With no subscribers, selecting a user has no effect.
      if (ItemAdded != null)
         {
         ItemAdded(this, new UserFinderItemEventArgs(Entity.FindUser(userId)));
         }      
      }
   }
