/*
 * Lists users found by an IUserSearcher for the text in SearchText, and raises ItemAdded when a
 * row's select button is clicked. The search runs in Page_Load on the first request. On visible
 * postbacks it runs in OnPreRender, after click handlers have run.
 */
using System;
using System.Web.UI;
using CymeVik.Business.User;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.App_Code;

using CymeVik.Common.Core.Enums;

using CymeVik.Common.Core.License;

using CymeVik.Web.UI.Core;

using CymeVik.Web.UI.Core.Pages;

using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Web.UI.Controls;

using CymeVik.Web.UI.Interfaces;

using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Business.Security;
using CymeVik.Core.Utils;

using CymeVik.Common.Core.Utils;

using CymeVik.Business.Managers;

using CymeVik.Core.Caches;

using CymeVik.Web.UI.Controls.ListViews;

public partial class Users_Controls_Finder : EntityUserControl<IUserSearcher>
{
    public int WorkspaceId { get; set; }

    public event EventHandler<UserFinderItemEventArgs> ItemAdded;

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            PerformSearch();
    }

    private void PerformSearch()
    {
        ListView.DataSource = Entity.FindUsers(SearchText.Text);
        ReDataBind();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Searching here rather than in Page_Load means the results match SearchText as posted,
        // and a hidden control skips the query.
        if(IsPostBack && Visible)
        {
            PerformSearch();
        }
    }

    protected void SelectButton_Click(object sender, EventArgs e)
    {
        // sender is the button inside a row, and that row's data key is the user id passed to
        // FindUser.
        int userId = ListView.GetDataKey<int>(sender);
        if(ItemAdded!=null)
            ItemAdded(this, new UserFinderItemEventArgs(Entity.FindUser(userId)));
    }
}
