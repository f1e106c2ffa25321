/*
 * Lists a workspace's publishable report definitions by handing the ReportDefinitionListView to
 * the ListUserControl base through GetListView.
 */
using App_Code;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public class WorkspaceReports_Controls_List : ListUserControl<IPublishableEntity>
{
    protected ReportDefinitionListView ListView;

    public int WorkspaceId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
