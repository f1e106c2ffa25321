/*
 * User control that lists descriptive report entities and builds the link used to open each one.
 * Workspace reports link by workspace id with the Reports role, and other reports link by the
 * current project id.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Reports_Controls_List : ListUserControl<IDescriptiveEntity>
{
    public ViewReportPageLink UpdatePageLink { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected UrlCreator GetUrlCreator(IDescriptiveEntity entity)
    {
        // Null update page link indicates that reports may not be updated
        if (UpdatePageLink == null)
        {
            // Returning null here means no link is built for any entity.
            return null;
        }

        // Workspace entities carry their own workspace id, and any other entity is linked through
        // the current project id.
        if (entity is WorkspaceDescriptiveEntity)
        {
            return UpdatePageLink.WorkspaceReport(
                ((WorkspaceDescriptiveEntity) entity).WorkspaceId,
                entity.EntityId,
                CymeVik.Common.Core.Enums.SystemRole.Reports,
                entity.Name,
                entity.Description);
        }

        return UpdatePageLink.StandardReport(
            (int) ContextManager.Current.CurrentProjectId,
            entity.EntityId,
            entity.Name,
            entity.Description);
    }
}
