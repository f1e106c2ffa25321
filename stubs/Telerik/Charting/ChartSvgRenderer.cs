// Part of the stand-in for Telerik's chart control, written from the project's calls; not the
// vendor's code. Draws a RadChart as SVG: title, background, plot area with grid lines and axis
// labels, bar/line/point series (or a pie), and a legend.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using Telerik.Charting;
using Telerik.Charting.Styles;
using Telerik.Web.UI.Charting.Primitives;

namespace Telerik.Web.UI.Charting
{
    /// <summary>
    /// Telerik's RadChart renders the chart as an image; this stub returns SVG markup instead.
    /// </summary>
    internal class ChartSvgRenderer
    {
        private static readonly Color[] Palette =
        {
            Color.FromArgb(0x59, 0x8b, 0xeb), Color.FromArgb(0xe8, 0x7d, 0x2c), Color.FromArgb(0x4c, 0xaf, 0x50),
            Color.FromArgb(0xc6, 0x28, 0x28), Color.FromArgb(0x8e, 0x44, 0xad), Color.FromArgb(0x79, 0x55, 0x48)
        };

        private readonly RadChart _chart;
        private readonly StringBuilder _svg = new StringBuilder();

        public ChartSvgRenderer(RadChart chart)
        {
            _chart = chart;
        }

        private static double Pixels(Unit unit, double fallback)
        {
            return unit.Type == UnitType.Pixel && unit.Value > 0 ? unit.Value : fallback;
        }

        private static string N(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private Color SeriesColor(ChartSeries series, int index)
        {
            Color color = series.Appearance.FillStyle.MainColor;
            return color.IsEmpty ? Palette[index % Palette.Length] : color;
        }

        private void Text(double x, double y, string text, TextProperties properties, string anchor, double angle)
        {
            _svg.AppendFormat("<text x=\"{0}\" y=\"{1}\" text-anchor=\"{2}\"", N(x), N(y), anchor);
            Font font = properties != null ? properties.Font : null;
            _svg.AppendFormat(" font-family=\"{0}\" font-size=\"{1}pt\"",
                HttpUtility.HtmlAttributeEncode(font != null ? font.FontFamily.Name : "sans-serif"), N(font != null ? font.SizeInPoints : 9));
            if (font != null && font.Bold) _svg.Append(" font-weight=\"bold\"");
            if (font != null && font.Italic) _svg.Append(" font-style=\"italic\"");
            string color = properties != null ? SvgColor.ToCss(properties.Color) : null;
            if (color != null) _svg.AppendFormat(" fill=\"{0}\"", color);
            if (angle != 0) _svg.AppendFormat(" transform=\"rotate({0} {1} {2})\"", N(angle), N(x), N(y));
            _svg.Append('>').Append(HttpUtility.HtmlEncode(text)).Append("</text>");
        }

        private void Rect(double x, double y, double w, double h, string fill, string stroke)
        {
            _svg.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" fill=\"{4}\"{5}/>",
                N(x), N(y), N(Math.Max(w, 0)), N(Math.Max(h, 0)), fill ?? "none", stroke == null ? "" : " stroke=\"" + stroke + "\"");
        }

        private void Line(double x1, double y1, double x2, double y2, string stroke)
        {
            _svg.AppendFormat("<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" stroke=\"{4}\"/>", N(x1), N(y1), N(x2), N(y2), stroke);
        }

        /// <summary>A fill: a gradient defined on the spot for Gradient, else the main colour.</summary>
        private string Fill(FillStyle style, string id)
        {
            if (style.FillType == FillType.Gradient && !style.SecondColor.IsEmpty)
            {
                _svg.AppendFormat("<defs><linearGradient id=\"{0}\" x1=\"0\" y1=\"0\" x2=\"0\" y2=\"1\"><stop offset=\"0\" stop-color=\"{1}\"/><stop offset=\"1\" stop-color=\"{2}\"/></linearGradient></defs>",
                    id, SvgColor.ToCss(style.MainColor) ?? "white", SvgColor.ToCss(style.SecondColor) ?? "white");
                return "url(#" + id + ")";
            }
            return SvgColor.ToCss(style.MainColor);
        }

        private static bool Shows(ChartAxisLabel label)
        {
            return (label.Visible || label.Appearance.Visible) && !string.IsNullOrEmpty(label.TextBlock.Text);
        }

        public string Render()
        {
            double width = Pixels(_chart.Width, 400), height = Pixels(_chart.Height, 300);
            string idPrefix = _chart.ClientID ?? "chart";
            _svg.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\">", N(width), N(height));
            Rect(0, 0, width, height, Fill(_chart.Appearance.FillStyle, idPrefix + "_bg"), _chart.Appearance.Border.Visible ? "#999" : null);

