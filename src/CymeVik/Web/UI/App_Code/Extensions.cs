using System.Text;
using System.Web.UI;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.App_Code {
    public static class Extensions {
        /// <summary>
        /// Find a control recursive. This method is necessary because FindControl only finds top level controls.
        /// </summary>
        public static Control FindControlRecursive(this Control control, string id) {
            Control result;

            // The direct lookup runs first; children are searched depth first, and the first match
            // wins when IDs repeat.
            result = control.FindControl(id);

            if (result != null) {
                return result;
            }

            foreach (Control child in control.Controls) {
                result = child.FindControlRecursive(id);

                if (result != null) {
                    return result;
                }
            }

            // Null when no control in the subtree has that ID.
            return null;
        }
        
        /// <summary>Creates a title string, suitable for HTML title tags.</summary>
        public static string CreateTitleString(this string value) {
            // Single quote is the default quote character.
            return HtmlUtils.CreateTitleString(value, "'");
        }

        /// <summary>Creates a title string (uses specified quote character), suitable for HTML title tags.</summary>
        public static string CreateTitleString(this string value, string quoteChar) {
            return HtmlUtils.CreateTitleString(value, quoteChar);
        }

        /// <summary>Removes HTML tags from a string</summary>
        public static string RemoveTags(this string value) {
            return HtmlUtils.RemoveTags(value);
        }

        /// <summary>Returns the shortened version of this string.  If the string is less than the max length, the same string is returned.</summary>
        public static string GetShortString(this string value, int maxLength) {
            return StringUtils.GetShortString(maxLength, value);
        }

        /// <summary>
        /// If the value contains tags, this method will extract the tags, count off only the text for shortening purposes, then re-attach the HTML tags to the shortened text.
        /// This works for simple strings as well: if there are no tags "&lt;&gt;" then the value is retunred.
        /// 
        /// If the value is null or empty string, then the value is simply returned.
        /// </summary>
        public static string GetShortStringWithTags(this string value, int maxLength) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            string strippedString = RemoveTags(value);
            // Content made only of tags has no text to shorten, so it comes back unchanged.
            if (string.IsNullOrEmpty(strippedString)) {
                return value;
            }
            string newStrippedString = GetShortString(strippedString, maxLength);

            // Replace the non-tag string with the newly shortened string, thereby leaving the tags intact.
            if (value.Contains(strippedString)) {
                return value.Replace(strippedString, newStrippedString);
            }
            return ShortenAroundTags(value, strippedString, newStrippedString);
        }

        private static string ShortenAroundTags(string value, string strippedString, string newStrippedString) {
            int keep = 0;
            while (keep < strippedString.Length && keep < newStrippedString.Length && strippedString[keep] == newStrippedString[keep]) {
                keep++;
            }
            StringBuilder result = new StringBuilder();
            int count = 0;
            bool inTag = false;
            foreach (char c in value) {
                if (c == '<') {
                    inTag = true;
                }
                if (inTag) {
                    result.Append(c);
                    if (c == '>') {
                        inTag = false;
                    }
                } else if (count < keep) {
                    result.Append(c);
                    count++;
                } else if (count == keep) {
                    result.Append(newStrippedString.Substring(keep));
                    count++;
                }
            }
            if (count == keep) {
                result.Append(newStrippedString.Substring(keep));
            }
            return result.ToString();
        }
    }
}
