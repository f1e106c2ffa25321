// Stand-in for Telerik's chart control (Telerik.Web.UI), written from the project's calls; not the
// vendor's code. It keeps the chart's title, legend, plot area and series, and renders them as an
// inline SVG picture (GetBitmap rasterises that SVG through the Svg package).

using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Svg;
using Telerik.Charting;
using Telerik.Charting.Styles;
using Telerik.Web.UI.Charting;

namespace Telerik.Web.UI
{
    public class RadChart : WebControl
    {
        private readonly ChartTitle _chartTitle = new ChartTitle();
        private readonly ChartLegend _legend = new ChartLegend();
        private readonly ChartPlotArea _plotArea = new ChartPlotArea();
        private readonly StyleAppearance _appearance = new StyleAppearance();
        private readonly ChartSeriesCollection _series = new ChartSeriesCollection();

        public RadChart() : base(HtmlTextWriterTag.Div)
        {
        }

        public ChartTitle ChartTitle
        {
            get { return _chartTitle; }
        }

        public ChartLegend Legend
        {
            get { return _legend; }
        }

        public ChartPlotArea PlotArea
        {
            get { return _plotArea; }
        }

        /// <summary>Appearance of the whole chart; its fill is the chart's background.</summary>
        public StyleAppearance Appearance
        {
            get { return _appearance; }
        }

        /// <summary>Fit the plot area to the texts around it; the SVG layout always does so.</summary>
        public bool AutoLayout { get; set; }

        public ChartSeriesCollection Series
        {
            get { return _series; }
        }

        public void AddChartSeries(ChartSeries series)
        {
            _series.Add(series);
        }

        /// <summary>The chart as a picture: its SVG drawn on a white bitmap of the chart's size.</summary>
        public System.Drawing.Image GetBitmap()
        {
            var document = SvgDocument.FromSvg<SvgDocument>(new ChartSvgRenderer(this).Render());
            SizeF size = document.GetDimensions();
            var bitmap = new Bitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            using (var graphics = Graphics.FromImage(bitmap))
                graphics.Clear(Color.White);
            document.Draw(bitmap);
            return bitmap;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(new ChartSvgRenderer(this).Render());
        }
    }
}
