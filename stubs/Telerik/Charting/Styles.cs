// Stand-in for Telerik's chart styles (Telerik.Charting.Styles), written from the project's calls;
// not the vendor's code. Plain holders of the appearance the chart renderer reads.

using System.Drawing;

namespace Telerik.Charting.Styles
{
    public enum FillType
    {
        Solid,
        Gradient
    }

    /// <summary>Where an element sits: at the top (start) of its side, or in its middle.</summary>
    public enum AlignedPositions
    {
        Top,
        Center
    }

    public enum ChartAxisLayoutMode
    {
        Normal
    }

    /// <summary>A solid MainColor, or a gradient from MainColor to SecondColor.</summary>
    public class FillStyle
    {
        public FillType FillType { get; set; }

        public Color MainColor { get; set; }

        public Color SecondColor { get; set; }
    }

    public class TextProperties
    {
        public Font Font { get; set; }

        public Color Color { get; set; }
    }

    public class StyleBorder
    {
        public StyleBorder()
        {
            Visible = true;
        }

        public bool Visible { get; set; }
    }

    public class StylePosition
    {
        public AlignedPositions AlignedPosition { get; set; }
    }

    /// <summary>A line such as grid lines or ticks.</summary>
    public class LineStyle
    {
        public LineStyle()
        {
            Visible = true;
            Color = Color.LightGray;
        }

        public bool Visible { get; set; }

        public Color Color { get; set; }
    }

    /// <summary>Appearance shared by the chart's parts.</summary>
    public class StyleAppearance
    {
        private readonly StyleBorder _border = new StyleBorder();
        private readonly FillStyle _fillStyle = new FillStyle();
        private readonly StylePosition _position = new StylePosition();

        public StyleAppearance()
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public StyleBorder Border
        {
            get { return _border; }
        }

        public FillStyle FillStyle
        {
            get { return _fillStyle; }
        }

        public StylePosition Position
        {
            get { return _position; }
        }
    }

    public class TextAppearance : StyleAppearance
    {
        private readonly TextProperties _textProperties = new TextProperties();

        public TextProperties TextProperties
        {
            get { return _textProperties; }
        }
    }

    /// <summary>Appearance of value or axis labels; RotationAngle turns them, in degrees.</summary>
    public class LabelAppearance : StyleAppearance
    {
        public float RotationAngle { get; set; }
    }

    public class LegendAppearance : StyleAppearance
    {
        private readonly StyleAppearance _itemAppearance = new StyleAppearance();
        private readonly TextAppearance _itemTextAppearance = new TextAppearance();

        public StyleAppearance ItemAppearance
        {
            get { return _itemAppearance; }
        }

        public TextAppearance ItemTextAppearance
        {
            get { return _itemTextAppearance; }
        }
    }

    public class SeriesAppearance : StyleAppearance
    {
        private readonly LabelAppearance _labelAppearance = new LabelAppearance();

        public LabelAppearance LabelAppearance
        {
            get { return _labelAppearance; }
        }
    }

    public class AxisAppearance
    {
        private readonly LineStyle _majorGridLines = new LineStyle();
        private readonly LineStyle _majorTick = new LineStyle { Color = Color.Black };
        private readonly LabelAppearance _labelAppearance = new LabelAppearance();

        public LineStyle MajorGridLines
        {
            get { return _majorGridLines; }
        }

        public LineStyle MajorTick
        {
            get { return _majorTick; }
        }

        public LabelAppearance LabelAppearance
        {
            get { return _labelAppearance; }
        }
    }
}
