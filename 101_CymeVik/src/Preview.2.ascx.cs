/*
 * Shows a preview of the data view being edited. On DataBind, after the base binding, it
 * aggregates the entity over a cross-tab of the workspace's data set, lays the result out as a
 * table and adds the markup to PreviewPanel.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Resources;

public class DataViews_Controls_Preview : EntityUserControl<DataViewDefinition>
{
    protected Panel PreviewPanel;

    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    /// <summary>
    /// Not cached: every read fetches the cross-tab again, and GeneratePreview reads it once per
    /// preview.
    /// </summary>
    protected DataSetCrossTabData CrossTab
    {
        get 
        {
            ProjectRoles roles = (ProjectRoles)DataCache.Parameters["projectRoles"];
            DataSetExportMetaData meta = MetaData;
            return DataSetManager.GetExportCrossTabData(UserId, meta, roles, meta.DataSet.FilterId, SystemRole.DatasetManagement); 
        }
    }

    public override void DataBind()
    {
        base.DataBind();
        GeneratePreview();
    }

    private void GeneratePreview()
    {
        Aggregator aggregator = new Aggregator(Entity, CrossTab);
        AggregationCollection aggregations = aggregator.Aggregate();

        TableDefinition table = new TableDefinition();
        // A new table definition with a fixed layout is used only to choose and drive the layout
        // processor; it is not taken from the entity.
        table.TableLayoutType = TableLayoutType.HeaderOutputWithMultipleVariablesPerRow;
        ITableLayoutProcessor processor = TableLayoutProcessorManager.GetTableLayoutProcessor(table.TableLayoutType);

        // The processor's output is added as a literal, so it is written into the page as-is,
        // after a line break.
        string previewValue = "<br>" +processor.Process(aggregations, table);

        // Adds to the panel's existing controls rather than replacing them.
        PreviewPanel.Controls.Add(new LiteralControl(previewValue));
    }
}
