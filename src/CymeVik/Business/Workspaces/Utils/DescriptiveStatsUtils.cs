/*
 * Helpers for the template processor: they turn decimal-place counts into numeric format strings,
 * build the token regex from the registered aggregation names and strip escaping backslashes. The
 * name map is read by reflection from GroupedDescriptiveStatistics, and its keys feed the regex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Utils
{
    public static class DescriptiveStatsUtils
    {
        /// <summary>
        /// 0 gives "0" and 3 gives "0.000"; a negative count makes the string constructor throw.
        /// </summary>
        public static string ConvertDecimalPointsToFormatString(int decimalPoints)
        {
            if (decimalPoints == 0)
            {
                return "0";
            }
            return "0." + new string('0', decimalPoints);
        }

        /// <summary>
        /// Word names must start at a word boundary or after backslashes, and must end in a format
        /// or a word boundary, so M never matches inside Mean or Max and alternation moves on to
        /// the longer name, whatever order the names come in. Punctuation names such as % cannot
        /// rely on word boundaries, so they take any number of backslashes and an optional format.
        /// Groups 1 to 3 belong to the word branch and 6 to 8 to the symbol branch; ParsingMatch
        /// reads those numbers, so adding a group here shifts them.
        /// </summary>
        public static Regex CreateTemplateParsingRegex(IEnumerable<string> aggregationNames)
        {
            var wordNamesBuilder = new StringBuilder();
            var symbolNamesBuilder = new StringBuilder();
            foreach (var name in aggregationNames)
            {
                if (IsSymbol(name))
                {
                    symbolNamesBuilder.Append(name).Append("|");
                }
                else
                {
                    wordNamesBuilder.Append(name).Append("|");
                }
            }
            // Drops the trailing separator the loop leaves behind.
            symbolNamesBuilder.Length -= symbolNamesBuilder.Length > 0 ? 1 : 0;
            wordNamesBuilder.Length -= wordNamesBuilder.Length > 0 ? 1 : 0;

            var regexBuilder = new StringBuilder();
            if (wordNamesBuilder.Length > 0)
            {
                // Define one capture group for the leading backslashes
                regexBuilder.Append(@"(\b|[\\]+)");
                // Define capture groups for the aggregation names, the format string, and the decimal digits
                regexBuilder.Append("(");
                regexBuilder.Append(wordNamesBuilder);
                regexBuilder.Append(")");
                // Format suffix: an optional backslash, a colon, then any run of 0, #, period and
                // comma.
                regexBuilder.Append(@"((\\?:([0#.,])*)|\b)");
            }
            if (symbolNamesBuilder.Length > 0)
            {
                regexBuilder.Append("|");
                // Define one capture group for the leading backslashes
                regexBuilder.Append(@"([\\])*");
                // Define three capture groups for the aggregation names, the format string, and the decimal digits
                regexBuilder.Append("(");
                regexBuilder.Append(symbolNamesBuilder);
                regexBuilder.Append(")");
                regexBuilder.Append(@"(\\?:([0#.,])*)?");
            }

            return new Regex(regexBuilder.ToString());
        }

        public static IDictionary<string, PropertyInfo> GetAggregationMethodPropertyInfos()
        {
            var aggregationMethods = new Dictionary<string, PropertyInfo>();
            // GetProperties includes inherited public properties, so the base statistics and
            // Percent are all registered under their names and abbreviations. Dictionary.Add
            // throws on a repeated key, so every name and abbreviation must be unique.
            foreach (var propertyInfo in typeof(GroupedDescriptiveStatistics).GetProperties())
            {
                var attribute = propertyInfo.GetCustomAttribute<AggregationMethodAttribute>();
                if (attribute != null)
                {
                    aggregationMethods.Add(propertyInfo.Name, propertyInfo);
                    foreach (var abbreviation in attribute.Abbreviations)
                    {
                        aggregationMethods.Add(abbreviation, propertyInfo);
                    }
                }
            }
            return aggregationMethods;
        }

        internal static bool IsSymbol(string name)
        {
            // Classifies by the first character only, and an empty name throws. μ is a letter, so
            // it goes to the word branch.
            return char.IsPunctuation(name[0]);
        }

        /// <summary>
        /// Returns the leading run of backslashes, or an empty string when the first character is
        /// not one; the input must not be empty.
        /// </summary>
        public static string GetStartingBackslashes(string match)
        {
            if (match[0] != '\\') return "";
            var startingBackslashes = "";
            foreach (var ch in match)
            {
                if (ch != '\\') break;
                startingBackslashes += ch.ToString();
            }
            return startingBackslashes;
        }

        /// <summary>
        /// For an escaped value the first backslash is dropped, then each doubled backslash is
        /// halved: three backslashes before M give one backslash and M, and an unescaped run of two
        /// gives one.
        /// </summary>
        public static string RemovedEscapeBackslashes(bool isEscaped, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return "";
            }
            if (isEscaped)
            {
                value = value.Substring(1);
            }
            return value.Replace(@"\\", "\\");
        }
    }
}
