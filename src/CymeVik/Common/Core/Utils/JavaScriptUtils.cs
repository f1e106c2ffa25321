/*
 * String helpers for emitting text into client script: JavaScript boolean literals, quote
 * escaping, a popup call, and conversions of line breaks between CRLF, escaped \r\n text and <br
 * /> tags.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public static class JavaScriptUtils
    {
        public static string Convert(bool value)
        {
            return value.ToString().ToLower(CultureInfo.InvariantCulture);
        }

        public static string EscapeQuotes(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }
            // Adds a backslash before each ' or " that does not already follow one: it's becomes
            // it\'s, while an existing \' is left as it is.
            return Regex.Replace(value, @"(?<!\\)(['""])", @"\$1");
        }

        public static string GetOpenPopupScript(string url, string target, int height, int width)
        {
            // The emitted call passes width before height, the reverse of this method's parameter
            // order.
            return String.Format("openPopup('{0}', '{1}', {2}, {3})", url, target, width, height);
        }

        public static string PrepareStringForHtml(string value)
        {
            value = value ?? "";
            // Only CRLF and the literal four characters \r\n are replaced; a lone \n is kept.
            return value.Replace ("\r\n", "<br />").Replace ("\\r\\n", "<br />");
        }

        public static string PrepareStringForMessageBox(string value)
        {
            value = value ?? "";
            return value.Replace("\r\n", "\\r\\n").Replace("<br>", "\\r\\n").Replace("<br/>", "\\r\\n").Replace("<br />", "\\r\\n");
        }
    }
}
