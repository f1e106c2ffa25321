/*
 * Builds a chart from a ChartDefinition and an AggregationCollection, both of which must be set
 * before DataBind. DataBind styles the title, background, legend and axes first, then adds one
 * series per aggregation. Aggregations are collected per chart item by its data view item id. Each
 * value of an aggregation becomes a point whose x is its position in the value list.
 */
using System;
using System.Collections.Generic;
using Rc = CymeVik.Business.Workspaces.Aggregations;

namespace CymeVik.Web.UI.Controls
{
    public class RadTimeSeriesChart : StxChart
    {
        private CymeVik.Business.Workspaces.ChartDefinition _chartDefinition;

        public CymeVik.Business.Workspaces.Aggregations.AggregationCollection AggregationCollection { get; set; }

        public CymeVik.Business.Workspaces.ChartDefinition ChartDefinition
        {
            get { return _chartDefinition; }
            set { _chartDefinition = value; }
        }

        public override void DataBind()
        {
            DoDataBind();
        }

        /// <summary>
        /// Runs in this order: header, chart body, axes, then series. An empty aggregation
        /// collection still yields a fully styled chart with no series.
        /// </summary>
        private void DoDataBind()
        {
            AddHeader();
            InitializeChart();
            SetupAxes();

            if (AggregationCollection.Count != 0)
            {
                // A chart item with several matching aggregations produces several series. An item
                // with none produces nothing.
                foreach (CymeVik.Business.Workspaces.ChartItemDefinition itemDefinition in ChartDefinition.ChartItemDefinitionList)
                {
                    IEnumerable<Rc.Aggregation> aggregationCollection = AggregationCollection.GetAggregation(
                        itemDefinition.DataViewItemDefinitionId);
                    foreach (Rc.Aggregation aggregation in aggregationCollection)
                    {
                        AddSeries(aggregation);
                    }
                }
            }
        }

        private void AddHeader()
        {
            // With no title, the chart title keeps the control's defaults and none of the styling
            // below is applied.
            if (string.IsNullOrEmpty(_chartDefinition.ChartTitle))
            {
                return;
            }
            ChartTitle.TextBlock.Text = _chartDefinition.ChartTitle;
            ChartTitle.Appearance.Border.Visible = false;
            ChartTitle.TextBlock.Appearance.TextProperties.Font = _chartDefinition.ChartDisplayProperties.TitleFontInfo.Font;
            ChartTitle.TextBlock.Appearance.TextProperties.Color = _chartDefinition.ChartDisplayProperties.TitleFontInfo.ForeColor;
            ChartTitle.TextBlock.Appearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            ChartTitle.TextBlock.Appearance.FillStyle.MainColor = _chartDefinition.ChartDisplayProperties.TitleFontInfo.BackColor;
        }

        /// <summary>
        /// Null values are skipped, but the index still advances, so a gap stays at that x. For
        /// example, values 1.5, null and 3.0 give points at x=0 (1.5) and x=2 (3.0), with nothing
        /// at x=1.
        /// </summary>
        private static void AddValues(Rc.Aggregation aggregation, Telerik.Charting.ChartSeries series)
        {
            var i = 0;
            decimal? value;
            foreach (double? v in aggregation.Values)
            {
                // Each value passes through decimal? and back to double before it is added.
                value = v == null ? (decimal?)null : (decimal?)v;
                if (value != null)
                {
                    series.AddItem(new Telerik.Charting.ChartSeriesItem(i, (double)value));
                }

                i++;
            }
        }

        private void AddSeries(Rc.Aggregation aggregation)
        {
            var csr = new Telerik.Charting.ChartSeries();
            // need to identify chart item definition based on aggregation target data view item;
            var chartItemDefinition =
                ChartDefinition.GetItem(aggregation.DataViewItemDefinition.DataViewItemDefinitionId);
            // The display name comes from the aggregation, so several series from one chart item
            // can carry different legend labels.
            csr.Name = chartItemDefinition.GetDisplayName(aggregation);
            // The definition's series type is mapped to the chart library's series type.
            csr.Type = TelerikUtils.GetSeriesType(chartItemDefinition.ChartSeriesType);
            AddValues(aggregation, csr);

            AddChartSeries(csr);
        }

