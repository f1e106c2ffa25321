// Shared by the stand-ins for Winnovative HTML-to-PDF and Microsoft.Reporting.WebForms (neither is
// served by a registry): lays plain text out on PDF pages through PDFsharp (NuGet PDFsharp 6.2.4),
// with word wrap, page breaks, margins and a header and footer band on each page. Fonts come from the
// platform, else from the TrueType fonts installed on the machine (DejaVu or Liberation). Written for
// this project; it is not a vendor's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace StandIn.Pdf
{
    internal enum TextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>A run of text: a paragraph of the body, or a line of a header or footer.</summary>
    internal sealed class TextRun
    {
        public string Text;
        public string FontFamily;
        public double FontSize;
        public bool Bold;
        public XColor Color = XColors.Black;
        public TextAlign Align;
        /// <summary>Offset from the top-left of the band (header and footer runs only).</summary>
        public double X, Y;
    }

    /// <summary>A header or footer: a strip of the page drawn on each page.</summary>
    internal sealed class PdfBand
    {
        public double Height;
        public bool OnFirstPage = true;
        public bool DrawLine;
        public XColor? BackColor;
        public readonly List<TextRun> Runs = new List<TextRun>();
        /// <summary>When set, the page number follows this text at the band's right.</summary>
        public TextRun PageNumber;
    }

    internal sealed class TextPdfWriter
    {
        public string Title = "";
        public double PageWidth = 612, PageHeight = 792;
        public double MarginLeft = 36, MarginTop = 36, MarginRight = 36, MarginBottom = 36;
        public bool Compress = true;
        public PdfBand Header;
        public PdfBand Footer;

        public byte[] Write(IEnumerable<TextRun> paragraphs)
        {
            FontFiles.Register();
            var document = new PdfDocument();
            document.Info.Title = Title;
            document.Options.CompressContentStreams = Compress;
            document.Options.NoCompression = !Compress;

            var width = PageWidth - MarginLeft - MarginRight;
            XGraphics gfx = null;
            double y, bottom;
            NewPage(document, ref gfx, out y, out bottom);
            foreach (var paragraph in paragraphs)
            {
                var font = Font(paragraph);
                var lineHeight = font.GetHeight();
                foreach (var line in Wrap(gfx, paragraph.Text, font, width))
                {
                    if (y + lineHeight > bottom)
                        NewPage(document, ref gfx, out y, out bottom);
                    DrawLine(gfx, line, font, paragraph, MarginLeft, y, width);
                    y += lineHeight;
                }
                y += lineHeight * 0.4;
            }
            gfx.Dispose();

            using (var stream = new MemoryStream())
            {
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        private void NewPage(PdfDocument document, ref XGraphics gfx, out double top, out double bottom)
        {
            if (gfx != null)
                gfx.Dispose();
            var page = document.AddPage();
            page.Width = XUnit.FromPoint(PageWidth);
            page.Height = XUnit.FromPoint(PageHeight);
            gfx = XGraphics.FromPdfPage(page);

            var pageNumber = document.PageCount;
            top = MarginTop;
            bottom = PageHeight - MarginBottom;
            if (Shows(Header, pageNumber))
            {
                DrawBand(gfx, Header, MarginTop, pageNumber);
                top += Header.Height;
            }
            if (Shows(Footer, pageNumber))
            {
                bottom -= Footer.Height;
                DrawBand(gfx, Footer, bottom, pageNumber);
            }
        }

        private static bool Shows(PdfBand band, int pageNumber)
        {
            return band != null && band.Height > 0 && (pageNumber > 1 || band.OnFirstPage);
        }

        private void DrawBand(XGraphics gfx, PdfBand band, double top, int pageNumber)
        {
            var width = PageWidth - MarginLeft - MarginRight;
            if (band.BackColor.HasValue)
                gfx.DrawRectangle(new XSolidBrush(band.BackColor.Value), MarginLeft, top, width, band.Height);
            if (band.DrawLine)
            {
                var lineY = band == Header ? top + band.Height : top;
                gfx.DrawLine(XPens.Black, MarginLeft, lineY, MarginLeft + width, lineY);
            }

            var y = top;
            foreach (var run in band.Runs)
            {
                var font = Font(run);
                var lineY = Math.Max(y, top + run.Y);
                foreach (var line in Wrap(gfx, run.Text, font, width - run.X))
                {
                    if (lineY + font.GetHeight() > top + band.Height)
                        break;
                    DrawLine(gfx, line, font, run, MarginLeft + run.X, lineY, width - run.X);
                    lineY += font.GetHeight();
                }
                y = lineY;
            }
            if (band.PageNumber != null)
            {
                var font = Font(band.PageNumber);
                var text = (band.PageNumber.Text ?? "") + pageNumber;
                DrawLine(gfx, text, font, band.PageNumber, MarginLeft, top + band.Height - font.GetHeight(), width);
            }
        }

        private static void DrawLine(XGraphics gfx, string line, XFont font, TextRun run, double x, double y, double width)
        {
            var lineWidth = gfx.MeasureString(line, font).Width;
            if (run.Align == TextAlign.Center)
                x += (width - lineWidth) / 2;
            else if (run.Align == TextAlign.Right)
                x += width - lineWidth;
            gfx.DrawString(line, font, new XSolidBrush(run.Color), x, y, XStringFormats.TopLeft);
        }

        private static XFont Font(TextRun run)
        {
            return new XFont(run.FontFamily ?? "Times New Roman", run.FontSize > 0 ? run.FontSize : 10,
                run.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        /// <summary>Breaks text into lines that fit the width, at spaces where it can and inside a word where it must.</summary>
        private static List<string> Wrap(XGraphics gfx, string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraphLine in (text ?? "").Replace("\r", "").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraphLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (gfx.MeasureString(candidate, font).Width <= width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                        lines.Add(line);
                    line = word;
                    while (line.Length > 1 && gfx.MeasureString(line, font).Width > width)
                    {
                        var fit = line.Length - 1;
                        while (fit > 1 && gfx.MeasureString(line.Substring(0, fit), font).Width > width)
                            fit--;
                        lines.Add(line.Substring(0, fit));
                        line = line.Substring(fit);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Finds fonts for PDFsharp where the platform has none to give (Linux, Mono): any family maps
        /// to an installed sans, serif or monospace TrueType face.
        /// </summary>
        private sealed class FontFiles : IFontResolver
        {
            private static readonly object Lock = new object();
            private static readonly string[] FontDirectories =
            {
                "/usr/share/fonts", "/usr/local/share/fonts",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".fonts"),
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
            };

            // Regular, bold, italic, bold italic file names for each kind of family.
            private static readonly Dictionary<string, string[][]> Faces = new Dictionary<string, string[][]>
            {
                { "sans", new[] { new[] { "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "arial.ttf" }, new[] { "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "arialbd.ttf" }, new[] { "DejaVuSans-Oblique.ttf", "LiberationSans-Italic.ttf", "ariali.ttf" }, new[] { "DejaVuSans-BoldOblique.ttf", "LiberationSans-BoldItalic.ttf", "arialbi.ttf" } } },
                { "serif", new[] { new[] { "DejaVuSerif.ttf", "LiberationSerif-Regular.ttf", "times.ttf" }, new[] { "DejaVuSerif-Bold.ttf", "LiberationSerif-Bold.ttf", "timesbd.ttf" }, new[] { "DejaVuSerif-Italic.ttf", "LiberationSerif-Italic.ttf", "timesi.ttf" }, new[] { "DejaVuSerif-BoldItalic.ttf", "LiberationSerif-BoldItalic.ttf", "timesbi.ttf" } } },
                { "mono", new[] { new[] { "DejaVuSansMono.ttf", "LiberationMono-Regular.ttf", "cour.ttf" }, new[] { "DejaVuSansMono-Bold.ttf", "LiberationMono-Bold.ttf", "courbd.ttf" }, new[] { "DejaVuSansMono-Oblique.ttf", "LiberationMono-Italic.ttf", "couri.ttf" }, new[] { "DejaVuSansMono-BoldOblique.ttf", "LiberationMono-BoldItalic.ttf", "courbi.ttf" } } }
            };

            private static readonly Dictionary<string, string> Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public static void Register()
            {
                lock (Lock)
                {
                    if (GlobalFontSettings.FallbackFontResolver == null)
                        GlobalFontSettings.FallbackFontResolver = new FontFiles();
                }
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                var family = (familyName ?? "").ToLowerInvariant();
                var kind = family.Contains("courier") || family.Contains("mono") ? "mono"
                    : family.Contains("times") || family.Contains("serif") && !family.Contains("sans") || family.Contains("georgia") ? "serif"
                    : "sans";
                var styles = Faces[kind];
                var wanted = (isBold ? 1 : 0) + (isItalic ? 2 : 0);
                var face = FindFile(styles[wanted]);
                if (face != null)
                    return new FontResolverInfo(face);
                face = FindFile(styles[0]);
                return face == null ? null : new FontResolverInfo(face, isBold, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                string file;
                lock (Lock)
                    return Files.TryGetValue(faceName, out file) ? File.ReadAllBytes(file) : null;
            }

            private static string FindFile(string[] names)
            {
                lock (Lock)
                {
                    foreach (var name in names)
                    {
                        if (Files.ContainsKey(name))
                            return name;
                        foreach (var directory in FontDirectories.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d)))
                        {
                            string file;
                            try
                            {
                                file = Directory.EnumerateFiles(directory, name, SearchOption.AllDirectories).FirstOrDefault();
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (file != null)
                            {
                                Files[name] = file;
                                return name;
                            }
                        }
                    }
                    return null;
                }
            }
        }
    }
}
