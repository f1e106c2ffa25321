/*
 * Rewrites #alias references in a script into property accesses and drops span tags, leaving text
 * inside quotes and comments untouched. Parse walks the text one character at a time: the comment
 * and quote flags decide whether a character is copied verbatim, and only outside both are '#'
 * references expanded or '<span…>' and '</span…>' tags skipped. The helpers share
 * _expressionBeingProcessed and _expressionBuilder. Those that consume text return the index of
 * the last character used, so the loop resumes just after it. Reading past the end yields '\0'
 * instead of throwing.
 */
using System.Text;

namespace CymeVik.Common.Patch
{
    public class PatchScriptParser
    {
        private enum AliasType
        {
            Expandable,
            NotExpandable,
            ExpandAsNum
        }

        private string _expressionBeingProcessed;
        private StringBuilder _expressionBuilder;
        /// <summary>
        /// Parse does not reset these flags, so text that ends inside a quote or comment leaves
        /// that state set for the next call on the same instance.
        /// </summary>
        private bool _isInBlockComment;
        private bool _isInInlineComment;
        private bool _isInQuote;
        /// <summary>
        /// The character that opened the current quote; only the same character closes it.
        /// </summary>
        private char _quoteValue;

        public string Parse(string expression)
        {
            if (string.IsNullOrEmpty(expression)) return "";
            _expressionBeingProcessed = expression;
            _expressionBuilder = new StringBuilder(expression.Length);
            for (var i = 0; i < _expressionBeingProcessed.Length; i++) {
                var currentChar = _expressionBeingProcessed[i];
                // Comment state is updated first, and the quote check is skipped when that call
                // returns true. Each call returns true only on a character that opens or closes a
                // quote or closes a comment, and that character is copied. A comment's opening
                // character returns false but sets the flag, so the next branch copies it.
                if (SetCommentProcessingFields(i) || SetQuoteProcessingFields(i)) {
                    _expressionBuilder.Append(currentChar);
                } else if (_isInQuote || _isInBlockComment || _isInInlineComment) {
                    _expressionBuilder.Append(currentChar);
                } else if (AtPound(i)) {
                    i = ProcessPound(i);
                } else if (currentChar == '<') {
                    // A span tag is skipped by moving i to its '>'. Example: "a<span x>b" becomes
                    // "ab".
                    var finalI = GetSpanEndIfAtSpan(i);
                    if (finalI == i) _expressionBuilder.Append(currentChar); //not in span, so just append '<'
                    else i = finalI;
                } else {
                    _expressionBuilder.Append(currentChar);
                }
            }
            return _expressionBuilder.ToString();
        }

        private int ProcessPound(int indexOfPound)
        {
            // A span tag right after the '#' is skipped, and the alias is read from after its '>'.
            // Example: "#<span>Age</span>" becomes "#Age.displayValue.toString()", and Parse then
            // drops the closing tag.
            var finalI = GetSpanEndIfAtSpan(indexOfPound + 1);
            if (finalI > indexOfPound + 1) {
                indexOfPound = finalI;
            }
            string alias = GetAlias(indexOfPound);
            // No letter follows, so only "#" is copied; the returned index may sit on a skipped
            // span's '>', which drops that tag too.
            if (alias.Length == 0) {
                _expressionBuilder.Append("#");
                return indexOfPound;
            }

            // Index of the alias's last character. Trace: in "#Age.Num+1" the '#' is at 0 and
            // alias "Age" ends at 3. ExpandAsNum moves the index to 7, the 'm', so parsing resumes
            // at '+' and the output is "#Age.displayValue.value+1".
            int indexOfEndOfAlias = indexOfPound + alias.Length;
            AliasType aliasType = DetermineAliasType(indexOfEndOfAlias);
            _expressionBuilder.Append("#" + alias);
            if (aliasType == AliasType.ExpandAsNum) {
                _expressionBuilder.Append(".displayValue.value"); //4 letters diff
                indexOfEndOfAlias = indexOfEndOfAlias + 4;
            } else if (aliasType == AliasType.Expandable) {
                _expressionBuilder.Append(".displayValue.toString()");
            }
            return indexOfEndOfAlias;
        }

        /// <summary>
        /// Looks at the characters after the alias. ".Num" or ".num" followed by a non-alphanumeric
        /// character or the end gives ExpandAsNum. Any other '.' gives NotExpandable, so
        /// "#Age.Number" stays as written. Anything else gives Expandable.
        /// </summary>
        private AliasType DetermineAliasType(int currentIndex)
        {
            var first = GetCharAtIndex(currentIndex + 1);
            var second = GetCharAtIndex(currentIndex + 2);
            var third = GetCharAtIndex(currentIndex + 3);
            var fourth = GetCharAtIndex(currentIndex + 4);
            var fifth = GetCharAtIndex(currentIndex + 5);
            if (first == '.') {
                if (second == 'N' || second == 'n') {
                    if (third == 'u' && fourth == 'm' && !char.IsLetterOrDigit(fifth)) {
                        return AliasType.ExpandAsNum;
                    }
                }
                return AliasType.NotExpandable;
            }
            return AliasType.Expandable;
        }

        private char GetCharAtIndex(int index)
        {
            // Any index at or past the end returns '\0', which callers treat as a non-alphanumeric
            // boundary.
            if (index + 1 > _expressionBeingProcessed.Length) {
                return '\0';
            }

            return _expressionBeingProcessed[index];
        }

        private bool AtPound(int index)
        {
            return _expressionBeingProcessed[index] == '#';
        }