            double top = 8;
            ChartTextBlock title = _chart.ChartTitle.TextBlock;
            if (_chart.ChartTitle.Appearance.Visible && !string.IsNullOrEmpty(title.Text))
            {
                Rect(0, 0, width, 30, SvgColor.ToCss(title.Appearance.FillStyle.MainColor), _chart.ChartTitle.Appearance.Border.Visible ? "#999" : null);
                Text(width / 2, 21, title.Text, title.Appearance.TextProperties, "middle", 0);
                top = 38;
            }

            var series = _chart.Series.Where(s => s != null).ToList();
            bool legend = _chart.Legend.Visible && _chart.Legend.Appearance.Visible && series.Any(s => !string.IsNullOrEmpty(s.Name));
            ChartAxis xAxis = _chart.PlotArea.XAxis, yAxis = _chart.PlotArea.YAxis;
            double left = Shows(yAxis.AxisLabel) ? 70 : 50;
            double right = width - (legend ? 140 : 15);
            double bottom = height - 25 - (xAxis.Appearance.LabelAppearance.RotationAngle != 0 ? 30 : 0) - (Shows(xAxis.AxisLabel) ? 20 : 0);

            StyleAppearance plot = _chart.PlotArea.Appearance;
            Rect(left, top, right - left, bottom - top, Fill(plot.FillStyle, idPrefix + "_plot"), plot.Border.Visible ? "#999" : null);

            ChartSeries pie = series.FirstOrDefault(s => s.Type == ChartSeriesType.Pie);
            if (pie != null)
            {
                RenderPie(pie, (left + right) / 2, (top + bottom) / 2, Math.Min(right - left, bottom - top) / 2 - 5);
            }
            else
            {
                RenderAxesAndSeries(series, left, top, right, bottom);
            }

            if (legend)
            {
                RenderLegend(series, right + 10, top);
            }
            _svg.Append("</svg>");
            return _svg.ToString();
        }

        private void RenderAxesAndSeries(List<ChartSeries> series, double left, double top, double right, double bottom)
        {
            ChartAxis xAxis = _chart.PlotArea.XAxis, yAxis = _chart.PlotArea.YAxis;
            bool useLabels = !xAxis.AutoScale && xAxis.Items.Count > 0;
            int count = useLabels ? xAxis.Items.Count : 0;
            double min = 0, max = 0;
            foreach (ChartSeries s in series)
            {
                for (int i = 0; i < s.Items.Count; i++)
                {
                    count = Math.Max(count, (int)(s.Items[i].XValue ?? i) + 1);
                    min = Math.Min(min, s.Items[i].YValue);
                    max = Math.Max(max, s.Items[i].YValue);
                }
            }
            count = Math.Max(count, 1);
            var scale = new ValueScale(min, max, bottom, top);
            double slot = (right - left) / count;

            foreach (double tick in scale.Ticks())
            {
                double y = scale.Map(tick);
                if (yAxis.Appearance.MajorGridLines.Visible)
                {
                    Line(left, y, right, y, SvgColor.ToCss(yAxis.Appearance.MajorGridLines.Color) ?? "#ccc");
                }
                Text(left - 5, y + 4, tick.ToString("G6", CultureInfo.CurrentCulture), null, "end", 0);
            }
            Line(left, bottom, right, bottom, "#000");
            Line(left, top, left, bottom, "#000");

            float angle = xAxis.Appearance.LabelAppearance.RotationAngle;
            for (int i = 0; i < count; i++)
            {
                double x = left + slot * (i + 0.5);
                if (xAxis.Appearance.MajorGridLines.Visible)
                {
                    Line(x, top, x, bottom, SvgColor.ToCss(xAxis.Appearance.MajorGridLines.Color) ?? "#ccc");
                }
                if (xAxis.Appearance.MajorTick.Visible)
                {
                    Line(x, bottom, x, bottom + 4, "#000");
                }
                string label = useLabels ? (i < xAxis.Items.Count ? xAxis.Items[i] : "") : i.ToString(CultureInfo.CurrentCulture);
                Text(x, bottom + 16, label, null, angle != 0 ? "start" : "middle", angle);
            }

            RenderAxisTitle(xAxis.AxisLabel, left, right, bottom + (angle != 0 ? 67 : 37), false);
            RenderAxisTitle(yAxis.AxisLabel, bottom, top, 16, true);

            var bars = series.Where(s => s.Type == ChartSeriesType.Bar).ToList();
            for (int n = 0; n < series.Count; n++)
            {
                ChartSeries s = series[n];
                string color = SvgColor.ToCss(SeriesColor(s, n)) ?? "#598beb";
                var points = new StringBuilder();
                for (int i = 0; i < s.Items.Count; i++)
                {
                    ChartSeriesItem item = s.Items[i];
                    double position = item.XValue ?? i;
                    double y = scale.Map(item.YValue), zero = scale.Map(0);
                    if (s.Type == ChartSeriesType.Bar)
                    {
                        double barWidth = slot * 0.8 / bars.Count;
                        double x = left + slot * position + slot * 0.1 + barWidth * bars.IndexOf(s);
                        Rect(x, Math.Min(y, zero), barWidth, Math.Abs(zero - y), color, null);
                    }
                    else
                    {
                        double x = left + slot * (position + 0.5);
                        points.Append(N(x)).Append(',').Append(N(y)).Append(' ');
                        _svg.AppendFormat("<circle cx=\"{0}\" cy=\"{1}\" r=\"3\" fill=\"{2}\"/>", N(x), N(y), color);
                    }
                    if (s.Appearance.LabelAppearance.Visible)
                    {
                        Text(left + slot * (position + 0.5), y - 4, item.YValue.ToString("G6", CultureInfo.CurrentCulture), null, "middle", 0);
                    }
                }
                // This stub draws SmoothLine as a straight polyline, the same as Line, whereas
                // Telerik's chart draws it as a curve.
                if (s.Type == ChartSeriesType.Line || s.Type == ChartSeriesType.SmoothLine)
                {
                    _svg.AppendFormat("<polyline points=\"{0}\" fill=\"none\" stroke=\"{1}\" stroke-width=\"2\"/>", points.ToString().Trim(), color);
                }
            }
        }