        private void InitializeChart()
        {
            // Size and a gradient background running from BackColorFrom to BackColorTo come from
            // the display properties.
            Height = ChartDefinition.ChartDisplayProperties.Height;
            Width = ChartDefinition.ChartDisplayProperties.Width;
            
            Appearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Gradient;
            Appearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.BackColorFrom;
            Appearance.FillStyle.SecondColor = ChartDefinition.ChartDisplayProperties.BackColorTo;

            InitializeLegend();
        }

        private void InitializeLegend()
        {
            Legend.Visible = ChartDefinition.ChartDisplayProperties.LegendDefinition.Visible;
            // The legend box and its item boxes share the same back color.
            Legend.Appearance.ItemAppearance.FillStyle.MainColor =
                ChartDefinition.ChartDisplayProperties.LegendDefinition.BackColor;
            Legend.Appearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.LegendDefinition.BackColor;
            Legend.Appearance.ItemTextAppearance.TextProperties.Font = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.Font;
            Legend.Appearance.ItemTextAppearance.TextProperties.Color = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.ForeColor;
            Legend.Appearance.ItemTextAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            Legend.Appearance.ItemTextAppearance.FillStyle.MainColor = ChartDefinition.ChartDisplayProperties.LegendDefinition.FontInfo.BackColor;
        }

        private void SetupAxes()
        {
            // Axis labels are shown and styled only when the axis has a title. Otherwise the
            // control's defaults stay in place.
            if (!string.IsNullOrEmpty(ChartDefinition.XAxis.AxisTitle))
            {
                // Visible is set to true because we have axis title
                PlotArea.XAxis.AxisLabel.Visible = true;

                // Only the X axis has its layout mode set to Normal here.
                PlotArea.XAxis.LayoutMode = Telerik.Charting.Styles.ChartAxisLayoutMode.Normal;
                PlotArea.XAxis.AxisLabel.Appearance.Position.AlignedPosition =
                    Telerik.Charting.Styles.AlignedPositions.Center;
                PlotArea.XAxis.AxisLabel.TextBlock.Text = ChartDefinition.XAxis.AxisTitle;
                // The font is rebuilt from its name and size alone, unlike the chart title, which
                // uses FontInfo.Font directly.
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.TextProperties.Font = 
                    new System.Drawing.Font(ChartDefinition.XAxis.FontInfo.FontName, ChartDefinition.XAxis.FontInfo.Size);
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.TextProperties.Color =
                    ChartDefinition.XAxis.FontInfo.ForeColor;
                // Main and second colors are the same, so any gradient fill looks solid.
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.FillStyle.MainColor = ChartDefinition.XAxis.FontInfo.
                    BackColor;
                PlotArea.XAxis.AxisLabel.TextBlock.Appearance.FillStyle.SecondColor = ChartDefinition.XAxis.FontInfo.
                    BackColor;
            }

            if (!string.IsNullOrEmpty(ChartDefinition.YAxis.AxisTitle))
            {
                // Visible is set to true because we have axis title
                PlotArea.YAxis.AxisLabel.Visible = true;

                PlotArea.YAxis.AxisLabel.Appearance.Position.AlignedPosition = Telerik.Charting.Styles.AlignedPositions.Center;
                PlotArea.YAxis.AxisLabel.TextBlock.Text = ChartDefinition.YAxis.AxisTitle;
                // The Y-axis font is built from name and size, the same way as the X axis.
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.TextProperties.Font = 
                    new System.Drawing.Font(ChartDefinition.YAxis.FontInfo.FontName, ChartDefinition.YAxis.FontInfo.Size);
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.TextProperties.Color =
                    ChartDefinition.YAxis.FontInfo.ForeColor;
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.FillStyle.MainColor = ChartDefinition.YAxis.FontInfo.
                    BackColor;
                PlotArea.YAxis.AxisLabel.TextBlock.Appearance.FillStyle.SecondColor = ChartDefinition.YAxis.FontInfo.
                    BackColor;
            }
        }
    }
}
