/*
 * Lists file definitions, handing its ListView to the base list control and exposing a settable
 * WorkspaceId.
 */
using CymeVik.Business.Authorization;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Resources;

public partial class Files_Controls_List : ListUserControl<FileDefinition>
{
    public int WorkspaceId { get; set; }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
