/*
 * Builds an HTML preview of a data view definition when DataBind runs. Cross-tab data is fetched
 * using the workspace metadata, the data set's filter and the projectRoles cache parameter. It is
 * aggregated against the entity and laid out by the processor for a by-page table, and the markup
 * is added to the preview panel.
 */
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataViews_Controls_Preview : EntityUserControl<DataViewDefinition>
{
    protected Panel PreviewPanel;

    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    protected DataSetCrossTabData CrossTab
    {
        get
        {
            // The projectRoles parameter must hold a ProjectValue, or this cast throws. Each read
            // of CrossTab calls DataSetManager again.
            var projectRoles = (ProjectValue)(DataCache.Parameters["projectRoles"]);
            var metaData = MetaData;
            return
                DataSetManager.GetExportCrossTabData(UserId, metaData, projectRoles, metaData.DataSet.FilterId,
                                                     UserRoleEnum.DATASET_MANAGEMENT);
        }
    }

    public override void DataBind()
    {
        base.DataBind();
        GeneratePreview();
    }

    private void GeneratePreview()
    {
        var aggregator = new Aggregator(Entity, CrossTab);
        var aggregationSets = aggregator.Aggregate();
        var tableDefinition = new TableDefinition();
        tableDefinition.TableLayoutType = TableLayoutType.ByPage;
        var processor = TableLayoutProcessorManager.GetTableLayoutProcessor(tableDefinition.TableLayoutType);
        // A new TableDefinition with only its layout type set drives the processor. Each call adds
        // another literal control to the panel.
        var preview = "<br>" + processor.Process(aggregationSets, tableDefinition);
        PreviewPanel.Controls.Add(new LiteralControl(preview));
    }
}
