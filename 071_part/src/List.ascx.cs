/*
 * Lists table definitions; GetListView gives the base list control the markup's ListView to work
 * with.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controllers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Util;
using CymeVik.Common.Core.ExtensionMethods;

public partial class Tables_Controls_List : ListUserControl<TableDefinitionForDisplay>
{
    /// <summary>
    /// Settable by callers; this class never reads it.
    /// </summary>
    public int WorkspaceId { get; set; }
    
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
