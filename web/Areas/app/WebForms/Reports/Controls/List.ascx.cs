/*
 * Lists reports and builds the link for each row. Workspace reports link through their workspace
 * id with the Reports role. Every other entity links as a standard report of the project currently
 * in context.
 */
using CymeVik.Business.Projects;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public class Reports_Controls_List : ListUserControl<IDescriptiveEntity>
{
    protected IDescriptiveEntityListView ListView;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected UrlCreator GetUrlCreator(IDescriptiveEntity entity)
    {
        if (entity is WorkspaceDescriptiveEntity)
            return PageLinks.Reports.View.WorkspaceReport(((WorkspaceDescriptiveEntity) entity).WorkspaceId,
                                                           entity.EntityId, UserRole.Reports, entity.Name,
                                                           entity.Description);
        return PageLinks.Reports.View.StandardReport((int) ContextManager.Current.CurrentProjectId,
                                                      entity.EntityId, entity.Name, entity.Description);
    }
}
