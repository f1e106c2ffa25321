/*
 * Lists a workspace's report definitions with execute, copy and delete buttons. The base list
 * control reaches the ReportDefinitionListView only through GetListView, and WorkspaceId is a
 * plain property with no logic of its own.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.App.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Filters;
using CymeVik.Web.App;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class WorkspaceReports_Controls_List : ListUserControl<IPublishableEntity>
{
    protected ReportDefinitionListView ListView;
    protected IconButton ExecuteReportButton;
    protected CopyButton CopyButton;
    protected DeleteButton DeleteButton;

    public int WorkspaceId { get; set; }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