        private void RenderAxisTitle(ChartAxisLabel label, double start, double end, double across, bool vertical)
        {
            if (!Shows(label))
            {
                return;
            }
            // Top puts the title at the start of the axis (its top, or its left end), Center in
            // its middle.
            bool centered = label.Appearance.Position.AlignedPosition == AlignedPositions.Center;
            double along = centered ? (start + end) / 2 : (vertical ? end : start);
            string anchor = centered ? "middle" : (vertical ? "end" : "start");
            if (vertical)
            {
                Text(across, along, label.TextBlock.Text, label.TextBlock.Appearance.TextProperties, anchor, -90);
            }
            else
            {
                Text(along, across, label.TextBlock.Text, label.TextBlock.Appearance.TextProperties, anchor, 0);
            }
        }

        private void RenderPie(ChartSeries series, double cx, double cy, double radius)
        {
            double total = series.Items.Sum(i => Math.Max(i.YValue, 0));
            double angle = -Math.PI / 2;
            for (int i = 0; i < series.Items.Count && total > 0; i++)
            {
                double sweep = Math.Max(series.Items[i].YValue, 0) / total * 2 * Math.PI;
                if (sweep <= 0)
                {
                    continue;
                }
                string color = SvgColor.ToCss(Palette[i % Palette.Length]);
                if (sweep >= 2 * Math.PI - 1e-9)
                {
                    _svg.AppendFormat("<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" fill=\"{3}\"/>", N(cx), N(cy), N(radius), color);
                    break;
                }
                double x1 = cx + radius * Math.Cos(angle), y1 = cy + radius * Math.Sin(angle);
                angle += sweep;
                double x2 = cx + radius * Math.Cos(angle), y2 = cy + radius * Math.Sin(angle);
                _svg.AppendFormat("<path d=\"M{0},{1} L{2},{3} A{4},{4} 0 {5},1 {6},{7} Z\" fill=\"{8}\" stroke=\"#fff\"/>",
                    N(cx), N(cy), N(x1), N(y1), N(radius), sweep > Math.PI ? 1 : 0, N(x2), N(y2), color);
            }
        }

        private void RenderLegend(List<ChartSeries> series, double x, double y)
        {
            LegendAppearance appearance = _chart.Legend.Appearance;
            Rect(x - 5, y, 130, series.Count * 18 + 8, SvgColor.ToCss(appearance.FillStyle.MainColor), appearance.Border.Visible ? "#999" : null);
            for (int n = 0; n < series.Count; n++)
            {
                double rowY = y + 8 + n * 18;
                Rect(x, rowY, 12, 12, SvgColor.ToCss(SeriesColor(series[n], n)), null);
                Text(x + 17, rowY + 10, series[n].Name ?? "", appearance.ItemTextAppearance.TextProperties, "start", 0);
            }
        }
    }
}
