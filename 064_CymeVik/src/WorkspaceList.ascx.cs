/*
 * Lists workspace data sets in a list view. It checks whether the current user may export data
 * from a given project of the current customer, and it hands its list view to the base list
 * control.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

public partial class DataSets_Controls_WorkspaceList : ListUserControl<WorkspaceDataSet>
{
    protected bool HasAccess(int projectId)
    {
        // The third argument is null, so the check covers only the customer and project.
        return CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, projectId, null, UserPermission.ExportData);
    }

    /// <summary>
    /// Returns a list view decorator.
    /// </summary>
    /// <returns>a list view decorator.</returns>
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
