/*
 * Turns a user-written filter expression into a SQL predicate over the filter's variable aliases.
 * ProcessFilter normalises quotes and rejects semicolons and comment markers. It then runs
 * FilterParser, which calls FoundToken back for the tokens it finds; each token is checked against
 * a length limit or an allow-list, and aliases are rewritten into CASTs chosen by variable type.
 * The alias-to-type map is built once in the constructor and shared by the casting step and by
 * FilterValidator, which test-runs the finished predicate. Rejections are raised as ParseException
 * with a ValidationMessage carrying the error code.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSetNS.Filters.FilterParsing
{
    public sealed class FilterProcessor
    {
        /// <summary>
        /// An alias of 8 or more characters is rejected in ValidateToken.
        /// </summary>
        private const int MaxAliasLength = 7;
        private const int MaxNumberLength = 12;
        /// <summary>
        /// Quoted strings may be up to MaxTokenLength + 2 = 52 characters as tokenised, though the
        /// error message reports 50.
        /// </summary>
        private const int MaxTokenLength = 50;
        private readonly Filter _filter;
        private readonly IDictionary<string, VariableType> _variableTypes;

        public FilterProcessor(Filter filter)
        {
            _filter = filter;
            // The map is built once here, so rows added to or removed from the filter's data set
            // afterwards are not seen by this instance.
            _variableTypes = CreateVariableAliasTypes();
        }

        public string ProcessFilter(string filterExpression)
        {
            // Double quotes become single quotes before any check, so both quote styles reach the
            // parser and SQL as single-quoted literals.
            filterExpression = filterExpression.Replace('"', '\'');
            ValidateAgainstBlackList(filterExpression);

            FilterParser parser = new FilterParser(FoundToken);
            string parsedFilterExpression = parser.Parse(filterExpression);
            // A null result means the predicate ran against the test table; any other string is
            // the SQL error text and is reported to the caller.
            string filterError = FilterValidator.Validate(_variableTypes, parsedFilterExpression);
            if (filterError != null)
            {
                string message = "Filter has invalid SQL: " + filterError;
                throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterHasInvalidSql, filterError));
            }
            return parsedFilterExpression;
        }

        /// <summary>
        /// Passed to FilterParser as its per-token callback: the token is validated first, then
        /// aliases come back wrapped in a CAST and every other token comes back unchanged.
        /// </summary>
        public string FoundToken(string tokenFound, int position, FilterParser.FilterTokenType filterType)
        {
            ValidateToken(tokenFound, position, filterType);
            if (filterType == FilterParser.FilterTokenType.Alias)
            {
                return GetCastForAlias(tokenFound, position);
            }
            return tokenFound;
        }

        /// <summary>
        /// Example: a numeric alias "v1" yields "CAST(v1 AS DECIMAL(11,3))", a Date alias yields
        /// "CAST(v1 AS DATETIME)", and a text, document or memo alias is returned bare. Lookup is
        /// case-insensitive through the map's comparer.
        /// </summary>
        private string GetCastForAlias(string alias, int position)
        {
            VariableType variableType;
            if (!_variableTypes.TryGetValue(alias, out variableType))
            {
                string message = "Invalid Variable Alias: " + alias;
                throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterHasInvalidAlias, alias, position));
            }
            if (variableType.HasNumericValue())
            {
                return "CAST(" + alias + " AS DECIMAL(11,3))";
            }
            if (variableType == VariableType.Date)
            {
                return "CAST(" + alias + " AS DATETIME)";
            }
            if (variableType.IsTextDocumentOrMemo())
            {
                return alias;
            }
            // Reached only for a type that is neither numeric, Date nor text/document/memo.
            throw new Exception("Unexpected VariableType: " + variableType);
        }

        private IDictionary<string, VariableType> CreateVariableAliasTypes()
        {
            // Case-insensitive keys let "V1" and "v1" match the same variable, and Add throws if
            // two live rows share an alias differing only in case.
            IDictionary<string, VariableType> variableAliasTypes = new Dictionary<string, VariableType>(StringComparer.OrdinalIgnoreCase);
            foreach (FilterDataSet.FilterVariableRow row in _filter.FilterDataSet.FilterVariable)
            {
                // Deleted and detached rows are skipped because reading column values of a deleted
                // DataRow throws.
                if (row.RowState != System.Data.DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached)
                {
                    variableAliasTypes.Add(row.DataSetVariableAlias, VariableType.GetByInt(row.VariableTypeId));
                }
            }
            return variableAliasTypes;
        }

        private static void ValidateAgainstBlackList(string filterExpression)
        {
            // Rejecting ';' keeps the expression to a single predicate; the index of the first one
            // is reported as the error position.
            int indexOfSemiColon = filterExpression.IndexOf(';');
            if (indexOfSemiColon >= 0)
            {
                throw new ParseException("Filter has semi-colon", ErrorDefinition.General.UnexpectedError.ToError("Filter has semi-colon"), new ValidationMessage(ErrorCode.FilterHasInvalidItem, ";", indexOfSemiColon));
            }
            // Any SQL comment marker is refused outright, whether or not it sits inside a quoted
            // string.
            if (filterExpression.IndexOf("--", StringComparison.Ordinal) >= 0
                || filterExpression.IndexOf("/*", StringComparison.Ordinal) >= 0
                || filterExpression.IndexOf("*/", StringComparison.Ordinal) >= 0)
            {
                throw new ParseException("Has comment char", ErrorDefinition.General.UnexpectedError.ToError("Has comment char"), new ValidationMessage(ErrorCode.FilterCannotContainCommentChar));
            }
        }

        /// <summary>
        /// Only single-character operator tokens are listed, so a token such as "&lt;=" passes only
        /// if the parser splits it into separate characters.
        /// </summary>
        private static readonly HashSet<string> AllowedOperators = new HashSet<string> { ",", "+", "-", "%", "*", "/", "<", "<", ">", ">", "=", "!", "(", ")", "[", "]" };

        /// <summary>
        /// Besides SQL words, this holds DATEPART-style abbreviations such as "DD" or "QQ", so they
        /// are accepted as plain words anywhere. Matching ignores case.
        /// </summary>
        private static readonly HashSet<string> AllowedKeyWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "AS",
            "ASCII",
            "BETWEEN",
            "CASE", "CAST", "CEILING", "CHAR", "CHARINDEX", "COALESCE", "CONVERT",
            "D", "DATALENGTH", "DATEADD", "DATEDIFF", "DATENAME", "DATEPART", "DATETIME", "DAY", "DAYOFYEAR", "DD", "DY", "DIFFERENCE",
            "ELSE", "END",
            "FLOOR",
            "GETDATE", "GETUTCDATE",
            "HH", "HOUR",
            "INT", "IN", "INTEGER", "IS", "ISDATE", "ISNULL", "ISNUMERIC",
            "LEFT", "LEN", "LIKE", "LOWER", "LTRIM",
            "M", "MI", "MINUTE", "MILLISECOND", "MM", "MS", "MONTH",
            "NCHAR", "N", "NOT", "NULL",
            "OR",
            "PATINDEX",
            "Q", "QQ", "QUARTER",
            "RIGHT", "RTRIM", "ROUND",
            "S", "SECOND", "SOUNDEX", "SS", "STR", "STUFF", "SUBSTRING",
            "THEN",
            "UNICODE", "UPPER",
            "WEEK", "WK", "WHEN", "WW",
            "Y", "YY", "YEAR", "YYYY"
        };

        private static void ValidateToken(string tokenFound, int position, FilterParser.FilterTokenType filterType)
        {
            // Token types without a case here pass without any check.
            switch (filterType)
            {
                case FilterParser.FilterTokenType.Alias:
                    if (tokenFound.Length > MaxAliasLength)
                    {
                        string message = "Alias too long: " + tokenFound;
                        throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterItemTooLong, tokenFound, position, MaxAliasLength));
                    }
                    break;
                case FilterParser.FilterTokenType.NonAlphaNumericChar:
                    if (!AllowedOperators.Contains(tokenFound))
                    {
                        string message = "Invalid item: " + tokenFound;
                        throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterHasInvalidItem, tokenFound, position));
                    }
                    break;
                case FilterParser.FilterTokenType.Number:
                    if (tokenFound.Length > MaxNumberLength)
                    {
                        string message = "Number too long: " + tokenFound;
                        throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterItemTooLong, tokenFound, position, MaxNumberLength));
                    }
                    break;
                case FilterParser.FilterTokenType.QuotedString:
                    if (tokenFound.Length > MaxTokenLength + 2)
                    {
                        string message = "String too long: " + tokenFound;
                        throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterItemTooLong, tokenFound, position, MaxTokenLength));
                    }
                    break;
                case FilterParser.FilterTokenType.Text:
                    if (!AllowedKeyWords.Contains(tokenFound))
                    {
                        string message = "Invalid word: " + tokenFound;
                        throw new ParseException(message, ErrorDefinition.General.UnexpectedError.ToError(message), new ValidationMessage(ErrorCode.FilterHasInvalidItem, tokenFound, position));
                    }
                    break;
            }
        }
    }
}
