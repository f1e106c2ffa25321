/*
 * Lists data view definitions for display and hands its DataViewDefinitionListView to the
 * ListUserControl base through GetListView. Callers can set the WorkspaceId property.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_List : ListUserControl<DataViewDefinitionForDisplay>
{
    protected DataViewDefinitionListView ListView;

    public int WorkspaceId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
