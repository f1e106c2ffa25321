// Stand-in for Winnovative HTML-to-PDF (served by no registry): reads the text of an HTML page
// through HtmlAgilityPack (NuGet), one paragraph per block element, headings in bold and larger, form
// fields by their values; scripts and styles are not run. Written for this project; it is not the
// vendor's code.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace StandIn.Pdf
{
    internal static class HtmlText
    {
        /// <summary>
        /// Buttons are dropped here, and images give no text because an img has no child nodes,
        /// whereas Winnovative draws both as the page shows them.
        /// </summary>
        private static readonly HashSet<string> Skipped = new HashSet<string> { "script", "style", "head", "title", "noscript", "template", "button" };
        private static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "table", "tr", "ul", "ol", "li", "dl", "dt", "dd", "form", "fieldset", "legend",
            "section", "article", "header", "footer", "nav", "aside", "blockquote", "pre", "hr", "address",
            "h1", "h2", "h3", "h4", "h5", "h6", "caption", "tbody", "thead", "tfoot", "body", "html"
        };

        /// <summary>The page's text as paragraphs in the given font.</summary>
        public static List<TextRun> Paragraphs(string html, string fontFamily, double fontSize)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html ?? "");
            var reader = new Reader(fontFamily, fontSize);
            reader.Walk(document.DocumentNode);
            reader.Flush();
            return reader.Result;
        }

        /// <summary>The text of an HTML fragment, paragraphs joined by line breaks.</summary>
        public static string Text(string html)
        {
            return string.Join("\n", Paragraphs(html, null, 0).Select(p => p.Text));
        }

        private sealed class Reader
        {
            private readonly string _fontFamily;
            private readonly double _fontSize;
            private readonly StringBuilder _text = new StringBuilder();
            private int _heading;
            public readonly List<TextRun> Result = new List<TextRun>();

            public Reader(string fontFamily, double fontSize)
            {
                _fontFamily = fontFamily;
                _fontSize = fontSize;
            }

            public void Walk(HtmlNode node)
            {
                if (node.NodeType == HtmlNodeType.Text)
                {
                    Append(HtmlEntity.DeEntitize(node.InnerText));
                    return;
                }
                if (node.NodeType != HtmlNodeType.Element && node.NodeType != HtmlNodeType.Document)
                    return;

                var name = node.Name.ToLowerInvariant();
                if (Skipped.Contains(name))
                    return;
                switch (name)
                {
                    case "br":
                        Flush();
                        return;
                    case "input":
                        Append(InputText(node));
                        return;
                    case "select":
                        var option = node.Descendants("option").FirstOrDefault(o => o.Attributes["selected"] != null)
                                     ?? node.Descendants("option").FirstOrDefault();
                        if (option != null)
                            Append(" [" + HtmlEntity.DeEntitize(option.InnerText).Trim() + "] ");
                        return;
                }

                var block = Blocks.Contains(name);
                if (block)
                    Flush();
                var heading = name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]) ? name[1] - '0' : 0;
                if (heading > 0)
                    _heading = heading;
                foreach (var child in node.ChildNodes)
                    Walk(child);
                if (block)
                    Flush();
                if (heading > 0)
                    _heading = 0;
                // The cells of a row stay in one paragraph, kept apart by three spaces, so a table
                // comes out as lines of text rather than the columns Winnovative lays out.
                if (name == "td" || name == "th")
                    Append("   ");
            }

            public void Flush()
            {
                var text = Regex.Replace(_text.ToString(), @"\s+", " ").Trim();
                _text.Clear();
                if (text.Length == 0)
                    return;
                var size = _fontSize > 0 ? _fontSize : 10;
                Result.Add(new TextRun
                {
                    Text = text,
                    FontFamily = _fontFamily,
                    FontSize = _heading > 0 ? size * (_heading <= 2 ? 1.6 : _heading <= 4 ? 1.3 : 1.1) : size,
                    Bold = _heading > 0
                });
            }

            private void Append(string text)
            {
                _text.Append(text);
            }

            private static string InputText(HtmlNode input)
            {
                var type = input.GetAttributeValue("type", "text").ToLowerInvariant();
                switch (type)
                {
                    case "hidden":
                    case "submit":
                    case "button":
                    case "reset":
                    case "image":
                    case "file":
                    case "password":
                        return "";
                    case "checkbox":
                    case "radio":
                        // Check boxes and radio buttons become the text [x] or [ ] rather than
                        // drawn controls.
                        return input.Attributes["checked"] != null ? " [x] " : " [ ] ";
                    default:
                        return " [" + HtmlEntity.DeEntitize(input.GetAttributeValue("value", "")) + "] ";
                }
            }
        }
    }
}
