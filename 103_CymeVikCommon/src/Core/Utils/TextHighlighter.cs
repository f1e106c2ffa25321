using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Sometimes it is useful to highlight bits of text, helps people see their search results.
    /// </summary>
    public class TextHighlighter
    {
        

        /// <summary>
        /// Inserts <see cref="_before" /> and <see cref="_after" /> strings around matched portions of the text.
        /// </summary>
        private readonly string _after;

        /// <summary>
        /// Inserts <see cref="_before" /> and <see cref="_after" /> strings around matched portions of the text.
        /// </summary>
        private readonly string _before;

        public TextHighlighter()
        {
            _before = "<span class='SearchMatch'>";
            _after = "</span>";
        }

        public TextHighlighter( string before, string after )
        {
            _before = before;
            _after = after;
        }

        /// <summary>
        /// Each search term is used as a regular expression, not literal text, and matched without
        /// regard to case.
        /// </summary>
        public string HighlightMatches(string name, string[] searchTerms )
        {
            string retVal = name;
            if ( searchTerms != null && searchTerms.Length > 0 && !string.IsNullOrEmpty( name ))
            {
                // All terms are matched in a single pass, so markup added for one term is never
                // searched by another.
                retVal = SurroundMatchWith( retVal, string.Join( "|", searchTerms ) );
            }
            else
            {
                retVal = name ;
            }
            return retVal;
        }
        private string SurroundMatchWith( string input, string pattern )
        {
            if (string.IsNullOrEmpty(input)) return input;

            const RegexOptions options = RegexOptions.IgnoreCase;
            // Replace matched characters.
            string result = Regex.Replace(input, pattern, SurroundMatchWith_Match , options);
            return result;
        }

        private string SurroundMatchWith_Match(Match match)
        {
            return _before + match.Value + _after;
        }
    }
}
