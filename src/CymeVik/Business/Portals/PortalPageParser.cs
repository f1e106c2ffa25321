using System;
using System.Text;

namespace CymeVik.Business.Portals
{
    public sealed class PortalPageParser
    {
        private readonly PortalPageParserMatchEvaluator _matchEvaluator;

        private string _commentEndValue;
        private bool _isInComment;
        private string _textBeingProcesssed;

        private int _currentLineNumber;
        private int _currentLineIndex;
        private StringBuilder _result;

        public PortalPageParser(PortalPageParserMatchEvaluator matchEvaluator)
        {
            _matchEvaluator = matchEvaluator;
        }

        /// <summary>
        /// Returns "" for null or empty text. When removeEscapeCharacters is true, a backslash
        /// directly before '#' is dropped and the '#' is copied as plain text.
        /// </summary>
        public string Parse(string text, bool removeEscapeCharacters)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            InitializeProperties(text);

            for (var i = 0; i < _textBeingProcesssed.Length; i++)
            {
                var c = _textBeingProcesssed[i];

                var charactersInMatch = 0;

                // The comment check runs first so that a comment opener or closer is copied
                // verbatim and never read as a marker or an escape.
                if (SetCommentProcessingFields(i))
                {
                    _result.Append(c);
                }
                else if (_isInComment)
                {
                    _result.Append(c);
                }
                else
                {
                    if (removeEscapeCharacters && c == '\\' && GetCharAtPosition(i + 1) == '#')
                    {
                        continue;
                    }

                    if (c == '#')
                    {
                        charactersInMatch = ProcessPound(i);
                        // Skips the rest of the match, since the loop adds one more. A failed
                        // match returns 1, so i stays on the next character.
                        i += charactersInMatch - 1;
                    }
                    else
                    {
                        _result.Append(c);
                    }
                }

                // _currentLineNumber and _currentLineIndex are reset at the start of each call, so
                // line and column numbers always refer to the current text.
                SetLineIndexProperties(charactersInMatch, c);
            }

            return _result.ToString();
        }

        private void InitializeProperties(string text)
        {
            _commentEndValue = null;
            _isInComment = false;
            _currentLineNumber = 0;
            _currentLineIndex = 0;
            _result = new StringBuilder(text.Length);
            _textBeingProcesssed = text;
        }

        private int ProcessPound(int indexOfPound)
        {
            var functionName = "";
            var functionParameters = "";

            // An empty match means this '#' does not start a function, and it is copied as a
            // literal.
            var match = GetMatch(indexOfPound, ref functionName, ref functionParameters);
            if (match.Length == 0)
            {
                _result.Append("#");

                return 1;
            }

            var parseResult = new ParseResult(match, functionName, functionParameters, _currentLineNumber, _currentLineIndex, indexOfPound);
            var replacementText = _matchEvaluator(parseResult);

            // A null from the evaluator keeps the original marker text in the output.
            _result.Append(replacementText ?? match);

            return match.Length;
        }

