/*
 * Regex replacement with an asynchronous replacement function: matches are awaited one at a time
 * in order, and text between and after them is copied unchanged.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class RegexExtensions
    {
        public static async Task<string> ReplaceAsync(this Regex regex, string input, Func<Match, Task<string>> replacementFn)
        {
            StringBuilder sb = new StringBuilder();
            int lastIndex = 0;

            foreach (Match match in regex.Matches(input))
            {
                // Copies the text since the previous match; e.g. "a1b2" with pattern \d appends
                // "a", a replacement, "b", a replacement, then nothing.
                sb.Append(input, lastIndex, match.Index - lastIndex)
                .Append(await replacementFn(match).ConfigureAwait(false));

                lastIndex = match.Index + match.Length;
            }

            sb.Append(input, lastIndex, input.Length - lastIndex);
            return sb.ToString();
        }
    }
}
