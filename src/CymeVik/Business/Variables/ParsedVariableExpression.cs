/*
 * Rewrites a script that uses #alias references into calls on gvv, gvc, gvid and gvd helpers, and
 * records which aliases appear and in what role. Parse walks the text one character at a time. It
 * copies quoted and commented text unchanged and hands each ':', '.#' and '#' to a Process method.
 * That method appends the rewritten text and returns the index of the last character it consumed,
 * so the loop's increment resumes right after it. The constructor parses the expression and then
 * the user-defined functions with the same instance, so the four alias sets collect names from
 * both texts, while the input and output buffers are replaced at the start of each non-empty
 * Parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.Variables
{
    public sealed class ParsedVariableExpression : ExpressionParsingBase
    {
        /// <summary>
        /// Filled by assignments, by method calls on a #alias and by plain #alias values; the .ID,
        /// .Definition and '.#' forms add to the other sets instead. Every set ignores case, so
        /// #Age and #age count once.
        /// </summary>
        private readonly HashSet<string> _aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _assignmentAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _aliasDefinitions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Filled by #alias.ID and by every '.#alias' form, whether or not a method follows.
        /// </summary>
        private readonly HashSet<string> _encounterCollectionAliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly string _parsedExpression;
        private readonly string _parsedUserDefinedFunctions;
        /// <summary>
        /// True from an alias assignment until the ';' that ends it, so Parse knows to close the
        /// setValue( call; a parse that ends while still true appends the closing parenthesis
        /// itself.
        /// </summary>
        private bool _isInSetValue;

        /// <summary>
        /// All aliases defined in the expression including those for standard fields, value and encounter
        /// collections used in aggregate functions and aliases assigned to but does not include constants.
        /// </summary>
        public HashSet<string> Aliases
        {
            get
            {
                return _aliases;
            }
        }

        /// <summary>
        /// Aliases that reference collections of encounter values, and for which there are corresponding
        /// aggregate methods in the expression.
        /// </summary>
        public HashSet<string> AllReferenceAliases
        {
            get
            {
                return _encounterCollectionAliases;
            }
        }

        /// <summary>
        /// Aliases that are assigned in the expression, and therefore are not constants or other aliased values.
        /// </summary>
        public HashSet<string> AssignmentAliases
        {
            get
            {
                return _assignmentAliases;
            }
        }

        /// <summary>
        /// Aliases that reference the definitions of a variables used in the expression.
        /// </summary>
        public HashSet<string> AliasDefinitions
        {
            get
            {
                return _aliasDefinitions;
            }
        }

        /// <summary>
        /// An expression that has assignments depends on the context of the dataset being evaluated, so
        /// it cannot be compiled/cached by itself.
        /// </summary>
        internal bool HasAssignments
        {
            get
            {
                return _assignmentAliases.Count > 0;
            }
        }

        /// <summary>
        /// The parsed expression that should be executed.
        /// </summary>
        public string ParsedExpression
        {
            get
            {
                return _parsedExpression;
            }
        }

        public string ParsedUserDefinedFunctions
        {
            get
            {
                return _parsedUserDefinedFunctions;
            }
        }

        /// <summary>
        /// For callers that need only the rewritten text; the empty user-defined function text
        /// parses to an empty string.
        /// </summary>
        public static string GetParsedExpression(string expression)
        {
            ParsedVariableExpression parsedExpression = new ParsedVariableExpression(expression, "");
            return parsedExpression.ParsedExpression;
        }

        /// <summary>
        /// Both parses feed the same alias sets, and each Parse leaves _isInSetValue false when it
        /// returns.
        /// </summary>
        public ParsedVariableExpression(string expression, string userDefinedFunctions)
        {
            _parsedExpression = Parse(expression);
            _parsedUserDefinedFunctions = Parse(userDefinedFunctions);
        }

        private bool AtDotAndPound(int index)
        {
            //Is there a . and a # in the expression, with a space in between
            //We have to do this because we want to be able to put linefeeds
            //into the script. And we need the dots for field reference,
            //so this is sort of a hack to allow linefeeds.

            if (_expressionBeingProcessed[index] != '.' || index + 1 == _expressionBeingProcessed.Length)
            {
                return false;
            }

            // Whitespace, including line breaks, may separate the dot from the pound, so '.\n#x'
            // is still recognized; ProcessDotAndPound does not copy that whitespace to the output.
            int nextNonWhiteSpaceCharacterIndex = GetNextNonWhiteSpaceIndex(index);

            if (nextNonWhiteSpaceCharacterIndex != -1 &&
                _expressionBeingProcessed[nextNonWhiteSpaceCharacterIndex] == '#')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when a dot directly follows the alias; no whitespace is allowed, so '#x .foo'
        /// is not a method call.
        /// </summary>
        private bool IsMethodCalledOnAlias(int indexAtEndOfAlias)
        {
            if ((indexAtEndOfAlias + 1 < _expressionBeingProcessed.Length) &&
                _expressionBeingProcessed[indexAtEndOfAlias + 1] == '.')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks past whitespace for a single '='. '#x == 2' is a comparison and returns false, as
        /// does an '=' that is the last character, since a value must follow it. Any other first
        /// non-space character also returns false.
        /// </summary>
        private bool IsAliasAssignment(int indexAtEndOfAlias)
        {
            for (int i = indexAtEndOfAlias + 1; i < _expressionBeingProcessed.Length; ++i)
            {
                char currentChar = _expressionBeingProcessed[i];

                if (char.IsWhiteSpace(currentChar))
                {
                    continue;
                }

                if (currentChar == '=' &&
                    (((i + 1) < _expressionBeingProcessed.Length) && _expressionBeingProcessed[i + 1] != '=')
                    )
                {
                    return true;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Offsets treat indexAtEndOfAlias as the last alias character, so +1 is the dot and +2, +3
        /// spell ID in either case. The character after must not continue an alias, so '#x.id'
        /// matches but a longer name starting with id does not; fewer than three following
        /// characters returns false at once.
        /// </summary>
        private bool IsAliasWithId(int indexAtEndOfAlias)
        {
            if (indexAtEndOfAlias + 3 >= _expressionBeingProcessed.Length)
            {
                return false;
            }

            if (_expressionBeingProcessed[indexAtEndOfAlias + 1] == '.')
            {
                if (_expressionBeingProcessed[indexAtEndOfAlias + 2] == 'I' ||
                    _expressionBeingProcessed[indexAtEndOfAlias + 2] == 'i'
                    )
                {
                    if (_expressionBeingProcessed[indexAtEndOfAlias + 3] == 'D' ||
                        _expressionBeingProcessed[indexAtEndOfAlias + 3] == 'd'
                        )
                    {
                        if (indexAtEndOfAlias + 4 >= _expressionBeingProcessed.Length ||
                            !IsValidAliasCharacter(_expressionBeingProcessed[indexAtEndOfAlias + 4])
                            )
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as IsAliasWithId for '.Definition': only the leading D may be either case,
        /// the remaining ten characters must match in lower case, and a following alias character
        /// rejects the match.
        /// </summary>
        private bool IsAliasWithDefinition(int indexAtEndOfAlias)
        {
            if (indexAtEndOfAlias + 11 >= _expressionBeingProcessed.Length)
            {
                return false;
            }

            // check for .Definition
            if (_expressionBeingProcessed[indexAtEndOfAlias + 1] == '.')
            {
                if (_expressionBeingProcessed[indexAtEndOfAlias + 2] == 'D' ||
                    _expressionBeingProcessed[indexAtEndOfAlias + 2] == 'd'
                    )
                {
                    if (_expressionBeingProcessed[indexAtEndOfAlias + 3] == 'e' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 4] == 'f' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 5] == 'i' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 6] == 'n' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 7] == 'i' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 8] == 't' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 9] == 'i' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 10] == 'o' &&
                        _expressionBeingProcessed[indexAtEndOfAlias + 11] == 'n'
                        )
                    {
                        if (indexAtEndOfAlias + 12 >= _expressionBeingProcessed.Length ||
                            !IsValidAliasCharacter(_expressionBeingProcessed[indexAtEndOfAlias + 12])
                            )
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns -1 when only whitespace remains; the character at currentIndex itself is never
        /// examined.
        /// </summary>
        private int GetNextNonWhiteSpaceIndex(int currentIndex)
        {
            for (int index = currentIndex + 1; index < _expressionBeingProcessed.Length; ++index)
            {
                if (!char.IsWhiteSpace(_expressionBeingProcessed, index))
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// The order of the checks sets precedence: quote and comment state come first, so a '#'
        /// inside quotes or comments is copied as is; then the ';' that closes an open assignment;
        /// then ':', '.#' and finally '#'.
        /// </summary>
        private string Parse(string expression)
        {
            // Empty input returns at once without replacing the buffers or touching any alias set.
            if (StringUtils.IsEmpty(expression))
            {
                return "";
            }

            _expressionBeingProcessed = expression;
            _expressionBuilder = new StringBuilder(expression.Length);

            for (int index = 0; index < _expressionBeingProcessed.Length; index++)
            {
                char character = _expressionBeingProcessed[index];

                // The character that opens or closes a quote or comment is itself copied
                // unchanged.
                if (SetCommentProcessingFields(index) || SetQuoteProcessingFields(index))
                {
                    _expressionBuilder.Append(character);
                }
                else if (_isInQuote || _isInComment)
                {
                    _expressionBuilder.Append(character);
                }
                else if (_isInSetValue && character == ';')
                {
                    _isInSetValue = false;
                    _expressionBuilder.Append(");");
                }
                else if (character == ':')
                {
                    // Each Process method returns the index of the last character it consumed, and
                    // the loop's index++ then moves past it.
                    index = ProcessColon(index);
                }
                else if (AtDotAndPound(index))
                {
                    index = ProcessDotAndPound(index);
                }
                else if (AtPound(index))
                {
                    index = ProcessPound(index);
                }
                else
                {
                    _expressionBuilder.Append(character);
                }
            }

            // Closes an assignment with no trailing ';', so '#x = 1' becomes gvc('x').setValue(1).
            if (_isInSetValue)
            {
                _isInSetValue = false;
                _expressionBuilder.Append(")");
            }

            return _expressionBuilder.ToString();
        }

        /// <summary>
        /// Trace for '#x = 1+3;': the pound is at 0 and x at 1, so indexAtEndOfAlias is 1; the '='
        /// is found at 3 and the next non-space character at 4. Returning 3 makes the loop resume
        /// at 4, so the '=' and the spaces around it are dropped and '1+3' is copied into the
        /// setValue call.
        /// </summary>
        private int ProcessAliasAssignment(string alias, int indexAtEndOfAlias)
        {
            //Find the equal sign
            int indexAtEqualSign = indexAtEndOfAlias + 1;
            for (; indexAtEqualSign < _expressionBeingProcessed.Length; ++indexAtEqualSign)
            {
                if (_expressionBeingProcessed[indexAtEqualSign] == '=')
                {
                    break;
                }
            }

            int nextIndexToProcess = GetNextNonWhiteSpaceIndex(indexAtEqualSign);
            _expressionBuilder.Append("gvc('");
            _expressionBuilder.Append(alias);
            _expressionBuilder.Append("').setValue(");

            //strip equal sign and insert a close paren at the end of the statement
            //"x=1+3;" becomes "gvc('x').setValue(1+3);"
            _assignmentAliases.Add(alias);
            _isInSetValue = true;
            _aliases.Add(alias);

            return nextIndexToProcess - 1;
        }

        /// <summary>
        /// Replaces '#x.id' with gvid('x') and returns the index of the D, so the whole '.id'
        /// suffix is consumed.
        /// </summary>
        private int ProcessAliasWithId(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append("gvid('").Append(alias).Append("')");
            _encounterCollectionAliases.Add(alias);
            return indexAtEndOfAlias + 3;
        }

        /// <summary>
        /// Replaces '#x.Definition' with gvd('x') and returns the index of the final n.
        /// </summary>
        private int ProcessAliasWithDefinition(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append("gvd('").Append(alias).Append("')");
            _aliasDefinitions.Add(alias);
            return indexAtEndOfAlias + 11;
        }

        /// <summary>
        /// A ':' followed, after any whitespace, by '#' is copied through that '#' unchanged and
        /// the pound's index is returned, so the name after ': #' is left as written rather than
        /// rewritten. Any other colon is copied alone.
        /// </summary>
        private int ProcessColon(int currentIndex)
        {
            int nextNonWhiteSpaceCharacterIndex = GetNextNonWhiteSpaceIndex(currentIndex);

            if ((nextNonWhiteSpaceCharacterIndex == -1) ||
                _expressionBeingProcessed[nextNonWhiteSpaceCharacterIndex] != '#')
            {
                //just append the colon
                _expressionBuilder.Append(':');
                return currentIndex;
            }

            //append stuff between the colon and the pound sign
            _expressionBuilder.Append(_expressionBeingProcessed,
                                      currentIndex,
                                      nextNonWhiteSpaceCharacterIndex - currentIndex + 1);
            return nextNonWhiteSpaceCharacterIndex;
        }

        /// <summary>
        /// Handles '.#alias' after an expression; e.g. in '3.#name' the dot is at 1 and the pound
        /// at 2, giving an end index of 6. Unlike ProcessPound it does not look for .Definition or
        /// an assignment, and with no alias after the pound only '.#' is appended.
        /// </summary>
        private int ProcessDotAndPound(int indexOfDot)
        {
            int indexOfPound = GetNextNonWhiteSpaceIndex(indexOfDot);
            string alias = GetAlias(indexOfPound);

            if (alias.Length == 0)
            {
                _expressionBuilder.Append(".#");
                return indexOfDot + 1;
            }

            int indexAtEndOfAlias = indexOfPound + alias.Length;

            if (IsAliasWithId(indexAtEndOfAlias))
            {
                // The dot is kept in front, so '.#x.id' becomes '.gvid('x')'.
                _expressionBuilder.Append('.');
                return ProcessAliasWithId(alias, indexAtEndOfAlias);
            }

            if (IsMethodCalledOnAlias(indexAtEndOfAlias))
            {
                return ProcessDotPoundWithMethodCall(alias, indexAtEndOfAlias);
            }

            return ProcessDotPoundWithOutMethodCall(alias, indexAtEndOfAlias);
        }

        /// <summary>
        /// '.#x.sum' becomes '.gvc('x').sum'; returning the dot's index leaves the following method
        /// name to be copied by the main loop.
        /// </summary>
        private int ProcessDotPoundWithMethodCall(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append(".gvc('").Append(alias).Append("').");
            _encounterCollectionAliases.Add(alias);
            return indexAtEndOfAlias + 1;
        }

        private int ProcessDotPoundWithOutMethodCall(string alias, int indexAtEndOfAlias)
        {
            //This code gives people the ability to do the following
            //x=3.#attributeName
            //which corresponds to a concatenated string

            _expressionBuilder.Append(".gvv('").Append(alias).Append("')");
            _encounterCollectionAliases.Add(alias);
            return indexAtEndOfAlias;
        }

        private int ProcessMethodCalledOnAlias(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append("gvc('").Append(alias).Append("').");
            _aliases.Add(alias);
            return indexAtEndOfAlias + 1;
        }

        /// <summary>
        /// '#x' becomes gvv('x'); returning the last alias character's index means nothing after
        /// the alias is skipped.
        /// </summary>
        private int ProcessNormalAliasValue(string alias, int indexAtEndOfAlias)
        {
            _expressionBuilder.Append("gvv('").Append(alias).Append("')");
            _aliases.Add(alias);
            return indexAtEndOfAlias;
        }

        /// <summary>
        /// Checks run in a fixed order: .ID, .Definition, assignment, method call, plain value. .ID
        /// and .Definition come before the method-call check because all three begin with a dot
        /// after the alias. A '#' with no alias after it is copied as is.
        /// </summary>
        private int ProcessPound(int indexOfPound)
        {
            string alias = GetAlias(indexOfPound);

            if (alias.Length == 0)
            {
                _expressionBuilder.Append("#");
                return indexOfPound;
            }

            int indexAtEndOfAlias = indexOfPound + alias.Length;

            if (IsAliasWithId(indexAtEndOfAlias))
            {
                return ProcessAliasWithId(alias, indexAtEndOfAlias);
            }

            if (IsAliasWithDefinition(indexAtEndOfAlias))
            {
                return ProcessAliasWithDefinition(alias, indexAtEndOfAlias);
            }

            if (IsAliasAssignment(indexAtEndOfAlias))
            {
                return ProcessAliasAssignment(alias, indexAtEndOfAlias);
            }

            if (IsMethodCalledOnAlias(indexAtEndOfAlias))
            {
                return ProcessMethodCalledOnAlias(alias, indexAtEndOfAlias);
            }

            return ProcessNormalAliasValue(alias, indexAtEndOfAlias);
        }
    }
}
