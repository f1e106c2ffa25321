/*
 * Lists the items of the cached chart, shows each item's display name by looking it up in the
 * cached data view, and raises NewItem when the new button is clicked so the hosting page can
 * react. AllowNew compares only counts, not which ids are used.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using System;

public partial class ChartItems_Controls_List : ListUserControl<ChartItemDefinition>
{
    #region Properties

    public event EventHandler<EventArgs> NewItem;

    public ChartDefinition ChartDefinition
    {
        get { return base.DataCache.GetCachedObject<int, ChartDefinition>(WorkspaceDataLoaders.Chart, true); }
    }

    public DataViewDefinition DataViewDefinition
    {
        get
        {
            base.SessionManager.DataCache.Parameters["includeHasDataFlag"] = false;
            return base.DataCache.GetCachedObject<int, bool, DataViewDefinition>(WorkspaceDataLoaders.DataView, true);
        }
    }

    protected bool AllowNew
    {
        get
        {
            // Example: 5 data view items and 3 chart items give true; equal counts give false.
            return DataViewDefinition.DataViewItemDefinitionList.Count > ChartDefinition.ChartItemDefinitionList.Count;
        }
    }
    #endregion


    #region Methods

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected string GetDisplayName(ChartItemDefinition item)
    {
        var dataViewItem = DataViewDefinition.GetItem(item.DataViewItemDefinitionId);
        return dataViewItem.DisplayName;
    }

    protected void NewButton_Click(object sender, EventArgs e)
    {
        // The null check skips raising the event when no handler is subscribed.
        if (this.NewItem != null)
        {
            this.NewItem(this, EventArgs.Empty);
        }   
    }
    #endregion
}
