/*
 * Wraps every case-insensitive occurrence of any search term in a name with before and after
 * markup. HighlightMatches builds one pattern from the escaped terms, and Regex.Replace calls
 * SurroundMatchWithMatchHandler for each match, which uses the markup fields set by a constructor.
 */
using System;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Text
{
    public class TextHighlighter
    {
        private readonly string _after;
        private readonly string _before;

        public TextHighlighter()
        {
            _before = "<span class='SearchMatch'>";
            _after = "</span>";
        }

        /// <summary>
        /// Strings are stored as given; a null one adds nothing when concatenated in the handler.
        /// </summary>
        public TextHighlighter(string before, string after)
        {
            _before = before;
            _after = after;
        }

        public string HighlightMatches(string name, string[] searchTerms)
        {
            string highlightedMatch = name;

            if ((searchTerms == null) || string.IsNullOrEmpty(name))
            {
                highlightedMatch = name;
            }
            else
            {
                // All terms are matched in a single pass over the name, so markup added for one term
                // is never searched by another.
                if (searchTerms.Length > 0)
                {
                    // Escaping makes each term match literally, so "a.b" matches only "a.b". At a
                    // given position the earliest listed term wins: terms {"ab","abc"} on "abcd"
                    // give "<span class='SearchMatch'>ab</span>cd".
                    string combinedPattern = string.Join("|", Array.ConvertAll(searchTerms, Regex.Escape));
                    highlightedMatch = Regex.Replace(name, combinedPattern, SurroundMatchWithMatchHandler, RegexOptions.IgnoreCase);
                }
            }

            return highlightedMatch;
        }

        private string SurroundMatchWith(string input,
                                         string pattern)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            return Regex.Replace(input, Regex.Escape(pattern), SurroundMatchWithMatchHandler, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// match.Value keeps the name's own casing, so "Foo" found by "foo" stays "Foo".
        /// </summary>
        private string SurroundMatchWithMatchHandler(Match match)
        {
            return _before + match.Value + _after;
        }
    }
}
