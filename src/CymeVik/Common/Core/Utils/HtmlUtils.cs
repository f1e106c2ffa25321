/*
 * Builds small HTML fragments by joining strings, escapes and unescapes text for HTML, strips
 * tags, and flags input that looks like markup or a character reference. Anchor and Image insert
 * their arguments as given, without passing them through Escape.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public static class HtmlUtils
    {
        public static string Anchor(string text, string url, string cssClass)
        {
            return "<a class='" + cssClass + "' href='" + url + "'>" + text + "</a>";
        }

        public static string CreateTitleString(string value, string quoteChar)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var valueBuilder = new StringBuilder(value);
            // Each quote character is prefixed with a backslash before the tags are removed, so
            // say "hi"<b> with a double quote becomes say \"hi\".
            valueBuilder.Replace(quoteChar, @"\" + quoteChar);
            return RemoveTags(valueBuilder.ToString());
        }

        public static string Escape(string value)
        {
            // The ampersand is replaced first so that the entities added by the later replacements
            // are not escaped a second time.
            return string.IsNullOrEmpty(value)
                ? value
                : value
                    .Replace("&", "&amp;")
                    .Replace("\n", "&#10;")
                    .Replace("\"", "&quot;")
                    .Replace("'", "&#39;")
                    .Replace("<", "&lt;")
                    .Replace(">", "&gt;");
        }

        /// <summary>
        /// Underlines the character after the first '&amp;'; a trailing '&amp;' is left as it is and
        /// later '&amp;'s are kept as text.
        /// </summary>
        public static string HandleAccessKey(string text)
        {
            var i = text.IndexOf('&');
            if (i >= 0 && i < text.Length - 1)
            {
                // Splitting into at most two parts keeps any later ampersands in the tail, so
                // "&File" becomes "<u>F</u>ile".
                var accessKeyPosition = text.Split(new[] { '&' }, 2);
                var accessKey = accessKeyPosition[1][0].ToString();
                text = accessKeyPosition[0];
                text += "<u>";
                text += accessKey;
                text += "</u>";
                text += accessKeyPosition[1].Substring(1);
            }
            return text;
        }

        public static string Image(string url, string toolTip, string cssClass)
        {
            return "<img class='" + cssClass + "' src='" + url + "' title='" + toolTip + "' border='0' />";
        }

        public static bool IsDangerousString(string input)
        {
            var startIndex = 0;
            while (true)
            {
                // The text is flagged only when '&' is followed by '#', or '<' is followed by a
                // letter, '!', '/' or '?'. A dangerous character in the last position ends the
                // scan with false. For example, "a < b" is false and "<b>" is true. The input must
                // not be null.
                var index = input.IndexOfAny(StartingDangerousChars, startIndex);
                if (index < 0)
                    return false;
                if (index == input.Length - 1)
                    return false;
                var c = input[index];
                switch (c)
                {
                    case '&':
                        if (input[index + 1] == '#')
                            return true;
                        break;

                    case '<':
                        if (IsAtoZ(input[index + 1]) || input[index + 1] == '!' || input[index + 1] == '/' || input[index + 1] == '?')
                            return true;
                        break;
                }

                startIndex = index + 1;
            }
        }

        public static string RemoveTags(string value)
        {
            return string.IsNullOrEmpty(value)
                ? value
                : Regex.Replace(value, @"<(.|\n)*?>", string.Empty);
        }

        public static string SanitizeForCssClass(string value)
        {
            // Drops every character that is not a letter, digit or space, and also an s or S that
            // directly follows a quote in the original text. For example, "Bob's Car" becomes "Bob
            // Car" before the final Remove call.
            return Regex.Replace(value, @"(?:[^a-z0-9 ]|(?<=['""])s)", "", RegexOptions.IgnoreCase)
                .Remove(" ");
        }

        public static string UnEscape(string value)
        {
            // "&amp;" is decoded last, so "&amp;lt;" becomes "&lt;" rather than "<".
            return string.IsNullOrEmpty(value)
                ? value
                : value
                    .Replace("&#10;", "\n")
                    .Replace("&quot;", "\"")
                    .Replace("&#39;", "'")
                    .Replace("&lt;", "<")
                    .Replace("&gt;", ">")
                    .Replace("&amp;", "&");
        }

        private static bool IsAtoZ(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        private static readonly char[] StartingDangerousChars = new[] { '<', '&' };
    }
}