        private string GetAlias(int indexOfPound)
        {
            // An alias must start with a letter, so "#1" or "# x" give an empty alias.
            if (!IsValidAsFirstCharacterInAlias(GetCharAtIndex(indexOfPound + 1))) {
                return "";
            }
            int indexOfEndOfRef = indexOfPound + 1;
            for (; indexOfEndOfRef < _expressionBeingProcessed.Length; indexOfEndOfRef++) {
                if (!IsValidAliasCharacter(_expressionBeingProcessed[indexOfEndOfRef])) {
                    // Example: in "#a1_b+x" the loop stops at '+' (index 5) and backs off to 4,
                    // giving alias "a1_b".
                    indexOfEndOfRef--; //back it off since last char didn't qualify
                    break;
                }
            }
            // If the loop ran to the end without a break, the index equals Length and is clamped
            // to the last character; "#ab" gives "ab".
            indexOfEndOfRef = System.Math.Min(indexOfEndOfRef, _expressionBeingProcessed.Length - 1);
            //this means the refText goes from indexOfPound + 1 to indexOfEndOfRef
            var startIndex = indexOfPound + 1; //SKIP the pound
            return _expressionBeingProcessed.Substring(startIndex, indexOfEndOfRef - startIndex + 1); //add one at the end so the endIndex is included
        }

        /// <summary>
        /// Returns the index of the closing '&gt;' when a tag whose name begins with lowercase
        /// "span", optionally after '/', starts at index; otherwise returns index.
        /// </summary>
        private int GetSpanEndIfAtSpan(int index)
        {
            int i = index;
            if (GetCharAtIndex(i) != '<') {
                return index;
            }
            if (GetCharAtIndex(i + 1) == '/') {
                i++;
            }
            if (GetCharAtIndex(i + 1) == 's' && GetCharAtIndex(i + 2) == 'p' && GetCharAtIndex(i + 3) == 'a' && GetCharAtIndex(i + 4) == 'n') {
                for (var j = i + 5; j < _expressionBeingProcessed.Length; j++) { //seek closing '>'
                    var charAtIndex = GetCharAtIndex(j);
                    if (charAtIndex == '\0') {
                        return index; //not a span
                    }
                    if (charAtIndex == '>') {
                        return j;
                    }
                }
                return i; //can't find '>'
            }
            return index;
        }

        private static bool IsQuote(char currentChar)
        {
            return (currentChar == '"' || currentChar == '\'');
        }

        private static bool IsValidAsFirstCharacterInAlias(char character)
        {
            return char.IsLetter(character);
        }

        private bool IsValidAliasCharacter(char character)
        {
            return char.IsLetterOrDigit(character) || character == '_';
        }

        /// <returns>TRUE if we inadvertently altered one of our variables</returns>
        private bool SetQuoteProcessingFields(int index)
        {
            if (_isInBlockComment || _isInInlineComment) {
                return false;
            }
            if (_isInQuote) {
                // A quote character directly after a backslash is treated as escaped and does not
                // close the quote.
                if ((index == 0 || _expressionBeingProcessed[index - 1] != '\\') && _expressionBeingProcessed[index] == _quoteValue) {
                    _isInQuote = false;
                    return true;
                }
            } else if (IsQuote(_expressionBeingProcessed[index])) {
                _isInQuote = true;
                _quoteValue = _expressionBeingProcessed[index];
                return true;
            }
            return false;
        }

        private bool SetCommentProcessingFields(int index)
        {
            if (_isInQuote) return false;
            if (_isInBlockComment) {
                if (IsBlockCommentEnd(index)) {
                    _isInBlockComment = false;
                    return true;
                }
            } else if (_isInInlineComment) {
                if (IsInlineCommentEnd(index)) {
                    _isInInlineComment = false;
                    return true;
                }
            } else if (IsBlockCommentStart(index)) {
                _isInBlockComment = true;
            } else if (IsInlineCommentStart(index)) {
                _isInInlineComment = true;
            }
            return false;
        }

        private bool IsInlineCommentStart(int index)
        {
            if (_expressionBeingProcessed[index] != '/') {
                return false;
            }
            if (index + 1 == _expressionBeingProcessed.Length) {
                return false;
            }
            return _expressionBeingProcessed[index + 1] == '/';
        }

        /// <summary>
        /// Ends at a newline or at "&lt;br" or "&lt;/br". The '&lt;' is copied as the closing
        /// character, and the rest of the tag is parsed as ordinary text.
        /// </summary>
        private bool IsInlineCommentEnd(int index)
        {
            if (_expressionBeingProcessed[index] == '\n') {
                return true;
            }
            if (GetCharAtIndex(index) != '<') {
                return false;
            }
            if (GetCharAtIndex(index + 1) == '/') {
                index++;
            }
            if (GetCharAtIndex(index + 1) != 'b') {
                return false;
            }
            return GetCharAtIndex(index + 2) == 'r';
        }

        private bool IsBlockCommentStart(int index)
        {
            if (_expressionBeingProcessed[index] != '/') {
                return false;
            }
            if (index + 1 == _expressionBeingProcessed.Length) {
                return false;
            }
            return _expressionBeingProcessed[index + 1] == '*';
        }

        private bool IsBlockCommentEnd(int index)
        {
            var s = (index == 0)
                ? ""
                : _expressionBeingProcessed[index - 1].ToString() + _expressionBeingProcessed[index].ToString();
            return "*/" == s;
        }
    }
}
