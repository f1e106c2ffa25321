using System;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public class TextSearcher
    {
        public bool IsAnd { get; private set; }

        private string[] _searchTerms;
        public string[] SearchTerms
        {
            get { return _searchTerms; }
        }

        public string Filter
        {
            set { _searchTerms = CreateSearchTerms( value ); }
        }

        /// <summary>
        /// Stands in for a quoted phrase while the filter is split on spaces, so phrase words are
        /// not split apart.
        /// </summary>
        private const string PhraseMatchPlaceHolder = "[[PhraseMatchPlaceHolder]]";
        private const string PhraseMatchRegex = "\".*?\"";

        /// <summary>
        /// This constructor is useful when running IsMatch(...) for multiple comparisons.
        /// </summary>
        /// <param name="isAnd">Set to true to AND together all the filter terms. set to false to OR together all the filter terms.</param>
        public TextSearcher( bool isAnd )
        {
            IsAnd = isAnd;
        }
        public TextSearcher( string filter, bool isAnd )
        {
            _searchTerms = CreateSearchTerms( filter );
            IsAnd = isAnd;
        }

        /// <summary>
        /// Splits a filter into terms, keeping double-quoted phrases whole: "a \"b c\" d" gives a,
        /// "b c", d. Returns null for a null or empty filter.
        /// </summary>
        public static string[] CreateSearchTerms( string filter )
        {
            if (string.IsNullOrEmpty(filter)) return null;

            // Extract out any quoted bits (these will be replaced later)
            MatchCollection collection = Regex.Matches(filter, PhraseMatchRegex);

            // Replace double quote bits with a marker
            string markedFilter = Regex.Replace( filter, PhraseMatchRegex, " "+PhraseMatchPlaceHolder+" ");

            // Take out any leftover double spaces
            markedFilter = StringUtils.ReplaceRecursive( markedFilter, "  ", " " , true );

            // Determine how many search terms there were. we will expect to see this many [[PhraseMatchPlaceHolder]] bits.
            markedFilter = markedFilter.Trim();
            string[] searchTerms = markedFilter.Split( " ".ToCharArray() );

            // Now replace the expected number of [[PhraseMatchPlaceHolder]]'s.
            if ( collection.Count > 0 )
            {
                int i = 0;
                // Finds the first placeholder; phrases are then put back in the order they were
                // matched.
                for ( ; searchTerms.Length > i && searchTerms[i] != PhraseMatchPlaceHolder; i++ ) { }

                foreach ( Match match in collection )
                {
                    searchTerms[i] = match.Value.Replace("\"", "");

                    for ( ; searchTerms.Length > i && searchTerms[i] != PhraseMatchPlaceHolder; i++ ) { }
                }
            }
            return searchTerms;
        }

        public static bool IsMatch( string filter, string input, bool isAnd )
        {
            string[] searchTerms = CreateSearchTerms( filter );
            return IsMatch(searchTerms, input, isAnd );
        }

        public static bool IsMatch(string[] searchTerms, string input, bool isAnd)
        {
            if (string.IsNullOrEmpty(input)) return false;
            // No terms matches any non-empty input.
            if (searchTerms == null || searchTerms.Length == 0) return true;
            
            foreach (string pattern in searchTerms)
            {
                bool isMatch = Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);

                // OR returns at the first match, AND returns at the first miss.
                if (!isAnd && isMatch) return true;
                if (isAnd && !isMatch) return false;
            }
            return isAnd;
        }

        /// <summary>
        /// True if any of the inputs matches on its own; with AND, all terms must match within that
        /// one input.
        /// </summary>
        public bool IsMatch(params string[] inputs)
        {
            foreach (string s in inputs)
            {
                if (IsMatch(_searchTerms, s, IsAnd)) return true;
            }
            return false;
        }
    }
}
