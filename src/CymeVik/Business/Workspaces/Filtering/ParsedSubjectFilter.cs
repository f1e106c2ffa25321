using System.Collections;
using System.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.Workspaces.Filtering
{
    /// <summary>
    /// Turns "#name" references into bracketed DataTable column references and collects the
    /// referenced base names; text in comments is dropped and quoted text is copied unchanged.
    /// </summary>
    public class ParsedSubjectFilter : ExpressionParsingBase
    {
        private readonly IDictionary _aliases = CollectionUtils.CreateCaseInsensitiveHashtable();
        private readonly string _parsedFilter;

        public ParsedSubjectFilter(string filterString)
        {
            _parsedFilter = Parse(filterString);
        }

        public IDictionary Aliases
        {
            get { return _aliases; }
        }

        public string ParsedFilter
        {
            get { return _parsedFilter; }
        }

        /// <summary>
        /// Parse an expression.
        /// </summary>
        /// <param name="filterString">Expression to parse</param>
        /// <returns>Parsed filter</returns>
        private string Parse(string filterString)
        {
            // An empty filter parses to "", which selects every row.
            if (StringUtils.IsEmpty(filterString))
            {
                return "";
            }
            _expressionBeingProcessed = filterString;

            _expressionBuilder = new StringBuilder(filterString.Length);

            for (var i = 0; i < _expressionBeingProcessed.Length; i++)
            {
                var c = _expressionBeingProcessed[i];

                // if we are in comment crap, were done for right now.
                if (SetCommentProcessingFields(i)) // if current character is a comment, we can move on to next.
                {
                    continue;
                }
                else if (_isInComment)
                {
                    // if we are not at a comment, but we are in comment then we move on to next character.
                    continue;
                }
                if (SetQuoteProcessingFields(i))
                {
                    _expressionBuilder.Append(c);
                    continue;
                }
                if (_isInQuote)
                {
                    _expressionBuilder.Append(c);
                    continue;
                }

                if (AtPound(i))
                {
                    // ProcessPound returns the index of the last alias character, and the loop's
                    // increment moves past it.
                    i = ProcessPound(i);
                }
                else
                {
                    _expressionBuilder.Append(c);
                }
            }

            return _expressionBuilder.ToString();
        }

        private int ProcessAliasValue(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append("[" + alias + "]");

            // add the alias (pound stripped off) to the expressions we are using.
            var firstDotIndex = alias.IndexOf(".");
            // Only the part before the first dot is recorded, so "#Weight.3" registers "Weight"
            // and the interval suffix is kept only in the bracketed column name.
            firstDotIndex = firstDotIndex == -1 ? alias.Length : firstDotIndex;
            alias = alias.Substring(0, firstDotIndex);
            _aliases[alias] = null;

            return indexAtEndOfAlias;
        }

        private int ProcessPound(int indexOfPound)
        {
            var alias = GetAlias(indexOfPound);
            if (alias.Length == 0)
            {
                // A lone "#" not followed by an alias character is copied through as plain text.
                _expressionBuilder.Append("#");
                return indexOfPound;
            }

            // Move the index to just past the pound sign and the length of our variable (we already added +1 for the pound).
            var indexAtEndOfAlias = indexOfPound + alias.Length;
            return ProcessAliasValue(alias, indexAtEndOfAlias);
        }

        protected override bool IsValidAliasCharacter(char character)
        {
            // Allows the dot so interval-qualified names like "Weight.3" stay one alias.
            return base.IsValidAliasCharacter(character) || (character == '.'); // '.' for online variables.
        }
    }
}
