/*
 * Lists variable groups, builds an export link for each row from its identity and category, and
 * refreshes the list after a quick edit is saved.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

using System;

public partial class Projects_Controls_VariableGroupList : ListUserControl<IReferenceableVariableGroup>
{
    /// <summary>Gets the ListView to populate with data.</summary>
    /// <returns>The ListView to populate with data.</returns>
    public override ListViewDecorator GetListView()
    {
        return this.ListView;
    }

    protected UrlCreator GetExportVariableGroupUrlCreator(IVariableGroup row)
    {
        // The identity is cast to int for the export URL, which also carries the group's category.
        int id = (int)row.VariableGroupIdentity;
        VariableGroupCategory category = row.Category;
        return PageLinks.VariableGroups.Export.UrlCreator(id, category);
    }

    protected void SaveQuickEditButton_Click(object sender, EventArgs e)
    {
        // The cache is cleared first so the rebind does not reuse cached data.
        this.ClearCache();
        this.ReDataBind();
    }
}
