/*
 * Extracts aliases and function names from calculation expressions and rewrites those expressions,
 * using shared precompiled regular expressions and one character scan. Variable references are
 * written as #alias. Some methods collect the aliases used with .ID; others replace #alias with an
 * upper-cased name or with caller-given text, skipping a # that directly follows a quote, or a
 * colon and optional spaces. PrependToFunctionCalls relies on GetFunctionNames to find the
 * declared names it prefixes.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public static class NumericCalculationUtils
    {
        private static readonly MatchEvaluator UpperCaseMatchEvaluator = new MatchEvaluator(UpperCaseMatch);
        /// <summary>
        /// Matches #alias only when .ID follows, and the lookahead leaves .ID out of the match, so
        /// "#v12.ID + 1" yields the match "#v12".
        /// </summary>
        private static readonly Regex MatchVariableIdReferenceRegex = new Regex(@"(?<!['""])(?<!:[ \t]*)#\b(?<1>[\w]+)\b(?=\b\.ID\b)", RegexOptions.IgnoreCase);

        // 'v12', "v12", "v12.text ", "v12.get_Value()", "v12 .value", "v12.value", and "v12.value()" will not match
        private static readonly Regex MatchExportNamesAndValuePropertyRegex = new Regex(@"(?!\.ID\b)#\b(?<1>[\w]+)\b(?:\.(?:get)?[vV]alue(?:\(\))?)?", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the word between the function keyword and an opening parenthesis, so "function
        /// addTax (x)" yields "addTax".
        /// </summary>
        private static readonly Regex MatchFunctionNameRegex = new Regex(@"(?<=function\s*)\b([\w]+)(?=\s*\x28)", RegexOptions.IgnoreCase);
        private const string LeftParenthesis = @"\x28";//regex equivalent of '('

        // Does not match if a '.' followed by a word character comes next.
        private const string DoNotMatchIfFollowedByDot = @"(?!\.\b)";

        public static IList GetVariableReferenceAliasesInExpression(string expression)
        {
            if (StringUtils.IsEmpty(expression)) return CollectionUtils.EmptyReadonlyIlist;
            IList results = new ArrayList();

            // Aliases come back in order of appearance, and a repeated alias is added once per
            // occurrence.
            MatchCollection matches = MatchVariableIdReferenceRegex.Matches(expression);
            foreach (Match match in matches)
            {
                var key = match.Value;
                key = key.Replace("#", "");
                results.Add(key);
            }
            return results;
        }

        public static IList GetFunctionNames(string userDefinedFunctions)
        {
            if (StringUtils.IsEmpty(userDefinedFunctions)) return CollectionUtils.EmptyReadonlyIlist;
            IList results = new ArrayList();

            MatchCollection matches = MatchFunctionNameRegex.Matches(userDefinedFunctions);
            foreach (Match match in matches)
            {
                var key = match.Value;
                results.Add(key);
            }
            return results;
        }

        /// <summary>
        /// Matches a gvv( or gvc( call whose quoted argument holds any character besides digits and
        /// '-'. gvv('12') is not reported, but gvv('a1') is.
        /// </summary>
        private static readonly Regex MatchInvalidSubstitutions = new Regex(@"(?:gv[vc][(]'[^']*?[^0-9-'][^']*'[)])", RegexOptions.IgnoreCase);

        public static bool HasInvalidAliasSubstitutions(string expression)
        {
            // There is no empty check here, and a null expression makes Regex.Match throw
            // ArgumentNullException.
            return MatchInvalidSubstitutions.Match(expression).Success;
        }

        /* Replaces all occurrences of #alias, #alias.value and #alias.getValue() with the upper-cased alias.
         */
        public static string ModifyNumericExpressionForUseAsCalculatedVariable(string expression)
        {
            if (StringUtils.IsEmpty(expression)) return string.Empty;
            // Each match becomes its upper-cased alias, so "#v12.getValue() + #rate" becomes "V12
            // + RATE".
            return MatchExportNamesAndValuePropertyRegex.Replace(expression, UpperCaseMatchEvaluator);
        }

        private static string UpperCaseMatch(Match match)
        {
            return match.Result("$1").ToUpper();
        }

        public static string ReplaceExportNameWithStringIgnoreIfFollowedByDot(string expression, string exportName, string replace)
        {
            if (StringUtils.IsEmpty(expression)) return string.Empty;
            // exportName and replace are used as given, so metacharacters in the name act as
            // pattern syntax and '$' in replace starts a substitution. With name "rate" and
            // replace "5", "#rate * 2" becomes "5 * 2", while "#rate.value" and "#rates" stay
            // unchanged.
            var exportNameRegex = "(?<!['\"])(?<!:[ \\t]*)#" + exportName + @"\b" + DoNotMatchIfFollowedByDot;
            return Regex.Replace(expression, exportNameRegex, replace, RegexOptions.IgnoreCase);
        }

        public static string ReplaceExportNameWithString(string expression, string exportName, string replace)
        {
            if (StringUtils.IsEmpty(expression)) return string.Empty;
            var exportNameRegex = "(?<!['\"])(?<!:[ \\t]*)#" + exportName + @"\b";
            return Regex.Replace(expression, exportNameRegex, replace, RegexOptions.IgnoreCase);
        }

        public static string PrependToFunctionCalls(string stringToPrepend, string expression, string userDefinedFunctions)
        {
            if (StringUtils.IsEmpty(userDefinedFunctions)) return expression;
            var functionNames = GetFunctionNames(userDefinedFunctions);

            foreach (string functionName in functionNames)
            {
                // Spaces before the parenthesis are dropped and matching is case-sensitive, so
                // with prefix "udf." the text "addTax (x)" becomes "udf.addTax(x)". A name listed
                // twice is prefixed twice, because the second pass matches the call that is
                // already prefixed.
                var functionRegex = @"\b" + functionName + @"[ ]*" + LeftParenthesis;
                var functionReplace = stringToPrepend + functionName + "(";

                expression = Regex.Replace(expression, functionRegex, functionReplace);
            }
            return expression;
        }

        public static string UpperCaseCalculatedVariableAliases(string expression)
        {
            if (StringUtils.IsEmpty(expression)) return string.Empty;
            bool inSingle = false;
            bool inDouble = false;
            var sb = new StringBuilder();

            for (var i = 0; i < expression.Length; i++)
            {
                var character = expression[i];
                // A quote inside a string of the other quote kind does not toggle the state, and
                // an unclosed quote leaves the rest of the expression unchanged.
                if (!inDouble && character == '\'')
                {
                    inSingle = !inSingle;
                    sb.Append('\'');
                }
                else if (!inSingle && character == '"')
                {
                    inDouble = !inDouble;
                    sb.Append('"');
                }
                else if (inSingle || inDouble)
                {
                    sb.Append(character);
                }
                else if (char.ToUpper(character) == 'V')
                {
                    // A v followed by a digit is upper-cased with no check of the character before
                    // it, so "v12 + 'v3' + value" becomes "V12 + 'v3' + value" and "av1" becomes
                    // "aV1".
                    if (i == expression.Length - 1 || !char.IsNumber(expression[i + 1]))
                    {
                        sb.Append(character);
                    }
                    else
                    {
                        sb.Append('V');
                    }
                }
                else
                {
                    sb.Append(character);
                }
            }
            return sb.ToString();
        }
    }
}
