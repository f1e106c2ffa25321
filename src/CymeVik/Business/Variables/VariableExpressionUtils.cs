/*
 * Holds the default expression text, checks whether a user-defined main function is empty, and
 * rewrites variable ids inside executable expressions. Update passes each gvv, gvc or gvid call
 * with a quoted numeric id to ReplaceVariableId, which swaps in the mapped id or keeps the call as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Variables
{
    public static class VariableExpressionUtils
    {
        public const string DefaultExpression = "main()";
        public const string DefaultUserDefinedFunction = "function main() {\r\n\r\n}";
        /// <summary>
        /// Matches only a parameterless main whose braces hold nothing but whitespace, so
        /// DefaultUserDefinedFunction counts as empty.
        /// </summary>
        private static readonly Regex MatchEmptyUdf = new Regex(@"^\s*function main[(][)]\s*{\s*}\s*$");

        public static bool IsUserDefinedFunctionBodyEmpty(string userDefinedFunction)
        {
            return MatchEmptyUdf.IsMatch(userDefinedFunction);
        }

        public class ExecutableExpressionVariableIdUpdater
        {
            private readonly IDictionary<int, int> _variableIdMapping;

            public ExecutableExpressionVariableIdUpdater(IDictionary<int, int> variableIdMapping)
            {
                _variableIdMapping = variableIdMapping;
            }

            public string Update(string executableExpression)
            {
                if (string.IsNullOrEmpty(executableExpression))
                {
                    return executableExpression;
                }
                // Example: with the mapping {5→9}, "gvv('5')+gvc('7')" becomes
                // "gvv('9')+gvc('7')".
                return Regex.Replace(executableExpression, @"\b(gvv|gvc|gvid)\('(\d+)'\)", ReplaceVariableId);
            }

            public string ReplaceVariableId(Match match)
            {
                string function = match.Groups[1].Value;
                // Convert.ToInt32 throws an OverflowException for a digit run beyond the int
                // range.
                int originalId = Convert.ToInt32(match.Groups[2].Value);
                int updatedId;
                if (_variableIdMapping.TryGetValue(originalId, out updatedId))
                {
                    return function + @"('" + updatedId + @"')";
                }
                return match.Groups[0].Value;
            }
        }


    }
}
