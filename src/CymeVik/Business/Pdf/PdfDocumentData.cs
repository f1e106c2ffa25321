/*
 * Holds the HTML fragments and layout for one PDF and wraps each fragment into a standalone HTML
 * page on demand. Wrapping adds a base URL and the stylesheet and script links, and restores the
 * page number tokens. It also swaps textareas and marked text inputs for bordered divs, so the
 * printed page shows their contents as static text.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Pdf 
{
    public class PdfDocumentData 
    {
        public string Body { get; set; }
        /// <summary>
        /// Computed on every read, so changes to the URL lists show up at once. A null or empty
        /// fragment is returned as is, which makes PdfCreator skip that header or footer.
        /// </summary>
        public string BodyHtmlDocument { get { return GetBodyTag(Body); } }
        public string Footer { get; set; }
        public string FooterHtmlDocument { get { return GetBodyTag(Footer); } }
        public string Header { get; set; }
        public string HeaderHtmlDocument { get { return GetBodyTag(Header); } }
        public string Name { get; set; }
        public PageLayout Layout { get; set;  }
        public List<string> ScriptUrls { get; set; }
        public List<string> StyleSheetUrls { get; set; }

        private string BaseUrl { get; set; }

        public PdfDocumentData() 
        {
            ScriptUrls = new List<string>();
            StyleSheetUrls = new List<string>();
            BaseUrl = StringUtils.EnsureEndsWith(ApplicationContext.CymeVikDbSettings.ExternalServerUrl, "/");
        }

        private static string GetLinkTag(string url) 
        {
	        return "<link rel='stylesheet' type='text/css' href='" + AddTimestamp(url) + "'>";
        }

        private static string GetScriptTag(string url) 
        {
	        return "<script src='" + AddTimestamp(url) + "'></script>";
        }

        private static string AddTimestamp(string url) 
        {
            return url;
        }

        private string GetBodyTag(string html) 
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            StringBuilder head = new StringBuilder();

            foreach (string styleSheetUrl in StyleSheetUrls)
            {
                string expandedUrl = UrlUtils.ExpandApplicationPath(styleSheetUrl);
                head.AppendFormat(GetLinkTag(expandedUrl));
            }
            
            foreach (string scriptUrl in ScriptUrls)
            {
                string expandedUrl = UrlUtils.ExpandApplicationPath(scriptUrl);
                head.AppendFormat(GetScriptTag(expandedUrl));
            }

            // Encoding turns the page number tokens into "&amp;p;", so they are restored here for
            // the converter to substitute.
            html = html.Replace("&amp;p;", "&p;");
            html = html.Replace("&amp;P;", "&P;");

            html = ReplaceTextAreaWithDiv(html);
            html = ReplaceInputWithDiv(html);
            return GetHtmlDocument(string.Format("<base HREF='{0}'>{1}", BaseUrl, head), html);     
        }

        private static string GetHtmlDocument(string head, string html) 
        {
            return "<!DOCTYPE html><html><head>" + head + "</head><body class='stx-pdf-document'>" + html + "</body></html>";
        }

        internal static string ReplaceTextAreaWithDiv(string html)
        {
            // Needs a space after "textarea". The lazy match with Singleline takes each textarea
            // only up to its own closing tag, even across lines.
            return Regex.Replace(html, "<textarea .+?</textarea>", TextAreaMatchProcessor, RegexOptions.Singleline);
        }

        internal static string ReplaceInputWithDiv(string html)
        {
            // Only self-closing text inputs whose type="text" comes before a variableId attribute
            // match. For example, <input id="a" type="text" variableId="v1" value="x" /> becomes
            // <div id="a" variableId="v1" style="...">x</div>.
            return Regex.Replace(html, "<input[^>]+type=\"text\"[^>]+variableId=[^>]+/>", InputMatchProcessor, RegexOptions.Singleline);
        }

        private static string TextAreaMatchProcessor(Match match)
        {
            string value = match.Value;
            string text = GetTextAreaData(value);
            string id = GetTagInAttributeMatch(value, "id");
            string style = GetAndTransformStyleAttribute(value);
            string variableId = GetTagInAttributeMatch(value, "variableId");

            // id and variableId are copied verbatim as name="value" text, or left blank when
            // absent.
            return "<div " + id + " " + variableId + " " + style + ">" + text + "</div>";
        }

        private static string InputMatchProcessor(Match match)
        {
            string value = match.Value;
            string inputValue = GetTagInAttributeMatch(value, "value");
            inputValue = GetValueInAttribute(inputValue);
            string id = GetTagInAttributeMatch(value, "id");
            string style = GetAndTransformStyleAttribute(value);
            string variableId = GetTagInAttributeMatch(value, "variableId");

            return "<div " + id + " " + variableId + " " + style + ">" + inputValue + "</div>";
        }

        /// <summary>
        /// Takes name="value" text and returns what lies between the first pair of double quotes,
        /// so value="x" gives x and empty input gives empty text.
        /// </summary>
        private static string GetValueInAttribute(string attribute)
        {
            Match match = Regex.Match(attribute, "\"(.+?)\"");

            if (match.Groups.Count <= 0)
            {
                return "";
            }

            return match.Groups[1].Value;
        }

        /// <summary>
        /// Takes the text between the first &gt; and the next &lt;, so an empty textarea gives
        /// empty text. One leading newline is dropped, as HTML ignores a newline right after an
        /// opening textarea tag.
        /// </summary>
        private static string GetTextAreaData(string textAreaTag)
        {
            Match match = Regex.Match(textAreaTag, ">(.+?)<", RegexOptions.Singleline);
            string result = (match.Groups.Count > 0) ? match.Groups[1].Value : "";

            if (result.StartsWith("\r\n"))
            {
                result = result.Remove(0, 2);
            }
            else if (result.StartsWith("\n"))
            {
                result = result.Remove(0, 1);
            }

            return result;
        }

        /// <summary>
        /// Every "height" becomes "min-height" and fixed rules are appended. For example,
        /// "height:48px;width:250px;" turns into
        /// "min-height:48px;width:250px;height:auto;border:1px solid
        /// #767676;white-space:pre-line;", which lets the div grow with its text and keep its line
        /// breaks. The original style needs a trailing semicolon for the appended rules to stay
        /// separate.
        /// </summary>
        private static string GetAndTransformStyleAttribute(string tag)
        {
            Match match = Regex.Match(tag, "style=\"(.+?)\"");
            string text = (match.Groups.Count > 0) ? match.Groups[1].Value : "height:48px;width:250px;";
            text = text.Replace("height", "min-height") + "height:auto;border:1px solid #767676;white-space:pre-line;";

            return "style=\"" + text + "\"";
        }

        /// <summary>
        /// attributeName is the markup searched and tag is the attribute name. The case-insensitive
        /// match returns the whole name="value" text, or an empty string when nothing is found.
        /// </summary>
        internal static string GetTagInAttributeMatch(string attributeName, string tag)
        {
            return Regex.Match(attributeName, tag + "=\".+?\"", RegexOptions.IgnoreCase).Value;
        }
    }
}
