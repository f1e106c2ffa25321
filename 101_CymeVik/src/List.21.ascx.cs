/*
 * Lists workspaces through the generic list user control base class, handing it the page's list
 * view and running a text search when the form is submitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews.Common;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Styles;
using Telerik.Web.UI;

public partial class Workspaces_Controls_List : ListUserControl<DisplayWorkspace>
{
    // ***********************************************************************
    // Protected Methods
    // ***********************************************************************
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        // The base class reaches the list view declared in the markup through this override.
        return this.ListView;
    }

    // ***********************************************************************
    // Events
    // ***********************************************************************
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // A workspace matches when the searcher finds the typed text in its name or its
        // description; the predicate and the raw text both go to PerformSearch.
        this.PerformSearch(SearchText.Text, w => this.TextSearcher.IsMatch(w.Name, w.Description));
    }
}
