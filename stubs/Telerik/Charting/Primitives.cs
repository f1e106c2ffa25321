// Part of the stand-in for Telerik's chart control, written from the project's calls; not the
// vendor's code. Small drawing helpers for the SVG renderer.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Telerik.Web.UI.Charting.Primitives
{
    internal static class SvgColor
    {
        /// <summary>A CSS colour, "none" for a see-through one, or null when no colour was set.</summary>
        public static string ToCss(Color color)
        {
            if (color.IsEmpty)
            {
                return null;
            }
            if (color.A == 0)
            {
                return "none";
            }
            if (color.A == 255)
            {
                return "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2");
            }
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3:0.###})", color.R, color.G, color.B, color.A / 255.0);
        }
    }

    /// <summary>Maps values between Min and Max onto pixels, on round tick steps.</summary>
    internal class ValueScale
    {
        private readonly double _min;
        private readonly double _max;
        private readonly double _step;
        private readonly double _from;
        private readonly double _to;

        public ValueScale(double min, double max, double fromPixel, double toPixel)
        {
            if (max <= min)
            {
                max = min + 1;
            }
            double rough = (max - min) / 5;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double fraction = rough / magnitude;
            _step = (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;
            _min = Math.Floor(min / _step) * _step;
            _max = Math.Ceiling(max / _step) * _step;
            _from = fromPixel;
            _to = toPixel;
        }

        public double Map(double value)
        {
            return _from + (value - _min) / (_max - _min) * (_to - _from);
        }

        public IEnumerable<double> Ticks()
        {
            for (double tick = _min; tick <= _max + _step / 2; tick += _step)
            {
                yield return Math.Round(tick, 10);
            }
        }
    }
}