        /// <summary>
        /// Reads forward from the '#' until a character is not allowed, and returns the matched
        /// text including the '#'. For "#Foo(a, b) x" the match is "#Foo(a, b)", the function name
        /// "Foo" and the parameters "a, b". Line numbers are bumped here for newlines inside the
        /// match, so the main loop does not count them again.
        /// </summary>
        private string GetMatch(int indexOfPound, ref string functionName, ref string functionParameters)
        {
            if (!IsValidStartToFunction(indexOfPound))
            {
                return "";
            }

            var hasReadLiteralParentheses = false;
            var isInReadLiteralParentheses = false;
            var isInFunctionCallParentheses = false;
            var i = indexOfPound + 1;
            var indexOfFunctionCallOpenParenthesis = -1;
            var indexOfFunctionCallCloseParenthesis = -1;
            for (; i < _textBeingProcesssed.Length; i++)
            {
                var c = _textBeingProcesssed[i];

                if (IsValidCharacter(i, isInReadLiteralParentheses, isInFunctionCallParentheses))
                {
                    IncrementLineNumberIfNewLine(c);
                }
                else
                {
                    if (i == indexOfPound + 1 && c == '#') // "##" not valid at beginning
                    {
                        continue;
                    }

                    // A '(' right after the '#' opens the read-literal form, as in "#(Name)". Any
                    // later '(' opens the call's parameter list.
                    if (!isInReadLiteralParentheses && c == '(' && _textBeingProcesssed[i - 1] == '#')
                    {
                        hasReadLiteralParentheses = true;
                        isInReadLiteralParentheses = true;
                    }
                    else if (!isInFunctionCallParentheses && c == '(')
                    {
                        isInFunctionCallParentheses = true;
                        indexOfFunctionCallOpenParenthesis = i;
                    }
                    else
                    {
                        if (c == ')')
                        {
                            if (isInFunctionCallParentheses)
                            {
                                indexOfFunctionCallCloseParenthesis = i;

                                isInFunctionCallParentheses = false;

                                // In "#(Name(x))" the first ')' closes the call and the scan goes
                                // on to the ')' that closes the read-literal form.
                                if (!isInReadLiteralParentheses)
                                {
                                    break;
                                }
                                continue;
                            }

                            if (isInReadLiteralParentheses)
                            {
                                break;
                            }
                        }

                        i--; // don't read current char as it is not valid
                        break;
                    }
                }
            }

            // Keeps the end index inside the text when the scan runs off the end.
            i = Math.Min(i, _textBeingProcesssed.Length - 1);
            var textToMatch = _textBeingProcesssed.Substring(indexOfPound, i - indexOfPound + 1);

            functionName = GetFunctionName(hasReadLiteralParentheses, indexOfFunctionCallOpenParenthesis, textToMatch, indexOfPound);
            functionParameters = indexOfFunctionCallCloseParenthesis == -1 ? "" : _textBeingProcesssed.Substring(indexOfFunctionCallOpenParenthesis + 1, indexOfFunctionCallCloseParenthesis - indexOfFunctionCallOpenParenthesis - 1);

            return textToMatch;
        }

        /// <summary>
        /// Strips the '#' and, in the read-literal form, the outer parentheses. "#(Name)" has
        /// length 7, so Substring(2, 7 - 3) gives "Name".
        /// </summary>
        private string GetFunctionName(bool hasReadLiteralParentheses, int indexOfFunctionCallOpenParenthesis, string match, int indexOfPound)
        {
            var readLiteralParenthesesLength = hasReadLiteralParentheses ? 1 : 0;

            if (indexOfFunctionCallOpenParenthesis == -1)
            {
                return match.Substring(1 + readLiteralParenthesesLength, match.Length - (1 + (readLiteralParenthesesLength*2)));
            }

            return _textBeingProcesssed.Substring(indexOfPound + 1 + readLiteralParenthesesLength, indexOfFunctionCallOpenParenthesis - (indexOfPound + 1 + readLiteralParenthesesLength));
        }

        private bool IsValidStartToFunction(int indexOfPound)
        {
            // A '#' at index 0 has no character before it. The null from GetCharAtPosition is not
            // a backslash, so the marker is still allowed.
            if (GetCharAtPosition(indexOfPound - 1) == '\\') // past NULL char is still null so null falls through as okay
            {
                return false;
            }

            var charAfterOpenPound = GetCharAtPosition(indexOfPound + 1);
            if (IsValidFirstCharacter(charAfterOpenPound))
            {
                return true;
            }

            var charTwoAfterOpenPound = GetCharAtPosition(indexOfPound + 2);
            // Also accepts "#(" followed by a letter, the start of the read-literal form.
            return charAfterOpenPound == '(' && IsValidFirstCharacter(charTwoAfterOpenPound);
        }

        private static bool IsValidFirstCharacter(char? character)
        {
            return character != null && Char.IsLetter((char)character);
        }

        private bool IsValidCharacter(int index, bool isInReadLiteralParentheses, bool isInFunctionCallParentheses)
        {
            var character = _textBeingProcesssed[index];

            if (Char.IsLetterOrDigit(character) || character == '_' || character == '.')
            {
                return true;
            }

            if (isInFunctionCallParentheses)
            {
                return !(character == ')' || character == '#' || character == '<' || character == '>');
            }

            if (isInReadLiteralParentheses)
            {
                return !(character == '(' || character == ')');
            }

            // Whitespace outside parentheses belongs to the marker only when a '(' follows it, so
            // "#Foo (x)" is a call and "#Foo bar" ends at "Foo".
            return Char.IsWhiteSpace(character) && IsOpenParenthesisNextNonWhiteSpaceCharacter(index + 1);
        }

