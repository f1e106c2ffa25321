/*
 * Serves a workspace item as a binary download chosen by the WorkspaceEntityType parameter. A File
 * returns a stored document's name and stream. A Chart is taken from the session data cache when
 * UseCache is true, and otherwise is loaded by EntityDefinitionId. It is then bound to data
 * aggregated through its data view for the role given by RoleId and rendered to an image stream.
 * Any other entity type throws.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using CymeVik.Business.Managers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Workspaces;
using CymeVik.Web.UI.DataLoaders;
using ChartDefinition = CymeVik.Business.Workspaces.ChartDefinition;

namespace CymeVik.Web.UI.BinaryResources
{
	public class WorkspaceResource : BinaryResource
	{
		public WorkspaceResource(ParameterCollection parameters)
			: base(parameters)
		{
			var workspaceEntityType = (WorkspaceEntityType) Parameters.Get<int>("WorkspaceEntityType");
			var useCache = Parameters.Get<bool?>("UseCache");

			switch (workspaceEntityType)
			{
				case WorkspaceEntityType.File:
					{
						int documentId = Parameters.Get<int>("DocumentId");
						var dataEntryDocument = ServiceLocator<IDocumentServices>.Instance.GetDocumentWithStream(documentId, null);
						_fileName = dataEntryDocument.FileName;
						_stream = dataEntryDocument.Stream;
						break;
					}
				case WorkspaceEntityType.Chart:
					{

						ChartDefinition chartDefinitionNew;
						// UseCache is nullable, so a missing parameter counts as false and the
						// chart is loaded by its id.
						if (useCache == true)
						{
							chartDefinitionNew = SessionManager.DataCache.GetCachedObject<int, ChartDefinition>(WorkspaceDataLoaders.Chart, true);
						}
						else
						{
							int chartDefinitionId = Parameters.Get<int>("EntityDefinitionId");
							chartDefinitionNew = WorkspaceManager.GetChartDefinition(chartDefinitionId);
						}

						// The chart's data view supplies the data set id and the aggregation
						// settings used in CreateRadTimeSeriesChart.
						var dataViewDefinition = WorkspaceManager.GetDataViewDefinition(chartDefinitionNew.DataViewDefinitionId, false);

						var role = UserRole.GetSystemRole(Parameters.Get<int>("RoleId"));

						var stream = GetChartStream(CreateRadTimeSeriesChart(dataViewDefinition, chartDefinitionNew, role));

						_fileName = ".gif";
						_stream = stream;

						break;
					}
				default:
					throw new Exception("Unknown WorkspaceEntityType: " + workspaceEntityType);
			}
		}

		/// <summary>
		/// Fetches the data set rows visible to the given role, aggregates them through the data
		/// view definition, and binds the chart only after both the aggregations and the chart
		/// definition are assigned.
		/// </summary>
		static RadTimeSeriesChart CreateRadTimeSeriesChart(DataViewDefinition dataViewDefinition, ChartDefinition chartDefinition, UserRole role)
		{
			var radTimeSeriesChart = new RadTimeSeriesChart();
			var data = new WorkspaceReportDataAccessor().GetData(dataViewDefinition.DataSetId, role);
			{
				radTimeSeriesChart.AggregationCollection = new Aggregator(dataViewDefinition, data).Aggregate();
			}
			radTimeSeriesChart.ChartDefinition = chartDefinition;
			radTimeSeriesChart.DataBind();
			return radTimeSeriesChart;
		}

		/// <summary>
		/// Renders the bound chart to a bitmap and writes it as JPEG into a new in-memory stream,
		/// which becomes the resource body.
		/// </summary>
		static Stream GetChartStream(RadTimeSeriesChart control)
		{
            var stream = new MemoryStream();

			control.GetBitmap().Save((Stream)stream, ImageFormat.Jpeg);

			return stream;
		}
	}
}
