/*
 * Draws a Histogram as a bar chart on StxChart. Assigning the Histogram property rebuilds the
 * chart at once: it clears old series, styles the title, legend and plot area, resets both axes,
 * then adds one bar per bin, labelled with the bin's start.
 */
using System;
using System.Drawing;
using CymeVik.Business.Core.Utils;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls;
using Telerik.Charting;
using Telerik.Charting.Styles;

namespace CymeVik.Web.UI.App_Code.Controls
{
	public class HistogramChart : StxChart
	{
		private Histogram _histogram;
		public Histogram Histogram
		{
			get { return _histogram; }
			set
			{
				_histogram = value;
				CreateChart();
			}
		}

		private void CreateChart()
		{
			// Assigning null leaves the chart as it was.
			if (Histogram != null)
			{
				Series.Clear();
				Initialize();
				AddSeries();
			}
		}

		private void AddSeries()
		{
			var series = new ChartSeries();
			series.Appearance.FillStyle.MainColor = ColorTranslator.FromHtml("#598beb");
			series.Appearance.FillStyle.SecondColor = ColorTranslator.FromHtml("#598beb");
			series.Appearance.LabelAppearance.Visible = false;
			Series.Add(series);

			// Null bins give an empty series. Each label is the bin start rounded to one decimal
			// and written in the current culture, e.g. 2.36 shows as 2.4.
			var bins = Histogram.Bins;
			if (bins != null)
			{
				for (var i = 0; i < bins.Count; i++)
				{
					var bin = bins[i];
					var binValue = Math.Round(bin.Start, 1);
					var dataPoint = new ChartSeriesItem(bin.Value);
					series.AddItem(dataPoint);

					var labelValue = binValue.ToString();
					PlotArea.XAxis.AddItem(labelValue);
				}
			}
		}

		private void Initialize()
		{
			ChartTitle.TextBlock.Text = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Histogram");
			ChartTitle.Appearance.Position.AlignedPosition = AlignedPositions.Top;
			Legend.Appearance.Visible = false;
			AutoLayout = true;
			PlotArea.Appearance.Border.Visible = false;
			PlotArea.Appearance.FillStyle.MainColor = Color.Transparent;
			PlotArea.Appearance.FillStyle.SecondColor = Color.Transparent;
			PlotArea.XAxis.Appearance.MajorGridLines.Visible = false;
			PlotArea.XAxis.Appearance.MajorTick.Visible = true;
			PlotArea.YAxis.Appearance.MajorGridLines.Visible = true;
			PlotArea.YAxis.Appearance.MajorGridLines.Color = Color.DarkGray;
			// The axes are cleared here, before AddSeries adds labels, so a new histogram does not
			// keep the previous labels.
			SetupAxes();
		}

		private void SetupAxes()
		{
			PlotArea.XAxis.Clear();
			PlotArea.YAxis.Clear();

			// Auto scaling is off, so the x axis shows exactly the bin labels that AddSeries adds.
			PlotArea.XAxis.AutoScale = false;
			PlotArea.XAxis.Appearance.LabelAppearance.RotationAngle = 45f;
			PlotArea.XAxis.AxisLabel.Appearance.Visible = true;
			PlotArea.XAxis.AxisLabel.TextBlock.Text = Histogram.DescriptiveStatistics.Name;

			PlotArea.YAxis.AxisLabel.Appearance.Visible = true;
			PlotArea.YAxis.AxisLabel.TextBlock.Text = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Frequency");
		}
	}
}
