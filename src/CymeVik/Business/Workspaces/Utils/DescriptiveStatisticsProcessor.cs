/*
 * Applies text templates that mix literal text with aggregation tokens: a statistic name or
 * abbreviation, optionally followed by a colon and a numeric format. ProcessTemplate replaces each
 * token with the value of the matching property, read by reflection from a statistics object.
 * ConvertTemplateToHeader replaces each token with its name, and ValidateTemplate reports each
 * invalid token as an error. All three share one regex built from the registered aggregation
 * names, and they use ParsingMatch to split a match into backslashes, name and format. Validation
 * weighs each token against the variable's type and against whether values are grouped into
 * categories.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using static CymeVik.Business.Workspaces.Utils.DescriptiveStatsUtils;

namespace CymeVik.Business.Workspaces.Utils
{
    public static class DescriptiveStatisticsProcessor
    {
        /// <summary>
        /// Static initializers run in textual order, so this map must be built before the regex
        /// below, which is derived from its keys.
        /// </summary>
        private static readonly IDictionary<string, PropertyInfo> AggregationPropertyInfos = GetAggregationMethodPropertyInfos();
        private static readonly Regex ParseTemplateRegex = CreateTemplateParsingRegex(AggregationPropertyInfos.Keys);

        private enum ValidationErrorType
        {
            None,
            InvalidFormat,
            InvalidMethodForDataType,
            MethodCannotHaveGrouping,
            MethodRequiresGrouping,
        }

        /// <summary>
        /// Produces header text: a token such as SD:0.00 becomes SD, the format is dropped,
        /// residual text is kept, and an escaped token loses its escaping backslash.
        /// </summary>
        public static string ConvertTemplateToHeader(string template)
        {
            return ParseTemplateRegex.Replace(template, match => ConversionMatch(match));
        }

        /// <summary>
        /// Unlike ValidateTemplate, this throws on the first invalid token. hasItemGrouping is
        /// passed to validation as the categories flag, and standardDeviationDecimalPoints, when
        /// given, overrides the default decimals for SD.
        /// </summary>
        public static string ProcessTemplate(object descriptiveStatsInstance, string template, VariableType variableType, bool hasItemGrouping, int defaultDecimalPlaces, int? standardDeviationDecimalPoints = null)
        {
            return ParseTemplateRegex.Replace(template,
                match => ProcessingMatch(match, descriptiveStatsInstance, variableType, hasItemGrouping, defaultDecimalPlaces, standardDeviationDecimalPoints));
        }

        /// <summary>
        /// Collects one error per invalid token instead of throwing; escaped tokens never produce
        /// errors.
        /// </summary>
        public static IList<CymeVikError> ValidateTemplate(string template, VariableType variableType, bool hasCategories = false)
        {
            var errors = new List<CymeVikError>();
            foreach (var regexMatch in ParseTemplateRegex.Matches(template))
            {
                var match = new ParsingMatch((Match)regexMatch);
                var validationResult = ValidateMatch(match, hasCategories, variableType);
                switch (validationResult)
                {
                    case ValidationErrorType.InvalidFormat:
                        errors.Add(ErrorDefinition.DescriptiveStatistics.InvalidFormat.ToError(match.AggregationMethod));
                        break;
                    case ValidationErrorType.InvalidMethodForDataType:
                        errors.Add(ErrorDefinition.DescriptiveStatistics.InvalidMethodForVariableType.ToError(match.AggregationMethod, variableType.Name));
                        break;
                    case ValidationErrorType.MethodCannotHaveGrouping:
                        errors.Add(ErrorDefinition.DescriptiveStatistics.MethodCannotHaveGrouping.ToError(match.AggregationMethod));
                        break;
                    case ValidationErrorType.MethodRequiresGrouping:
                        errors.Add(ErrorDefinition.DescriptiveStatistics.MethodRequiresGrouping.ToError(match.AggregationMethod));
                        break;
                }
            }
            return errors;
        }

        /// <summary>
        /// Unknown names give an empty string and a null property value gives "-", so a statistic
        /// that cannot be computed, such as the Variance of one value, shows as a dash. Doubles and
        /// ints use the format string; an empty format falls back to .NET's general format.
        /// </summary>
        private static string GetAggregationResult(object instance, string aggregationName, string formatString)
        {
            if (!AggregationPropertyInfos.TryGetValue(aggregationName, out PropertyInfo propertyInfo))
            {
                return "";
            }
            var value = propertyInfo.GetValue(instance);
            if (value == null)
            {
                return "-";
            }
            if (value is double doubleValue)
            {
                return doubleValue.ToString(formatString);
            }
            if (value is int intValue)
            {
                return intValue.ToString(formatString);
            }
            return value.ToString();
        }

        private static string ConversionMatch(Match match)
        {
            var parsingMatch = new ParsingMatch(match);
            return parsingMatch.GetHeaderText();
        }

        private static string ProcessingMatch(Match match, object descriptiveStatsInstance, VariableType variableType, bool hasItemGrouping
            , int defaultDecimalPlaces, int? standardDeviationDecimalPoints)
        {
            var parsingMatch = new ParsingMatch(match);
            // An escaped token is written out as literal text, without validation or lookup.
            if (parsingMatch.IsEscaped)
            {
                return parsingMatch.EscapedValue;
            }

            ThrowIfInvalid(parsingMatch, hasItemGrouping, variableType);

            var formatString = GetFormatString(parsingMatch, defaultDecimalPlaces, standardDeviationDecimalPoints);

            var aggregationResult = GetAggregationResult(descriptiveStatsInstance, parsingMatch.AggregationMethod, formatString);

            return parsingMatch.GetMatchReplacement(aggregationResult);
        }

        /// <summary>
        /// An explicit format in the token wins. Counts get an empty format so they print as plain
        /// integers, and the SD-specific decimals apply only to the abbreviation SD, not to
        /// StandardDeviation. Example: with defaultDecimalPlaces 2, Mean is formatted with 0.00.
        /// </summary>
        private static string GetFormatString(ParsingMatch parsingMatch, int defaultDecimalPlaces, int? standardDeviationDecimalPoints)
        {
            if (!String.IsNullOrEmpty(parsingMatch.FormatString))
            {
                return parsingMatch.FormatString;
            }

            if (parsingMatch.AggregationMethod.Equals("n") || parsingMatch.AggregationMethod.Equals("Count"))
            {
                return "";
            }
            if (standardDeviationDecimalPoints.HasValue && parsingMatch.AggregationMethod.Equals("SD"))
            {
                return ConvertDecimalPointsToFormatString(standardDeviationDecimalPoints.Value);
            }
            return ConvertDecimalPointsToFormatString(defaultDecimalPlaces);
        }

        private static void ThrowIfInvalid(ParsingMatch parsingMatch, bool hasItemGrouping, VariableType variableType)
        {
            var errorType = ValidateMatch(parsingMatch, hasItemGrouping, variableType);
            // The three context errors share one message; the default branch covers any value not
            // listed here.
            switch (errorType)
            {
                case ValidationErrorType.None:
                    return;
                case ValidationErrorType.InvalidFormat:
                    throw new Exception($"Cannot perform aggregation: '{parsingMatch.AggregationMethod}' has an invalid format string: {parsingMatch.FormatString}");
                case ValidationErrorType.InvalidMethodForDataType:
                case ValidationErrorType.MethodCannotHaveGrouping:
                case ValidationErrorType.MethodRequiresGrouping:
                    throw new Exception($"Cannot perform aggregation: '{parsingMatch.AggregationMethod}' is not valid in this context");
                default:
                    throw new Exception($"Cannot perform aggregation. Unexpected error type: {errorType.ToString()}");
            }
        }

        /// <summary>
        /// Format errors are reported before context errors. With categories, only counts and
        /// percentages are allowed. Without categories, Date, Document, Memo, Signature and Text
        /// variables allow only counts, and a percentage is always an error: the wrong type for a
        /// non-categorical variable, missing grouping for a categorical one.
        /// </summary>
        private static ValidationErrorType ValidateMatch(ParsingMatch parsingMatch, bool hasCategories, VariableType variableType)
        {
            if (parsingMatch.IsEscaped)
            {
                return ValidationErrorType.None;
            }
            var formatReseult = ValidateFormatString(parsingMatch);
            if (formatReseult != ValidationErrorType.None)
            {
                return formatReseult;
            }
            if (hasCategories)
            {
                if (parsingMatch.AggregationMethod != "%"
                    && parsingMatch.AggregationMethod != "n"
                    && parsingMatch.AggregationMethod != "Count"
                    && parsingMatch.AggregationMethod != "Percent")
                {
                    return ValidationErrorType.MethodCannotHaveGrouping;
                }
            }
            else
            {
                if (variableType == VariableType.Date
                    || variableType == VariableType.Document
                    || variableType == VariableType.Memo
                    || variableType == VariableType.Signature
                    || variableType == VariableType.Text)
                {
                    if (parsingMatch.AggregationMethod != "n" && parsingMatch.AggregationMethod != "Count")
                    {
                        return ValidationErrorType.InvalidMethodForDataType;
                    }
                }
                if (parsingMatch.AggregationMethod == "%" || parsingMatch.AggregationMethod == "Percent")
                {
                    if (!variableType.IsCategorical())
                    {
                        return ValidationErrorType.InvalidMethodForDataType;
                    }
                    return ValidationErrorType.MethodRequiresGrouping;
                }
            }
            return ValidationErrorType.None;
        }

        private static ValidationErrorType ValidateFormatString(ParsingMatch parsingMatch)
        {
            // The regex lets a bare colon match with no format characters after it, and that case
            // is rejected here.
            if (parsingMatch.FormatStringCaptured == ":")
            {
                return ValidationErrorType.InvalidFormat;
            }
            try
            {
                // A format counts as valid if formatting zero with it does not throw.
                if (!string.IsNullOrEmpty(parsingMatch.FormatString))
                {
                    (0).ToString(string.Format(parsingMatch.FormatString));
                }
            }
            catch
            {
                return ValidationErrorType.InvalidFormat;
            }
            return ValidationErrorType.None;
        }
    }
}
