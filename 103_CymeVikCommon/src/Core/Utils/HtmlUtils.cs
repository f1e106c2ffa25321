/*
 * Builds small pieces of ASP.NET WebForms output: TableCell controls holding text, a child control
 * or a CSS class, plus HTML strings for links, images, a popup link and two diagnostic tables
 * listing the current request's headers and server variables. Each method stands alone and keeps
 * no state.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Common.Core.Utils
{
    public static class HtmlUtils
    {
        public static TableCell CreateTableCell(string text)
        {
            return new TableCell {Text = text};
        }

        public static TableCell CreateTableCell(Control control)
        {
            // The collection initializer adds control to the new cell's Controls collection rather
            // than assigning a new collection.
            return new TableCell {Controls = {control}};
        }

        public static TableCell CreateTableCell(string text, string cssClass)
        {
            return new TableCell {Text = text, CssClass = cssClass};
        }

        public static string EscapeString(string value)
        {
            // Null comes back as null rather than an empty string.
            if (value == null) return null;

            // Only the single quote, < and > are replaced. Example: "it's <b>" becomes "it&#39;s
            // &lt;b&gt;".
            string result = value.Replace("'", "&#39;");
            result = result.Replace("<", "&lt;");
            result = result.Replace(">", "&gt;");
            return result;
        }

        public static string GetHyperLink(string url, string text)
        {
            // url and text are written into the single-quoted markup unchanged.
            return string.Format("<a href='{0}'>{1}</a>", url, text);
        }

        public static string GetImageTag(string src)
        {
            return "<img src='" + src + "' border='0'>";
        }

        public static string GetOpenPopupLink(string url, string text, string title, string windowName)
        {
            // The popup size is fixed at 600 by 500, and the page must define the script function
            // openPopup; windowName is passed as the second script argument even though it is the
            // last parameter.
            return
                string.Format(
                    "<a href=\"javascript: openPopup('{0}', '{1}', 600, 500)\" title='{2}'>{3}</a>", url,
                    windowName, title, text);
        }

        public static string GetRequestHeadersTable(HttpRequest request)
        {
            // The width is fixed at 800px, and each entry gives one two-cell row with both key and
            // value HTML-encoded.
            string result = "<table width='800px'>";

            foreach (string key in request.Headers.AllKeys)
            {
                // A header sent several times under one name comes back from the indexer as one
                // comma-joined string, so it still gives a single row.
                result += string.Format("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(key),
                                        HttpUtility.HtmlEncode(request.Headers[key]));
            }

            result += "</table>";

            return result;
        }

        public static string GetRequestServerVariablesTable(HttpRequest request)
        {
            // Same layout and encoding as the headers table, but built from server variables.
            string result = "<table width='800px'>";

            foreach (string key in request.ServerVariables.AllKeys)
            {
                result += string.Format("<tr><td>{0}</td><td>{1}</td></tr>",
                                        HttpUtility.HtmlEncode(key),
                                        HttpUtility.HtmlEncode(request.ServerVariables[key]));
            }

            result += "</table>";

            return result;
        }
    }
}
