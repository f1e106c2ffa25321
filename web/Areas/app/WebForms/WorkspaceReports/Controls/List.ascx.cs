/*
 * Shows publishable entities in a list user control; GetListView hands out the ListView field, and
 * the control also carries execute, copy and delete buttons and a settable WorkspaceId.
 */
using CymeVik.Web.UI.Controls.ListViews;


public class WorkspaceReports_Controls_List : CymeVik.Web.UI.Core.ListUserControl<CymeVik.Common.Core.Entities.IPublishableEntity>
{
    protected CymeVik.Web.UI.App_Code.ReportDefinitionListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.IconButton ExecuteReportButton;
    protected CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    public int WorkspaceId { get; set; }

    /// <summary>
    /// Returns the declared ReportDefinitionListView as the decorator type callers expect.
    /// </summary>
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
}
