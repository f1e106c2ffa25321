/*
 * Lists file definitions, handing the base list logic its FileDefinitionListView through
 * GetListView.
 */
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class Files_Controls_List : ListUserControl<CymeVik.Business.Workspaces.FileDefinition>
{
    protected FileDefinitionListView ListView;
    protected CopyButton CopyButton;
    protected DeleteButton DeleteButton;

    public int WorkspaceId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
