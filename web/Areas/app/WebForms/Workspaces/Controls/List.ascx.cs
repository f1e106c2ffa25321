/*
 * List control for workspaces. It exposes its list view to the base list control and filters the
 * list when the search button is pressed.
 */
using System;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Workspaces;

public partial class Workspaces_Controls_List : ListUserControl<DisplayWorkspace>
{
	#region Controls

    protected TextBox SearchText;
    protected DisplayWorkspaceListView ListView;
    protected CopyButton CopyButton;
    protected DeleteButton DeleteButton;

    #endregion

	#region Controls Overrides

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion
    
	#region UI Events

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // Keeps the workspaces whose name or description matches the search text entered.
        PerformSearch(SearchText.Text, w => TextSearcher.IsMatch(w.Name, w.Description));
    }

	#endregion
}
