using System;
using System.Linq;
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews.Util;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Enums;
using CymeVik.Core.Exceptions;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core.Utils;
using CymeVik.Business;
using CymeVik.Common.Core.Applications;
using System.Web;
using CymeVik.Business.Events;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Logging;
using CymeVik.Web.UI.Utils;
using CymeVik.Core.Projections;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Types;
using Telerik.Web.UI;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Tasks;

namespace CymeVik.Web.UI.App_Code
{
    public static class Extensions 
    {

        #region Control Extensions

        /// <summary>
        /// Recursively searches for controls on a control. Slow, but effective in nested control environments.
        /// </summary>
        public static Control FindControlRecursive(this Control control, string id) {
            // The direct lookup runs first at each level, then a depth-first walk; the first match
            // wins and null means none.
            Control foundControl = control.FindControl(id);
            if (foundControl != null) {
                return foundControl;
            } 

            foreach (Control c in control.Controls) {
                foundControl = FindControlRecursive(c, id);
                if (foundControl != null) {
                    return foundControl;
                }
            }

            return null;
        }
        #endregion

        #region String Extensions

        #region Html

        /// <summary>
        /// Creates a title string, using a single quote as the quote string.
        /// </summary>
        /// <param name="value">The string.</param>
        /// <returns>The title string.</returns>
        ////-------------------------------------------------------------------
        public static string CreateTitleString(this string value) {
            return HtmlUtils.CreateTitleString(value, "'");
        }

        /// <summary>
        /// Replaces a string's single quotes with a string of 
        /// length 1 representing the quote.
        /// </summary>
        /// <param name="value">The string.</param>
        /// <param name="quoteChar">A string of length one to replace quotes.</param>
        /// <returns>A string with the single quotes replaced.</returns>
        public static string CreateTitleString(this string value, string quoteChar) {
            return HtmlUtils.CreateTitleString(value, quoteChar);
        }

        /// <summary>
        /// Removes all html tags from a string.
        /// </summary>
        /// <param name="value">The string to remove the html from.</param>
        /// <returns>The input string without any html.</returns>
        ////-------------------------------------------------------------------
        public static string RemoveTags(this string value) {
            return HtmlUtils.RemoveTags(value);
        } 
        #endregion

        #region Abbreviations

        /// <summary>
        /// Creates a substring of the length of the max length, if the string
        /// is longer than the max length.
        /// </summary>
        /// <param name="value">The string to shorten.</param>
        /// <param name="maxLength">The max length of the string.</param>
        /// <returns>The shortened string.</returns>
        ////-------------------------------------------------------------------
        public static string GetShortString(this string value, int maxLength) {
            return StringUtils.GetShortString(maxLength, value);
        }

        /// <summary>
        /// Gets a substring of the string that is of the
        /// maximum length without counting the html tags.
        /// </summary>
        /// <param name="value">The string to abbreviate.</param>
        /// <param name="maxLength">The abbreviated string not counting the html tags.</param>
        /// <returns>The abbreviated string.</returns> 
        public static string GetShortStringWithTags(this string value, int maxLength) {
            // Only the tag-free text is shortened; where tags split that text, the text is cut
            // around them so the tags stay in place. Null value throws.
            string s = RemoveTags(value);
            string s2 = GetShortString(s, maxLength);

            if (s.Length == 0 || value.Contains(s)) {
                return s.Length == 0 ? value : value.Replace(s, s2);
            }
            return ShortenAroundTags(value, s, s2);
        }

        private static string ShortenAroundTags(string value, string strippedString, string newStrippedString) {
            int keep = 0;
            while (keep < strippedString.Length && keep < newStrippedString.Length && strippedString[keep] == newStrippedString[keep]) {
                keep++;
            }
            var result = new System.Text.StringBuilder();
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
        #endregion
        #endregion
    }
}
