// Stand-in for Telerik's chart model (Telerik.Charting), written from the project's calls; not the
// vendor's code. It holds the series data and the parts of a chart that RadChart renders.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.Charting.Styles;

namespace Telerik.Charting
{
    /// <summary>How a series is drawn. The names match the project's own ChartSeriesType.</summary>
    public enum ChartSeriesType
    {
        Bar,
        Line,
        Pie,
        Point,
        SmoothLine
    }

    /// <summary>One value of a series, optionally at a given X position.</summary>
    public class ChartSeriesItem
    {
        public ChartSeriesItem(double yValue)
        {
            YValue = yValue;
        }

        public ChartSeriesItem(double xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        internal double? XValue { get; private set; }

        internal double YValue { get; private set; }
    }

    public class ChartSeries
    {
        private readonly SeriesAppearance _appearance = new SeriesAppearance();
        private readonly List<ChartSeriesItem> _items = new List<ChartSeriesItem>();

        public string Name { get; set; }

        public ChartSeriesType Type { get; set; }

        public SeriesAppearance Appearance
        {
            get { return _appearance; }
        }

        internal List<ChartSeriesItem> Items
        {
            get { return _items; }
        }

        public void AddItem(ChartSeriesItem item)
        {
            _items.Add(item);
        }
    }

    public class ChartSeriesCollection : Collection<ChartSeries>
    {
    }

    /// <summary>A piece of text with its own appearance.</summary>
    public class ChartTextBlock
    {
        private readonly TextAppearance _appearance = new TextAppearance();

        public string Text { get; set; }

        public TextAppearance Appearance
        {
            get { return _appearance; }
        }
    }

    public class ChartTitle
    {
        private readonly ChartTextBlock _textBlock = new ChartTextBlock();
        private readonly StyleAppearance _appearance = new StyleAppearance();

        public ChartTextBlock TextBlock
        {
            get { return _textBlock; }
        }

        public StyleAppearance Appearance
        {
            get { return _appearance; }
        }
    }

    public class ChartLegend
    {
        private readonly LegendAppearance _appearance = new LegendAppearance();

        public ChartLegend()
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public LegendAppearance Appearance
        {
            get { return _appearance; }
        }
    }

    /// <summary>The title of an axis.</summary>
    public class ChartAxisLabel
    {
        private readonly ChartTextBlock _textBlock = new ChartTextBlock();
        private readonly StyleAppearance _appearance = new StyleAppearance { Visible = false };

        public bool Visible { get; set; }

        public ChartTextBlock TextBlock
        {
            get { return _textBlock; }
        }

        public StyleAppearance Appearance
        {
            get { return _appearance; }
        }
    }

    /// <summary>
    /// An axis. With AutoScale on, the X axis is labelled with item positions; with it off, with
    /// the labels added through AddItem.
    /// </summary>
    public class ChartAxis
    {
        private readonly ChartAxisLabel _axisLabel = new ChartAxisLabel();
        private readonly AxisAppearance _appearance = new AxisAppearance();
        private readonly List<string> _items = new List<string>();

        public ChartAxis()
        {
            AutoScale = true;
        }

        public ChartAxisLabel AxisLabel
        {
            get { return _axisLabel; }
        }

        public AxisAppearance Appearance
        {
            get { return _appearance; }
        }

        public ChartAxisLayoutMode LayoutMode { get; set; }

        public bool AutoScale { get; set; }

        internal List<string> Items
        {
            get { return _items; }
        }

        public void AddItem(string label)
        {
            _items.Add(label);
        }

        public void Clear()
        {
            _items.Clear();
        }
    }

    public class ChartPlotArea
    {
        private readonly StyleAppearance _appearance = new StyleAppearance();
        private readonly ChartAxis _xAxis = new ChartAxis();
        private readonly ChartAxis _yAxis = new ChartAxis();

        public StyleAppearance Appearance
        {
            get { return _appearance; }
        }

        public ChartAxis XAxis
        {
            get { return _xAxis; }
        }

        public ChartAxis YAxis
        {
            get { return _yAxis; }
        }
    }
}
