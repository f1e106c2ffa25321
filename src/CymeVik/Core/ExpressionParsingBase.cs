/*
 * Scans an expression held in _expressionBeingProcessed one character at a time for derived
 * parsers. The caller walks indexes in order and calls both setters at each index, so that
 * _isInQuote and _isInComment say whether that index is inside a quoted string or a comment. The
 * two setters exclude each other: quote tracking stops inside a comment and comment tracking stops
 * inside a quote. GetAlias pulls out the name after a '#'. All state lives in fields, so skipping
 * or reordering indexes corrupts the tracking.
 */
using System;
using System.Text;

namespace CymeVik.Core
{
    public abstract class ExpressionParsingBase
    {
        protected string _expressionBeingProcessed;
        protected StringBuilder _expressionBuilder;
        protected string _commentEndValue;

        #region Status Fields

        protected bool _isInComment;
        protected bool _isInQuote;
        protected char _quoteValue;

        #endregion

        #region POUND

        protected bool AtPound(int index)
        {
            return _expressionBeingProcessed[index] == '#';
        }
        
        /// <summary>
        /// Returns the run of letters, digits and underscores after the '#', or "" if the pound is
        /// last or not followed by a letter; in "#ab_1+2" the loop stops at '+', steps back to 4
        /// and yields Substring(1, 4) = "ab_1".
        /// </summary>
        protected string GetAlias(int indexOfPound)
        {
            if (indexOfPound + 1 == _expressionBeingProcessed.Length)
            {
                return "";
            }
            if (!IsValidAsFirstCharacterInAlias(_expressionBeingProcessed[indexOfPound + 1]))
            {
                return "";
            }
            int indexOfEndOfAlias = indexOfPound + 1;
            for (; indexOfEndOfAlias < _expressionBeingProcessed.Length; indexOfEndOfAlias++)
            {
                if (!IsValidAliasCharacter(_expressionBeingProcessed[indexOfEndOfAlias]))
                {
                    // Steps back so the index points at the last valid character, not the first
                    // invalid one.
                    indexOfEndOfAlias--;
                    break;
                }
            }
            // Without a break the loop leaves the index at Length, so it is clamped; "#ab" ends at
            // 3, becomes 2 and gives "ab".
            indexOfEndOfAlias = Math.Min(indexOfEndOfAlias, _expressionBeingProcessed.Length - 1);

            int indexOfFirstAliasCharacter = indexOfPound + 1;

            return _expressionBeingProcessed.Substring(indexOfFirstAliasCharacter, indexOfEndOfAlias - indexOfFirstAliasCharacter + 1);
        }

        #endregion

        #region QUOTES

        protected static bool IsQuote(char currentChar)
        {
            return currentChar == '"' || currentChar == '\'';
        }

        protected static bool IsValidAsFirstCharacterInAlias(char character)
        {
            return char.IsLetter(character);
        }

        /// <summary>
        /// Virtual so derived parsers can widen later characters; the first character stays
        /// letter-only.
        /// </summary>
        protected virtual bool IsValidAliasCharacter(char character)
        {
            return char.IsLetterOrDigit(character) ||  character == '_';
        }

        /// <summary>
        /// Returns true only at the index where a quote opens or closes. The opening character is
        /// stored, so a single quote inside double quotes does not close the string.
        /// </summary>
        protected bool SetQuoteProcessingFields(int index)
        {
            if (_isInComment)
            {
                return false;
            }

            if (_isInQuote)
            {
                // A backslash before a quote keeps the string open; the escape check applies only
                // inside a quote.
                if (index != 0 && _expressionBeingProcessed[index - 1] == '\\')
                {
                    // It is escaped
                }
                else if (_expressionBeingProcessed[index] == _quoteValue)
                {
                    _isInQuote = false;
                    return true;
                }
            }
            else
            {
                if (IsQuote(_expressionBeingProcessed[index]))
                {
                    _isInQuote = true;
                    _quoteValue = _expressionBeingProcessed[index];
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Comments

        /// <summary>
        /// Unlike the quote setter, returns true only at the index that ends a comment; the start
        /// of a comment returns false.
        /// </summary>
        protected bool SetCommentProcessingFields(int index)
        {
            if (_isInQuote)
            {
                return false;
            }

            if (_isInComment)
            {
                if (IsCommentEnd(index))
                {
                    _isInComment = false;
                    return true;
                }
            }
            else
            {
                if (IsCommentStart(index))
                {
                    _isInComment = true;
                    _commentEndValue = _expressionBeingProcessed[index + 1] == '/'
                                          ? "\n"
                                          : "*/";
                }
            }
            return false;
        }

        protected bool IsCommentStart(int index)
        {
            if (_expressionBeingProcessed[index] != '/')
            {
                return false;
            }
            // Stops the lookahead from reading past the last character.
            if (index + 1 == _expressionBeingProcessed.Length)
            {
                return false;
            }
            return _expressionBeingProcessed[index + 1] == '/' ||
                   _expressionBeingProcessed[index + 1] == '*';
        }

        protected bool IsCommentEnd(int index)
        {
            String currentChar;
            if (_commentEndValue.Length == 1)
            {
                currentChar = _expressionBeingProcessed[index].ToString();
            }
            else
            {
                currentChar = index == 0 ? "" : _expressionBeingProcessed[index - 1] + _expressionBeingProcessed[index].ToString();
            }
            return _commentEndValue == currentChar;
        }

        #endregion
    }
}
