/*
 * Makes captcha challenges: each instance picks random text when built and can draw it as a
 * distorted image. RenderImage fills a white bitmap, 180 by 50 unless resized, splits its width
 * into one column per character, turns each character into a GraphicsPath, warps it with WarpText
 * and fills it black, then scatters gray dots with AddNoise and draws lines with AddLines. Text,
 * fonts, warp, dots and lines all draw on the instance's own _random. GetCachedCaptcha finds an
 * instance by its id in the ASP.NET cache.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Web;

namespace Cymevik.Web.UI.Captcha
{
    /// <summary>
    /// A captcha held in the web cache under its UniqueId: the text the user has to type, and the
    /// image showing it (drawn on request by CaptchaImageHandler, checked by CaptchaAttribute).
    /// </summary>
    public class CaptchaImage
    {
        /// <summary>Seconds a captcha stays in the cache.</summary>
        public static int CacheTimeOut = 600;

        /// <summary>Number of characters in the captcha text.</summary>
        public static int TextLength = 5;

        // characters that can't be mistaken for one another
        private const string TextChars = "ACDEFGHJKLNPQRTUVXYZ2346789";

        private const BackgroundNoiseLevel BackgroundNoise = BackgroundNoiseLevel.Low;
        private const FontWarpFactor FontWarp = FontWarpFactor.Low;
        private const LineNoiseLevel LineNoise = LineNoiseLevel.Low;

        private static readonly string[] FontFamilies = { "Arial", "Courier New", "Times New Roman", "Verdana" };

        /// <summary>
        /// Seeded from a new Guid so instances created close together don't start the same
        /// sequence, as a time-based default seed could give them.
        /// </summary>
        private readonly Random _random = new Random(Guid.NewGuid().GetHashCode());

        public CaptchaImage()
        {
            Width = 180;
            Height = 50;
            UniqueId = Guid.NewGuid().ToString("N");
            var chars = new char[TextLength];
            // Each character is drawn uniformly from the 27 in TextChars, so five characters give
            // 27^5 = 14,348,907 possible texts; TextLength is read here, so changing it affects
            // only captchas built later.
            for (int i = 0; i < chars.Length; i++)
                chars[i] = TextChars[_random.Next(TextChars.Length)];
            Text = new string(chars);
        }

        public string UniqueId { get; private set; }

        public string Text { get; private set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The captcha stored in the web cache under the given id, or null.
        /// </summary>
        public static CaptchaImage GetCachedCaptcha(string guid)
        {
            if (string.IsNullOrEmpty(guid)) return null;
            // The as cast gives null both when the key is missing and when the cached object is of
            // another type.
            return HttpRuntime.Cache.Get(guid) as CaptchaImage;
        }

        /// <summary>
        /// Draws the captcha text, warped and noised, on a new bitmap of Width by Height.
        /// </summary>
        public Bitmap RenderImage()
        {
            var bitmap = new Bitmap(Width, Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                var rect = new Rectangle(0, 0, Width, Height);
                using (var background = new SolidBrush(Color.White))
                    graphics.FillRectangle(background, rect);

                // Integer division: at 180 wide with five characters each column is 36 pixels, and
                // any remainder is left blank at the right edge.
                int charWidth = Width / Text.Length;
                for (int i = 0; i < Text.Length; i++)
                {
                    var charRect = new Rectangle(i * charWidth, 0, charWidth, Height);
                    // Font height is 0.6 of the image height, 30 pixels at 50 high, given in pixel
                    // units to match the path's coordinates.
                    using (var font = new Font(FontFamilies[_random.Next(FontFamilies.Length)], Height * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (var path = WarpText(TextPath(Text[i].ToString(), font, charRect), charRect))
                    {
                        using (var brush = new SolidBrush(Color.Black))
                            graphics.FillPath(brush, path);
                    }
                }

                AddNoise(graphics, rect);
                AddLines(graphics, rect);
            }
            return bitmap;
        }

        private static GraphicsPath TextPath(string s, Font font, Rectangle r)
        {
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            var path = new GraphicsPath();
            // AddString takes the em size in world units, so font.Size in pixels and the rectangle
            // share one scale; the format centres the glyph in its column.
            path.AddString(s, font.FontFamily, (int)font.Style, font.Size, r, format);
            return path;
        }

        /// <summary>
        /// Moves each corner of the character's box inwards by a random amount (more for a higher
        /// FontWarp) and maps the path's points bilinearly onto the new quadrilateral.
        /// </summary>
        private GraphicsPath WarpText(GraphicsPath path, Rectangle rect)
        {
            if (FontWarp == FontWarpFactor.None || path.PointCount == 0) return path;
            // Each step up in warp level shrinks the divisor by 1.5; with a divisor of 8.5 a 36 by
            // 50 column lets each corner move up to about 4.2 and 5.9 pixels.
            float divisor = 10f - 1.5f * (int)FontWarp;
            float rangeX = rect.Width / divisor;
            float rangeY = rect.Height / divisor;
            var topLeft = new PointF(rect.Left + Next(rangeX), rect.Top + Next(rangeY));
            var topRight = new PointF(rect.Right - Next(rangeX), rect.Top + Next(rangeY));
            var bottomLeft = new PointF(rect.Left + Next(rangeX), rect.Bottom - Next(rangeY));
            var bottomRight = new PointF(rect.Right - Next(rangeX), rect.Bottom - Next(rangeY));

            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            for (int i = 0; i < points.Length; i++)
            {
                // u and v place the point in the box from 0 to 1; bilinear interpolation between
                // the four moved corners puts a point at u = v = 0.5 on the average of the
                // corners.
                float u = (points[i].X - rect.Left) / rect.Width;
                float v = (points[i].Y - rect.Top) / rect.Height;
                float x = (1 - v) * ((1 - u) * topLeft.X + u * topRight.X) + v * ((1 - u) * bottomLeft.X + u * bottomRight.X);
                float y = (1 - v) * ((1 - u) * topLeft.Y + u * topRight.Y) + v * ((1 - u) * bottomLeft.Y + u * bottomRight.Y);
                points[i] = new PointF(x, y);
            }
            // The input path is disposed here and a new one returned, so the caller owns only the
            // result; on the early return the same path comes back and the caller's using disposes
            // it.
            path.Dispose();
            return new GraphicsPath(points, types);
        }

        private void AddNoise(Graphics graphics, Rectangle rect)
        {
            if (BackgroundNoise == BackgroundNoiseLevel.None) return;
            // A higher level lowers the density and so adds dots: a density of 25 on 180 by 50
            // gives 9000 / 25 = 360 dots, each 1 to 3 pixels across.
            int density = 30 - 5 * (int)BackgroundNoise;
            int size = Math.Max(1, Math.Max(rect.Width, rect.Height) / 60);
            using (var brush = new SolidBrush(Color.Gray))
            {
                int count = rect.Width * rect.Height / density;
                for (int i = 0; i < count; i++)
                    graphics.FillEllipse(brush, _random.Next(rect.Width), _random.Next(rect.Height), _random.Next(size) + 1, _random.Next(size) + 1);
            }
        }

        private void AddLines(Graphics graphics, Rectangle rect)
        {
            if (LineNoise == LineNoiseLevel.None) return;
            // One more line than the level's integer value; each runs from the left edge to the
            // right edge at random heights, with a pen Height / 25 wide, 2 pixels at 50 high.
            int lines = (int)LineNoise + 1;
            using (var pen = new Pen(Color.DarkGray, Math.Max(1f, rect.Height / 25f)))
            {
                for (int i = 0; i < lines; i++)
                {
                    var from = new Point(0, _random.Next(rect.Height));
                    var to = new Point(rect.Width, _random.Next(rect.Height));
                    graphics.DrawLine(pen, from, to);
                }
            }
        }

        private float Next(float max)
        {
            return (float)(_random.NextDouble() * max);
        }
    }
}
