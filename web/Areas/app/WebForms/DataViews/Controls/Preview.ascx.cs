/*
 * Renders an HTML preview of the bound data view definition each time the control is data-bound.
 * DataBind reads export metadata and cross-tab data through the data cache, aggregates the entity
 * over that table, and adds the rendered layout to PreviewPanel as a literal. The cache must
 * already hold a non-empty "projectRoles" list.
 */
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;


public class DataViews_Controls_Preview : EntityUserControl<DataViewDefinition>
{
    protected System.Web.UI.WebControls.Panel PreviewPanel;

    protected DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
        }
    }

    protected DataSetCrossTabData CrossTab
    {
        get
        {
            // The project id comes from the first role assignment, so an empty list or a null
            // ProjectId throws here.
            IList<UserRoleAssignment> projectRoles = (IList<UserRoleAssignment>)DataCache.Parameters["projectRoles"];
            int projectId = projectRoles[0].ProjectId.Value;
            DataSetExportMetaData exportMetaData = MetaData;
            // Each read of this property logs a preview activity and fetches the data again, so
            // GeneratePreview reads it just once.
            ServiceLocator<ISystemServices>.Instance.RecordUserActivity(this.UserId, this.CustomerId, projectId, "Application Data View Preview", exportMetaData.DataSetId);
            return DataSetManager.GetExportCrossTabData(this.UserId,
                exportMetaData,
                projectId,
                projectRoles,
                exportMetaData.DataSet.FilterId, UserRole.DatasetManagement);
        }
    }

    public override void DataBind()
    {
        base.DataBind();
       
        GeneratePreview();
    }

    private void GeneratePreview()
    {
        // The cross-tab table is disposed when the using block ends, after the HTML string has
        // been built from it.
        using (DataSetCrossTabData table = CrossTab)
        {
            var aggregations = new Aggregator(Entity, table).Aggregate();

            TableDefinition tableDefinition = new TableDefinition();
            tableDefinition.TableLayoutType = TableLayoutType.DataViewPreview;
            var processor = TableLayoutProcessorManager.GetTableLayoutProcessor(tableDefinition.TableLayoutType);
            string report = "<br>" + processor.Process(aggregations, tableDefinition);
            PreviewPanel.Controls.Add(new System.Web.UI.LiteralControl(report));
        }
    }
}
