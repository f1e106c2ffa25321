/*
 * Draws a Telerik chart of a histogram. Setting Histogram rebuilds the chart at once: it clears
 * the old series, sets the title, colours and axes, and then adds one series item per bin. Each
 * item's x-axis label is the bin's start rounded to one decimal place. Setting Histogram to null
 * leaves the existing chart unchanged.
 */
using System;
using System.Web;
using Telerik.Charting;
using Telerik.Charting.Styles;
using CymeVik.Web.UI.Controls;

namespace App_Code.Controls
{
    public class HistogramChart : StxChart
    {
        private CymeVik.Business.Workspaces.Histogram _histogram;

        public CymeVik.Business.Workspaces.Histogram Histogram
        {
            get { return _histogram; }
            set
            {
                _histogram = value;
                // The rebuild happens in the setter, so reading Histogram never redraws anything.
                CreateChart();
            }
        }

        private void CreateChart()
        {
            // A null histogram skips the rebuild, and the series from the previous histogram stay
            // in place.
            if (Histogram != null)
            {
                // clear the chart series
                Series.Clear();

                // create the chart
                Initialize();

                // add the series
                AddSeries();
            }
        }

        private void AddSeries()
        {
            ChartSeries histogramSeries = new ChartSeries();
            // The main and second colours are the same, so the fill looks solid.
            histogramSeries.Appearance.FillStyle.MainColor = System.Drawing.ColorTranslator.FromHtml("#598beb");
            histogramSeries.Appearance.FillStyle.SecondColor = System.Drawing.ColorTranslator.FromHtml("#598beb");
            histogramSeries.Appearance.LabelAppearance.Visible = false;
            Series.Add(histogramSeries);
            var bins = Histogram.Bins;
            // With null bins the series stays empty, but the axes still get their titles.
            if (bins != null)
            {
                for (var i = 0; i < bins.Count; i++)

                {
                    var bin = bins[i];
                    // A bin start of 12.345 is labelled "12.3". The bin's Value sets the item's
                    // height.
                    var rounded = Math.Round(bin.Start, 1);
                    histogramSeries.AddItem(new ChartSeriesItem(bin.Value));
                    // X-axis labels are added in bin order, so they line up by index with the
                    // series items.
                    PlotArea.XAxis.AddItem(rounded.ToString());
                }
            }
        }


        private void Initialize()
        {
            
            ChartTitle.TextBlock.Text = CymeVik.Common.Core.Applications.ApplicationContext.ResourceProvider.GetText(CymeVik.Common.Core.Applications.ResourceType.Label, "Histogram");
            ChartTitle.Appearance.Position.AlignedPosition = AlignedPositions.Top;
            Legend.Appearance.Visible = false;
            AutoLayout = true;
            PlotArea.Appearance.Border.Visible = false;
            PlotArea.Appearance.FillStyle.MainColor = System.Drawing.Color.Transparent;
            PlotArea.Appearance.FillStyle.SecondColor = System.Drawing.Color.Transparent;
            // disable the gridlines for the category (x) axis
            PlotArea.XAxis.Appearance.MajorGridLines.Visible = false;
            PlotArea.XAxis.Appearance.MajorTick.Visible = true;

            PlotArea.YAxis.Appearance.MajorGridLines.Visible = true;
            PlotArea.YAxis.Appearance.MajorGridLines.Color = System.Drawing.Color.DarkGray;
            // SetupAxes reads Histogram.DescriptiveStatistics, so the histogram must have
            // statistics before it is assigned.
            SetupAxes();

        }

        private void SetupAxes()
        {

            // The axes are cleared here, before AddSeries adds new labels, so labels from an
            // earlier histogram don't carry over.
            PlotArea.XAxis.Clear();
            PlotArea.YAxis.Clear();

            // AutoScale is off so the x-axis shows the added bin labels rather than computed
            // ticks.
            PlotArea.XAxis.AutoScale = false;
            PlotArea.XAxis.Appearance.LabelAppearance.RotationAngle = 45;
            PlotArea.XAxis.AxisLabel.Appearance.Visible = true;
            PlotArea.XAxis.AxisLabel.TextBlock.Text = Histogram.DescriptiveStatistics.Name;
            PlotArea.YAxis.AxisLabel.Appearance.Visible = true;
            PlotArea.YAxis.AxisLabel.TextBlock.Text = CymeVik.Common.Core.Applications.ApplicationContext.ResourceProvider.GetText(CymeVik.Common.Core.Applications.ResourceType.Label, "Frequency");
        }

    }



}
