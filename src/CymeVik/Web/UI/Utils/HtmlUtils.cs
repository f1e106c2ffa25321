using System;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Web.UI.Utils
{
    /// <summary>
    /// HTML Utilities
    /// </summary>
    public static class HtmlUtils
    {
        /// <summary>
        /// Null or empty input is returned unchanged. Each quoteChar gets a backslash, then tags
        /// are stripped; with quoteChar "'" the text it's &lt;b&gt;ok&lt;/b&gt; becomes it\'s ok.
        /// </summary>
        public static string CreateTitleString(string value, string quoteChar)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            var rtn = new StringBuilder(value);

            rtn.Replace(quoteChar, @"\" + quoteChar);

            return RemoveTags(rtn.ToString());
        }

        public static string RemoveTags(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            // Non-greedy match removes each span from '<' to the nearest '>', including across
            // newlines. A '<' with no later '>' is left in place.
            string rtn = Regex.Replace(value, "<(.|\\n)*?>", String.Empty);

            return rtn;
        }

        /// <summary>
        /// Generate the html for an ancor.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="url"></param>
        /// <param name="cssClass"></param>
        /// <returns></returns>
        public static string Anchor(string text, string url, string cssClass)
        {
            // The text, url and cssClass values are inserted as given, without HTML encoding.
            return String.Format("<a class='{0}' href='{1}'>{2}</a>", cssClass, url, text);
        }

        /// <summary>
        /// Generate the html for an image.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="toolTip"></param>
        /// <param name="cssClass"></param>
        /// <returns></returns>
        public static string Image(string url, string toolTip, string cssClass)
        {
            return String.Format("<image class='{0}' src='{1}' title='{2}' border='0' />", cssClass, url, toolTip);
        }

        /// <summary>
        /// Generates the HTML for including the requested CSS file.
        /// </summary>
        /// <param name="cssRelativePath">The CSS relative path.</param>
        /// <returns>Html which can be inserted into the head of the page</returns>
        public static string CssInclude(string cssRelativePath)
        {
            return String.Format("<link href='{0}' rel='stylesheet' type='text/css' />", UrlUtils.GetResolvedCssPath(cssRelativePath));
        }
    }
}
