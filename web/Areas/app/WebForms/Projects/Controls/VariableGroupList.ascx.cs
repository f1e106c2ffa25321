/*
 * Code-behind for a list of referenceable variable groups: the ListUserControl base gets its list
 * view from GetListView, rows get export links from GetExportVariableGroupUrlCreator, and saving a
 * quick edit clears the cache and binds the list again.
 */
using CymeVik.Business;
using CymeVik.Business.Variables;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Projects_Controls_VariableGroupList : ListUserControl<IReferenceableVariableGroup>
{
    #region Page Event(s)

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion

    #region Functions

    protected UrlCreator GetExportVariableGroupUrlCreator(IVariableGroup row)
    {
        // The group identity is cast to int and sent with the row's category to build the export
        // link.
        return PageLinks.VariableGroups.Export.UrlCreator((int) row.VariableGroupIdentity, row.Category);
    }

    #endregion

    #region Event(s)

    protected void SaveQuickEditButton_Click(Object sender, EventArgs e)
    {
        // Clearing first means the rebind below reloads the edited rows instead of reusing cached
        // ones.
        ClearCache();
        ReDataBind();
    }

    #endregion
}