        private bool IsOpenParenthesisNextNonWhiteSpaceCharacter(int index)
        {
            if (index >= _textBeingProcesssed.Length)
            {
                return false;
            }

            for (var i = index; i < _textBeingProcesssed.Length; i++)
            {
                var character = _textBeingProcesssed[i];
                if (character == '(')
                {
                    return true;
                }

                if (!Char.IsWhiteSpace(character))
                {
                    break;
                }
            }

            return false;
        }
        
        private bool SetCommentProcessingFields(int index)
        {
            if (_isInComment)
            {
                if (IsCommentEnd(index))
                {
                    _isInComment = false;

                    return true;
                }
            }
            else if (IsCommentStart(index))
            {
                _isInComment = true;

                if (_textBeingProcesssed[index] == '/')
                {
                    // The character after '/' exists here because IsCommentStart already found '/'
                    // or '*' there.
                    _commentEndValue = _textBeingProcesssed[index + 1] == '/' ? "\n" : "*/";
                }
                else
                {
                    _commentEndValue = "-->";
                }

                return true;
            }

            return false;
        }

        private bool IsCommentStart(int index)
        {
            var character = _textBeingProcesssed[index];
            var nextCharacter = GetCharAtPosition(index + 1);

            if (character == '/')
            {
                return nextCharacter == '/' || nextCharacter == '*';
            }

            if (character == '<') //  <!--
            {
                var charTwoAfter = GetCharAtPosition(index + 2);
                var charThreeAfter = GetCharAtPosition(index + 3);

                return nextCharacter == '!' && charTwoAfter == '-' && charThreeAfter == '-';
            }

            return false;
        }

        private bool IsCommentEnd(int index)
        {
            var character = _textBeingProcesssed[index];

            switch (character)
            {
                case '\n':
                case '/':
                case '>':
                    string textToMatch;

                    // Compares the last 1, 2 or 3 characters against the stored end marker, ending
                    // at the current character.
                    if (_commentEndValue.Length == 1)
                    {
                        textToMatch = character.ToString() ?? "";
                    }
                    else if (_commentEndValue.Length == 2)
                    {
                        textToMatch = _textBeingProcesssed[index - 1] + character.ToString();
                    }
                    else if (_commentEndValue.Length == 3)
                    {
                        textToMatch = _textBeingProcesssed[index - 2].ToString() + _textBeingProcesssed[index - 1] + character;
                    }
                    else
                    {
                        return false;
                    }

                    return _commentEndValue == textToMatch;
            }

            return false;
        }

        private char? GetCharAtPosition(int index)
        {
            if (index < 0 || index >= _textBeingProcesssed.Length)
            {
                return null;
            }

            return _textBeingProcesssed[index];
        }

        /// <summary>
        /// A newline resets the column. Otherwise the column moves on by the number of characters
        /// consumed.
        /// </summary>
        private void SetLineIndexProperties(int charactersInMatch, char currentChar)
        {
            if (!IncrementLineNumberIfNewLine(currentChar))
            {
                _currentLineIndex += charactersInMatch == 0 ? 1 : charactersInMatch;
            }
        }

        private bool IncrementLineNumberIfNewLine(char character)
        {
            if (character == '\n')
            {
                _currentLineNumber++;
                _currentLineIndex = 0;

                return true;
            }

            return false;
        }


        /// <summary>
        /// ParseResult holds the trimmed name and parameters, the zero-based line and column, and
        /// the index of the '#' in the whole text.
        /// </summary>
        public sealed class ParseResult
        {
            public string Match { get; private set; }
            public string FunctionName { get; private set; }
            public string FunctionParameters { get; private set; }
            public int LineNumber { get; private set; }
            public int Column { get; private set; }
            public int Index { get; private set; }

            public ParseResult(string match, string functionName, string functionParameters, int lineNumber, int column, int index)
            {
                Match = match;
                FunctionName = functionName.Trim();
                FunctionParameters = functionParameters.Trim();
                LineNumber = lineNumber;
                Column = column;
                Index = index;
            }
        }
    }
}
