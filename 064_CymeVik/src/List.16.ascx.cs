/*
 * Lists table definitions for display.
 */
using System.Web.UI.WebControls;

using CymeVik.Business.Workspaces;

using CymeVik.Common.Core.StudyPages;
using CymeVik.Common.Core.Studies;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Entities;

/// <summary>
/// Summary description for Tables_Controls_List
/// </summary>
public partial class Tables_Controls_List : ListUserControl<TableDefinitionForDisplay>
{
    public int WorkspaceId { get; set; }

    /// <summary>
    /// The base list control obtains its list view through this override, which hands back the
    /// ListView control from the markup.
    /// </summary>
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
