/*
 * Lists users found by the IUserSearcher entity for the text in SearchText, and raises ItemAdded
 * with the chosen user when a row's select button is clicked. The search runs once on the first
 * request in Page_Load. On postbacks it runs again in OnPreRender, after the click handlers, so
 * the results match the current search text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using App_Code;
using App_Code.Controls.Events;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business;
using CymeVik.Business.User;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Users_Controls_Finder : EntityUserControl<IUserSearcher>
{
    #region Properties

    public int WorkspaceId { get; set; }

    #endregion


    #region Events

    public event EventHandler<UserFinderItemEventArgs> ItemAdded;

    #endregion

    #region Event Handling

    #region Page

    void Page_Load(object sender, System.EventArgs e)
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
        
        // On postbacks the search is skipped while the control is hidden.
        if (IsPostBack && Visible)
        {
            PerformSearch();
        }
    }

    #endregion

    protected void SelectButton_Click(object sender, EventArgs e)
    {
        // The first data key of the clicked button's row is the user id, which is used to load the
        // full user for the event.
        int id = ListView.GetDataKey<int>(sender, 0);

        if (ItemAdded != null)
        {
            ItemAdded(this, new UserFinderItemEventArgs(Entity.FindUser(id)));
        }
    }

    #endregion
}
