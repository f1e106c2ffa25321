/*
 * Lists a chart's items and raises NewItem when the new button is clicked, leaving the page that
 * hosts the control to create and show the new item. AllowNew and GetDisplayName both read the
 * cached chart and the cached data view on each call.
 */
using System;
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public class ChartItems_Controls_List : ListUserControl<ChartItemDefinition>
{
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewButton;
    protected CymeVik.Web.UI.App_Code.ChartItemDefinitionListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    public event EventHandler<EventArgs> NewItem;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    public ChartDefinition ChartDefinition
    {
        get { return DataCache.GetCachedObject<int, ChartDefinition>(WorkspaceDataLoaders.Chart, true); }
    }

    public DataViewDefinition DataViewDefinition
    {
        get {
            // Set before each read so the data view loader sees false for this parameter.
            SessionManager.DataCache.Parameters["includeHasDataFlag"] = false;
            return DataCache.GetCachedObject<int, bool, DataViewDefinition>(WorkspaceDataLoaders.DataView, true); 
        }
    }
   
    protected bool AllowNew
    {
        // Compares counts, not which items are used. For example, 3 data view items and 2 chart
        // items allow a new one, while 3 and 3 do not.
        get { return DataViewDefinition.DataViewItemDefinitionList.Count > ChartDefinition.ChartItemDefinitionList.Count; }
    }

    protected string GetDisplayName(ChartItemDefinition item)
    {
        // The lookup result is used directly, so the data view must hold an item for every chart
        // item's id.
        return DataViewDefinition.GetItem(item.DataViewItemDefinitionId).DisplayName;
    }

    protected void NewButton_Click(object sender, EventArgs e)
    {
        // The event is raised only when a handler is attached; otherwise the click does nothing.
        if (NewItem != null)
        {
            NewItem(this, EventArgs.Empty);
        }
    }
}
