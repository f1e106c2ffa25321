/*
 * Configures a Telerik chart from a ChartDefinition and fills it with series from an
 * AggregationCollection. DataBind replaces the base binding with a fixed sequence: title, size and
 * background, legend, axis labels, and then one series per aggregation. Chart item definitions are
 * visited in list order, together with the aggregations returned for each item's ID. Both
 * ChartDefinition and AggregationCollection must be set before DataBind runs. Each value's
 * position in its aggregation becomes its X coordinate.
 */
using System.Drawing;
using CymeVik.Business.Config;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using Telerik.Charting;
using Telerik.Charting.Styles;

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    ///   A wrapper for the Telerik RadChart control that uses the property set created when
    ///   the chart was defined.
    /// </summary>
    public class RadTimeSeriesChart : StxChart
    {
        /// <summary>
        /// Backing field for ChartDefinition. AddHeader reads it directly, while the other methods
        /// go through the property, which returns the same object.
        /// </summary>
        private ChartDefinition _chartDefinition;

        //
        // Public methods
        //
        public AggregationCollection AggregationCollection { get; set; }

        /// <summary>
        ///   Chart definition containing the appearance information about the chart.
        /// </summary>
        public ChartDefinition ChartDefinition
        {
            get { return _chartDefinition; }
            set { _chartDefinition = value; }
        }

        /// <summary>
        /// Base DataBind is not called, so the chart is built only from the definition and the
        /// aggregations.
        /// </summary>
        public override void DataBind()
        {
            DoDataBind();
        }

        //
        //Private methods in the order that they are called
        //
        private void DoDataBind()
        {
            AddHeader();
            InitializeChart();
            SetupAxes();

            // An empty collection still produces the title, size, legend and axes, but no series.
            if (AggregationCollection.Count != 0)
            {
                // Series are added in ChartItemDefinitionList order, and within each item in the
                // order GetAggregation returns them.
                foreach (var itemDefinition in ChartDefinition.ChartItemDefinitionList)
                {
                    foreach (
                        var aggregation in
                            AggregationCollection.GetAggregation(itemDefinition.DataViewItemDefinitionId)
                        )
                    {
                        AddSeries(aggregation);
                    }
                }
            }
        }

        private void AddHeader()
        {
            // With no title, the title block keeps its default text and styling.
            if (string.IsNullOrEmpty(_chartDefinition.ChartTitle))
            {
                return;
            }

            ChartTitle.TextBlock.Text = _chartDefinition.ChartTitle;
            ChartTitle.Appearance.Border.Visible = false;
            ChartTitle.TextBlock.Appearance.TextProperties.Font = _chartDefinition.ChartDisplayProperties.TitleFontInfo.Font;
            ChartTitle.TextBlock.Appearance.TextProperties.Color = _chartDefinition.ChartDisplayProperties.TitleFontInfo.ForeColor;
            ChartTitle.TextBlock.Appearance.FillStyle.FillType = FillType.Solid;
            ChartTitle.TextBlock.Appearance.FillStyle.MainColor = _chartDefinition.ChartDisplayProperties.TitleFontInfo.BackColor;
        }

        private static void AddValues(Aggregation aggregation, ChartSeries series)
        {
            // The index advances for every value, including nulls, so gaps keep their position.
            // For example, values 5, null, 7 yield points at X=0 and X=2.
            var i = 0;

            foreach (var value in aggregation.Values)
            {
                if (value != null)
                {
                    series.AddItem(new ChartSeriesItem(i, value.Value));
                }

                i++;
            }
        }

        private void AddSeries(Aggregation aggregation)
        {
            var chartSeries = new ChartSeries();

            // The item definition is looked up again by the aggregation's own definition ID to get
            // its display name and series type.
            var definition = ChartDefinition.GetItem(aggregation.DataViewItemDefinition.DataViewItemDefinitionId);

            chartSeries.Name = definition.GetDisplayName(aggregation);
            // Converts the application's series type enum into Telerik's, through TelerikUtils.
            chartSeries.Type = TelerikUtils.GetSeriesType(definition.ChartSeriesType);

            AddValues(aggregation, chartSeries);

            AddChartSeries(chartSeries);
        }

        private void InitializeChart()
        {
            Height = ChartDefinition.ChartDisplayProperties.Height;
            Width = ChartDefinition.ChartDisplayProperties.Width;
            // The chart background is a gradient from BackColorFrom to BackColorTo.
            Appearance.FillStyle.FillType = FillType.Gradient;
            Appearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.BackColorFrom;
            Appearance.FillStyle.SecondColor = ChartDefinition.ChartDisplayProperties.BackColorTo;

            InitializeLegend();
        }

        private void InitializeLegend()
        {
            Legend.Visible = ChartDefinition.ChartDisplayProperties.LegendDefinition.Visible;
            Legend.Appearance.ItemAppearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.LegendDefinition.BackColor;
            Legend.Appearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.LegendDefinition.BackColor;
            Legend.Appearance.ItemTextAppearance.TextProperties.Font = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.Font;
            Legend.Appearance.ItemTextAppearance.TextProperties.Color = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.ForeColor;
            Legend.Appearance.ItemTextAppearance.FillStyle.FillType = FillType.Solid;
            Legend.Appearance.ItemTextAppearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.BackColor;
        }

        private void SetupAxes()
        {
            // An axis label is shown only when the axis has a title. Only the X axis also switches
            // its layout mode to Normal.
            if (!string.IsNullOrEmpty(ChartDefinition.XAxis.AxisTitle))
            {
                PlotArea.XAxis.AxisLabel.Visible = true;
                PlotArea.XAxis.LayoutMode = ChartAxisLayoutMode.Normal;
                PlotArea.XAxis.AxisLabel.Appearance.Position.AlignedPosition = AlignedPositions.Top;
                PlotArea.XAxis.AxisLabel.TextBlock.Text = ChartDefinition.XAxis.AxisTitle;
                // The font is built from the configured name and size in points, always in regular
                // style. The size is cast to float for the Font constructor.
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.TextProperties.Font = new Font(ChartDefinition.XAxis.FontInfo.FontName, (float)ChartDefinition.XAxis.FontInfo.Size, FontStyle.Regular, GraphicsUnit.Point);
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.TextProperties.Color = ChartDefinition.XAxis.FontInfo.ForeColor;
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.FillStyle.MainColor = ChartDefinition.XAxis.FontInfo.BackColor;
                // Main and second fill colours are set to the same back colour, so the label
                // background is a single colour.
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.FillStyle.SecondColor = ChartDefinition.XAxis.FontInfo.BackColor;
            }

            if (!string.IsNullOrEmpty(ChartDefinition.YAxis.AxisTitle))
            {
                PlotArea.YAxis.AxisLabel.Visible = true;
                PlotArea.YAxis.AxisLabel.Appearance.Position.AlignedPosition = AlignedPositions.Top;
                PlotArea.YAxis.AxisLabel.TextBlock.Text = ChartDefinition.YAxis.AxisTitle;
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.TextProperties.Font = new Font(ChartDefinition.YAxis.FontInfo.FontName, (float)ChartDefinition.YAxis.FontInfo.Size, FontStyle.Regular, GraphicsUnit.Point);
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.TextProperties.Color = ChartDefinition.YAxis.FontInfo.ForeColor;
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.FillStyle.MainColor = ChartDefinition.YAxis.FontInfo.BackColor;
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.FillStyle.SecondColor = ChartDefinition.YAxis.FontInfo.BackColor;
            }
        }
    }
}
