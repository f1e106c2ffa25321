/*
 * Telerik-based chart that draws a Histogram as a single bar series. Assigning the Histogram
 * property rebuilds the chart: it clears the series, sets the title, legend and plot styling,
 * resets both axes, then adds one bar and one x-axis label per bin.
 */
using System;
using System.Drawing;

using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls;

namespace CymeVik.Web.UI.App_Code.Controls
{
	public class HistogramChart : StxChart
	{
		private Histogram _histogram;

		public Histogram Histogram
		{
			get { return _histogram; }
			// Assigning rebuilds the chart immediately; assigning null leaves the current chart
			// unchanged.
			set { _histogram = value; CreateChart(); }
		}

		private void CreateChart()
		{
			if (Histogram != null)
			{
				Series.Clear();
				Initialize();
				AddSeries();
			}		
		}

		private void AddSeries()
		{
			Telerik.Charting.ChartSeries series = new Telerik.Charting.ChartSeries();
			series.Appearance.FillStyle.MainColor = ColorTranslator.FromHtml("#598beb");
			series.Appearance.FillStyle.SecondColor = ColorTranslator.FromHtml("#598beb");
			series.Appearance.LabelAppearance.Visible = false;
			Series.Add(series);

			var bins = Histogram.Bins;

			if (bins != null)
			{
				for (int i = 0; i < bins.Count; i++)
				{
					HistogramBin bin = bins[i];
					// The x label is the bin's Start rounded to one decimal, so 3.14159 becomes
					// "3.1", formatted with the current culture.
					double endValue = Math.Round(bin.Start, 1);
					// Each bar's height is the bin's Value.
					series.AddItem(new Telerik.Charting.ChartSeriesItem(bin.Value));

					string xValue = endValue.ToString();
					PlotArea.XAxis.AddItem(xValue);
				}
			}
		}

		private void Initialize()
		{
			ChartTitle.TextBlock.Text = ResourceContext.ResourceProvider.GetText(ResourceType.Lookup, "Histogram");
			ChartTitle.Appearance.Position.AlignedPosition = Telerik.Charting.Styles.AlignedPositions.Top;

			Legend.Appearance.Visible = false;
			AutoLayout = true;
			PlotArea.Appearance.Border.Visible = false;
			PlotArea.Appearance.FillStyle.MainColor = Color.Transparent;
			PlotArea.Appearance.FillStyle.SecondColor = Color.Transparent;
			PlotArea.XAxis.Appearance.MajorGridLines.Visible = false;
			PlotArea.XAxis.Appearance.MajorTick.Visible = true;
			PlotArea.YAxis.Appearance.MajorGridLines.Visible = true;
			PlotArea.YAxis.Appearance.MajorGridLines.Color = System.Drawing.Color.DarkGray;
			
			SetupAxes();
		}

		private void SetupAxes()
		{
			// Both axes are cleared so a rebuild does not add to the previous histogram's labels.
			PlotArea.XAxis.Clear();
			PlotArea.YAxis.Clear();
			PlotArea.XAxis.AutoScale = false;
			PlotArea.XAxis.Appearance.LabelAppearance.RotationAngle = 45;
			PlotArea.XAxis.AxisLabel.Appearance.Visible = true;
			// The x-axis label is taken from the histogram's descriptive statistics name, and the
			// y-axis label is the localized "Frequency".
			PlotArea.XAxis.AxisLabel.TextBlock.Text = this.Histogram.DescriptiveStatistics.Name;
			PlotArea.YAxis.AxisLabel.Appearance.Visible = true;
			PlotArea.YAxis.AxisLabel.TextBlock.Text = ResourceContext.ResourceProvider.GetText(ResourceType.Lookup, "Frequency");
		}
	}
}
