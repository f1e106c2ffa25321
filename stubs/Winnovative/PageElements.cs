// Stand-in for Winnovative HTML-to-PDF (namespace Winnovative): the text and HTML elements a header
// or footer holds, drawn as text at their offset in the band. Written for this project from the calls
// its code makes; it is not the vendor's code.
using System.Drawing;
using StandIn.Pdf;

namespace Winnovative
{
    /// <summary>An element of a header or footer, placed at an offset (points) from the band's top left.</summary>
    public abstract class PageElement
    {
        private readonly float _x;
        private readonly float _y;

        internal PageElement(float x, float y)
        {
            _x = x;
            _y = y;
        }

        internal abstract TextRun Run();

        internal TextRun ToRun()
        {
            var run = Run();
            run.X = _x;
            run.Y = _y;
            return run;
        }
    }

    public class TextElement : PageElement
    {
        private readonly string _text;
        private readonly Font _font;

        public TextElement(float x, float y, string text, Font font)
            : base(x, y)
        {
            _text = text;
            _font = font;
        }

        public HorizontalTextAlign TextAlign { get; set; }

        internal override TextRun Run()
        {
            return new TextRun
            {
                Text = _text,
                FontFamily = _font.Name,
                FontSize = _font.SizeInPoints,
                Bold = _font.Bold,
                Align = TextAlign == HorizontalTextAlign.Center ? StandIn.Pdf.TextAlign.Center
                    : TextAlign == HorizontalTextAlign.Right ? StandIn.Pdf.TextAlign.Right
                    : StandIn.Pdf.TextAlign.Left
            };
        }
    }

    /// <summary>An HTML fragment; its text is drawn. Width, height and viewer size are not used.</summary>
    public class HtmlToPdfElement : PageElement
    {
        private readonly string _html;

        public HtmlToPdfElement(float x, float y, float width, float height, string htmlString, string baseUrl, int htmlViewerWidth, int htmlViewerHeight)
            : base(x, y)
        {
            _html = htmlString;
        }

        /// <summary>Kept only: the text is cut off at the band's height.</summary>
        public bool FitHeight { get; set; }

        /// <summary>Kept only: PDFsharp always embeds the fonts it uses.</summary>
        public bool EmbedFonts { get; set; }

        internal override TextRun Run()
        {
            return new TextRun { Text = HtmlText.Text(_html), FontFamily = "Times New Roman", FontSize = 10 };
        }
    }

    /// <summary>An HTML fragment drawn like HtmlToPdfElement.</summary>
    public class HtmlToPdfVariableElement : HtmlToPdfElement
    {
        public HtmlToPdfVariableElement(float x, float y, float width, float height, string htmlString, string baseUrl, int htmlViewerWidth, int htmlViewerHeight)
            : base(x, y, width, height, htmlString, baseUrl, htmlViewerWidth, htmlViewerHeight)
        {
        }
    }
}
