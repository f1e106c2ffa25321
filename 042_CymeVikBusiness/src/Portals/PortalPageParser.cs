namespace CymeVik.Business.Portals
{
    using System;
    using System.Text;

    public sealed class PortalPageParser
    {
        public PortalPageParser(PortalPageParserMatchEvaluator matchEvaluator)
        {
            this._matchEvaluator = matchEvaluator;
        }

        public string Parse(string text, bool removeEscapeCharacters)
        {
            // Null and empty input both give an empty string, and the evaluator is never called.
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            this.InitializeProperties(text);

            for (int indexOfCharacterToProcess = 0; 
                indexOfCharacterToProcess < this._textBeingProcesssed.Length; 
                indexOfCharacterToProcess++)
            {
                char character = this._textBeingProcesssed[indexOfCharacterToProcess];

                int charactersInMatch = 0;

                // A character that opens or closes a comment is copied as-is and never starts a
                // function.
                if (this.SetCommentProcessingFields(indexOfCharacterToProcess))
                {
                    this._result.Append(character);
                }
                else if (this._isInComment)
                {
                    this._result.Append(character);
                }
                else if (removeEscapeCharacters && character == '\\' &&
                         this.GetCharAtPosition(indexOfCharacterToProcess + 1) == '#')
                {
                    continue;
                }
                else if (character == '#')
                {
                    charactersInMatch = this.ProcessPound(indexOfCharacterToProcess);

                    // -1 because indexOfCharacterToProcess++ will execute at the end of this iteration of the loop.
                    indexOfCharacterToProcess += charactersInMatch - 1;
                }
                else
                {
                    this._result.Append(character);
                }

                this.SetLineIndexProperties(charactersInMatch, character);
            }

            return this._result.ToString();
        }

        private string _commentEndValue;                

        private bool _isInComment;

        private readonly PortalPageParserMatchEvaluator _matchEvaluator;

        private string _textBeingProcesssed;

        private int _currentLineNumber;

        private int _currentLineIndex;

        private StringBuilder _result;

        private void InitializeProperties(string text)
        {
            this._commentEndValue = null;
            this._isInComment = false;
            this._currentLineNumber = 0;
            this._currentLineIndex = 0;
            this._result = new StringBuilder(text.Length);
            this._textBeingProcesssed = text;
        }

        private int ProcessPound(int indexOfPound)
        {
            string functionName = "";
            string functionParameters = "";
            string match = this.GetMatch(indexOfPound, ref functionName, ref functionParameters);

            // The '#' does not start a function, so keep it and consume only that character.
            if (match.Length == 0)
            {
                this._result.Append("#");
                return 1;
            }

            var parseResult = new ParseResult(
                match, 
                functionName, 
                functionParameters, 
                this._currentLineNumber, 
                this._currentLineIndex, 
                indexOfPound);

            string result = this._matchEvaluator(parseResult);

            // A null result from the evaluator leaves the matched text unchanged in the output.
            this._result.Append(result ?? match);

            return match.Length;
        }
        
        /// <summary>
        /// Finds how far a function starting at the '#' reaches: #name, #name(args), #(name) or
        /// #(name(args)). Parentheses right after '#' are a read-literal wrapper. Returns "" when
        /// the '#' does not start a function.
        /// </summary>
        private string GetMatch(int indexOfPound, ref string functionName, ref string functionParameters)
        {
            bool isValid = this.IsValidStartToFunction(indexOfPound);

            if (!isValid)
            {
                return "";
            }
    
            bool hasReadLiteralParentheses = false;
            bool isInReadLiteralParentheses = false;
            bool isInFunctionCallParentheses = false ;

            int index = indexOfPound + 1;            
                        
            int indexOfFunctionCallOpenParenthesis = -1;
            int indexOfFunctionCallCloseParenthesis = -1;

            for (; index < this._textBeingProcesssed.Length; index++) 
            {
                char character = this._textBeingProcesssed[index];

                if (this.IsValidCharacter(index, isInReadLiteralParentheses, isInFunctionCallParentheses) ||
                    index == indexOfPound + 1 && character == '#')
                {
                    // Newlines inside the match advance the line count here, since the main loop
                    // jumps past the match.
                    this.IncrementLineNumberIfNewLine(character);
                }
                else if (!isInReadLiteralParentheses && character == '(' && this._textBeingProcesssed[index - 1] == '#')
                {
                    hasReadLiteralParentheses = true;
                    isInReadLiteralParentheses = true;
                }
                else if (!isInFunctionCallParentheses && character == '(')
                {
                    isInFunctionCallParentheses = true;
                    indexOfFunctionCallOpenParenthesis = index;
                }
                else if (character == ')')
                {
                    // Closing the argument list ends the match, unless a read-literal wrapper is
                    // still open and its ')' must follow.
                    if (isInFunctionCallParentheses)
                    {
                        indexOfFunctionCallCloseParenthesis = index;
                        isInFunctionCallParentheses = false;

                        if (isInReadLiteralParentheses)
                        {
                            continue;
                        }

                        break;
                    }

                    // This ')' closes the read-literal wrapper and belongs to the match.
                    if (isInReadLiteralParentheses)
                    {
                        break;
                    }

                    // An unmatched ')' is not part of the match; step back so the main loop copies
                    // it.
                    index--;
                    break;
                }
                else
                {
                    // Any other character ends the match and is excluded from it.
                    index--;
                    break;
                }
            }

            // If the scan runs off the end, index equals Length, so clamp it to keep Substring in
            // range. Example: "#abc" stops at index 4, is clamped to 3 and gives match "#abc".
            index = Math.Min( index, this._textBeingProcesssed.Length - 1);

            string match = this._textBeingProcesssed.Substring(indexOfPound, index - indexOfPound + 1);
            functionName = this.GetFunctionName(
                hasReadLiteralParentheses, indexOfFunctionCallOpenParenthesis, match, indexOfPound);

            functionParameters = indexOfFunctionCallCloseParenthesis == -1
                                     ? ""
                                     : this._textBeingProcesssed.Substring(
                                         indexOfFunctionCallOpenParenthesis + 1,
                                         indexOfFunctionCallCloseParenthesis - indexOfFunctionCallOpenParenthesis - 1);

            return match;
        }

        /// <summary>
        /// The name runs from after '#' (and the wrapper '(') to the argument '(' or to the match
        /// end. Examples: "#(abc)" gives Substring(2, 6 - 3) = "abc"; "#name(x)" with '(' at 5
        /// gives Substring(1, 4) = "name".
        /// </summary>
        private string GetFunctionName(
            bool hasReadLiteralParentheses,
            int indexOfFunctionCallOpenParenthesis,
            string match,
            int indexOfPound)
        {
            int hashCount = hasReadLiteralParentheses ? 1 : 0;

            if (indexOfFunctionCallOpenParenthesis == -1)
            {
                return match.Substring(1 + hashCount, match.Length - (1 + (hashCount * 2)));
            }

            return this._textBeingProcesssed.Substring(
                indexOfPound + 1 + hashCount,
                indexOfFunctionCallOpenParenthesis - indexOfPound - (1 + hashCount));
        }

        private bool IsValidStartToFunction(int indexOfPound)
        {
            char? characterPriorToPound = this.GetCharAtPosition(indexOfPound - 1);

            if (characterPriorToPound == '\\')
            {
                return false;
            }

            char? firstCharacter = this.GetCharAtPosition(indexOfPound + 1);
            
            // The character after '#' must be a letter, or a '(' followed by a letter.
            if (IsValidFirstCharacter(firstCharacter))
            {
                return true;
            }
            
            char? secondChar = this.GetCharAtPosition(indexOfPound + 2);

            if ((firstCharacter == '(') && IsValidFirstCharacter(secondChar))
            {
                return true;
            }

            return false;
        }

        private static bool IsValidFirstCharacter(char? character)
        {
            return character != null && char.IsLetter(character.Value);
        }

        private bool IsValidCharacter(
            int index,
            bool isInReadLiteralParentheses,
            bool isInFunctionCallParentheses )
        {
            char character = this._textBeingProcesssed[index];

            if (char.IsLetterOrDigit(character) || character == '_' || character == '.')
            {
                return true;
            }
            
            // Inside an argument list, '#', '<' or '>' ends the match with no closing parenthesis,
            // so the parameters come out empty.
            if (isInFunctionCallParentheses)
            {
                return
                    character != ')' &&
                    character != '#' &&
                    character != '<' &&
                    character != '>';
            }

            if (isInReadLiteralParentheses)
            {
                return character != '(' && character != ')';
            }

            // Outside parentheses, whitespace counts only when the next non-whitespace character
            // is '(', which allows "#name (args)". ParseResult trims the extra spaces off the
            // name.
            return char.IsWhiteSpace(character) && this.IsOpenParenthesisNextNonWhiteSpaceCharacter(index + 1);
        }

        private bool IsOpenParenthesisNextNonWhiteSpaceCharacter(int index)
        {
            if (index >= this._textBeingProcesssed.Length)
            {
                return false;
            }

            for (int position = index; position < this._textBeingProcesssed.Length; position++)
            {
                char character = this._textBeingProcesssed[position];

                if (character == '(')
                {
                    return true;
                }

                if (!char.IsWhiteSpace(character))
                {
                    break;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the character at index opens or closes a comment, and updates the
        /// in-comment state.
        /// </summary>
        private bool SetCommentProcessingFields(int index)
        {
            if (this._isInComment)
            {
                if (this.IsCommentEnd(index))
                {
                    this._isInComment = false;
                    return true;
                }

                return false;
            }

            if (this.IsCommentStart(index))
            {
                this._isInComment = true;

                if (this._textBeingProcesssed[index] == '/')
                {
                    // Reading index + 1 stays in range because IsCommentStart only matches '/'
                    // when a next character exists.
                    this._commentEndValue = this._textBeingProcesssed[index + 1] == '/' ? "\n" : "*/";
                }
                else
                {
                    this._commentEndValue = "-->";
                }

                return true;
            }

            return false;
        }        

        private bool IsCommentStart(int index)
        {
            char current = this._textBeingProcesssed[index];
            char? next = this.GetCharAtPosition(index + 1);

            if (current == '/')
            {
                return next == '/' || next == '*';
            }

            if (current == '<')
            {
                char? afterNext = this.GetCharAtPosition(index + 2);
                char? afterAfterNext = this.GetCharAtPosition(index + 3);

                return next == '!' && afterNext == '-' && afterAfterNext == '-';
            }

            return false;
        }

        private bool IsCommentEnd(int index)
        {
            char current = this._textBeingProcesssed[index];

            // Only the last character of a terminator is tested; the characters before it are
            // joined to form a string as long as _commentEndValue.
            if (current == '\n' || current == '/' || current == '>')
            {
                string match;

                if (this._commentEndValue.Length == 1)
                {
                    match = current + "";
                }
                else if (this._commentEndValue.Length == 2)
                {
                    match = this._textBeingProcesssed[index - 1] + current.ToString();
                }
                else if (this._commentEndValue.Length == 3)
                {
                    match = this._textBeingProcesssed[index - 2].ToString() + 
                            this._textBeingProcesssed[index - 1] + current;
                }
                else
                {
                    return false;
                }

                return this._commentEndValue == match;
            }

            return false;
        }

        private char? GetCharAtPosition(int index)
        {
            bool isOutOfRange = index < 0 || index >= this._textBeingProcesssed.Length;

            if (isOutOfRange)
            {
                return null;
            }

            return this._textBeingProcesssed[index];
        }

        private void SetLineIndexProperties(int charactersInMatch, char currentChar)
        {
            bool isNewLine = this.IncrementLineNumberIfNewLine(currentChar);

            if (!isNewLine)
            {
                // A matched function moves the column by its full length, and any other character
                // by one.
                this._currentLineIndex += charactersInMatch == 0 ? 1 : charactersInMatch;
            }
        }

        private bool IncrementLineNumberIfNewLine(char character)
        {
            if (character == '\n')
            {
                this._currentLineNumber += 1;
                this._currentLineIndex = 0;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Index is the '#' position in the input text, not in the output. Name and parameters are
        /// trimmed.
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
                this.Match = match;
                this.FunctionName = functionName.Trim();
                this.FunctionParameters = functionParameters.Trim();
                this.LineNumber = lineNumber;
                this.Column = column;
                this.Index = index;
            }
        }
    }
}
