/*
 * Lists chart summaries through the base list control, exposing its ListView and a WorkspaceId
 * that the host sets.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public partial class Charts_Controls_List : CymeVik.Web.UI.Core.ListUserControl<ChartDefinitionForDisplay>
{
    #region Properties

    public int WorkspaceId { get; set; }

    #endregion


    #region Methods

    public override ListViewDecorator GetListView()
    {
        return this.ListView;
    }

    #endregion
}
