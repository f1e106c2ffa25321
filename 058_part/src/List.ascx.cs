/*
 * Lists file definitions, handing the base list control the ListView declared in markup.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business;
using CymeVik.Business.Workspaces;

public partial class Files_Controls_List : ListUserControl<FileDefinition> {

  public override ListViewDecorator GetListView() { return ListView; }
}
