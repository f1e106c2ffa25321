/*
 * Edits a chart's name, description, code and data view, with the data view list loaded for the
 * entity's workspace. Changing the data view clears the chart's items and removes the cached data
 * view, so the next read loads the new one.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using System.Collections.Generic;
using System.Linq;

public partial class Charts_Controls_Attributes : UpdateEntityUserControl<ChartDefinition>
{
    #region Properties

    protected IList<IEntity> DataViews
    {
        get
        {
            // The workspaceId parameter is set from the entity before each fetch of the list.
            base.SessionManager.DataCache.Parameters["workspaceId"] = base.Entity.WorkspaceId;
            return base.DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewList).Cast<IEntity>().ToList();
        }
    }
    #endregion

    #region Methods

    public override void Save()
    {
        var chart = this.Entity;
        chart.ChartDefinitionName = this.Name.Text;
        chart.Description = this.Description.Text;
        chart.Code = this.Code.Text;
        // Items belong to the old data view and are cleared only on a real change; resubmitting
        // the same view keeps them.
        if (chart.DataViewDefinitionId != TypeConvert.ChangeType<int>(this.DataViewDrop.SelectedValue))
        {
            chart.ChartItemDefinitionList.Clear();
            base.DataCache.Remove(WorkspaceDataLoaders.DataView);
            chart.DataViewDefinitionId = TypeConvert.ChangeType<int>(this.DataViewDrop.SelectedValue);
        }
    }
    #endregion
}
