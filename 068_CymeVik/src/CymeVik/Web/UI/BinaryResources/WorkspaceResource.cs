/*
 * Builds the binary payload for a workspace entity entirely in the constructor, choosing the path
 * by the integer WorkspaceEntityType parameter. A document is fetched by DocumentId, and its
 * stored file name and stream are passed through unchanged. For a chart, the definition comes from
 * the session data cache when UseCache is true and is otherwise loaded by EntityDefinitionId. The
 * chart's data view dataset is then read for the RoleId role, aggregated, bound to a
 * RadTimeSeriesChart and rendered as an image into a MemoryStream. Any other entity type throws.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using CymeVik.Business;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.UserNS;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core.Linq;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Workspaces;

namespace CymeVik.Web.UI.BinaryResources
{
    public class WorkspaceResource : BinaryResource
    {
        #region Constructors (1) 

        public WorkspaceResource(ParameterCollection parameters)
            : base(parameters)
        {
            WorkspaceEntityType entityType = (WorkspaceEntityType)Parameters.Get<int>("WorkspaceEntityType");
            // A null UseCache is treated like false.
            bool? useCache = Parameters.Get<bool?>("UseCache");

            switch (entityType)
            {
                case WorkspaceEntityType.Document:
                    int documentId = Parameters.Get<int>("DocumentId");
                    BinaryDocumentInfo document = DocumentManager.GetDocument(documentId);
                    _fileName = document.FileName;
                    _stream = document.Stream;
                    break;

                case WorkspaceEntityType.Chart:
                    ChartDefinition chartDefinition;
                    if (useCache != null && useCache.Value)
                    {
                        // The cached definition is read without consulting EntityDefinitionId, so
                        // that parameter is needed only when the cache is not used.
                        chartDefinition = SessionManager.DataCache.GetCachedObject<int, ChartDefinition>(DataLoaders.WorkspaceDataLoaders.Chart, true);
                    }
                    else
                    {
                        int entityDefinitionId = Parameters.Get<int>("EntityDefinitionId");
                        chartDefinition = WorkspaceManager.GetChartDefinition(entityDefinitionId);
                    }

                    DataViewDefinition dataViewDefinition = WorkspaceManager.GetDataViewDefinition(chartDefinition.DataViewDefinitionId, false);
                    UserRoleEnum role = UserRoleEnum.GetRoleFromId(Parameters.Get<int>("RoleId"));
                    RadTimeSeriesChart control = CreateRadTimeSeriesChart(dataViewDefinition, chartDefinition, role);

                    Stream chartStream = GetChartStream(control);
                    // Only an extension is set, so chart resources carry no base file name.
                    _fileName = ".gif";
                    _stream = chartStream;
                    break;

                default:
                    // Construction ends here with no stream set, so there is nothing for Close to
                    // release.
                    throw new Exception("Unknown WorkspaceEntityType: " + entityType);
            }
        }

        #endregion Constructors 

        #region Methods (2) 

        // Private Methods (2) 

        private static Stream GetChartStream(RadTimeSeriesChart control)
        {
            // The stream is later closed by BinaryResource.Close, because ShouldCloseStream keeps
            // its default of true.
            MemoryStream stream = new MemoryStream();
            control.GetBitmap().Save(stream, ImageFormat.Jpeg);
            return stream;
        }

        private static RadTimeSeriesChart CreateRadTimeSeriesChart(DataViewDefinition dataViewDefinition, ChartDefinition chartDefinition, UserRoleEnum role)
        {
            RadTimeSeriesChart control = new RadTimeSeriesChart();
            // Data is fetched for the given role before aggregation, so the chart shows what that
            // role's data access returns.
            DataSetCrossTabData data = new WorkspaceReportDataAccessor().GetData(dataViewDefinition.DataSetId, role);
            control.AggregationCollection = new Aggregator(dataViewDefinition, data).Aggregate();
            control.ChartDefinition = chartDefinition;
            // DataBind runs only after both AggregationCollection and ChartDefinition are
            // assigned, and GetChartStream then renders the bound control.
            control.DataBind();
            return control;
        }

        #endregion Methods 
    }
}
