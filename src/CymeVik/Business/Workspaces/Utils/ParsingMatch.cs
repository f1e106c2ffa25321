/*
 * Splits one template-regex match into its leading backslashes, aggregation name and format,
 * reading the word branch's groups and falling back to the symbol branch's. An odd run of
 * backslashes marks the token as escaped, and then only the original text is kept. The format text
 * is cut into a part used for formatting and a residual that is written back after the value.
 */
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Utils
{
    public class ParsingMatch
    {
        public string AggregationMethod { get; }
        public string FormatString { get; private set; }
        public string FormatStringCaptured { get; }
        public string FormatStringResidual { get; private set; }
        public string InitialBackslashes { get; }
        public bool IsEscaped { get; }
        public string OriginalValue { get; }

        public string EscapedValue => DescriptiveStatsUtils.RemovedEscapeBackslashes(IsEscaped, OriginalValue);

        public ParsingMatch(Match regexMatch)
        {
            OriginalValue = regexMatch.Groups[0].Value;
            // Group 1 comes from the word branch and group 6 from the symbol branch; a match fills
            // at most one of them.
            var backslashes = !string.IsNullOrEmpty(regexMatch.Groups[1].Value) ? regexMatch.Groups[1].Value : regexMatch.Groups[6].Value;
            InitialBackslashes = string.IsNullOrEmpty(backslashes) ? null : backslashes;
            // An odd count escapes the token: one backslash escapes it, while two give a literal
            // backslash followed by a real token.
            IsEscaped = InitialBackslashes != null && InitialBackslashes.Length % 2 == 1;
            if (IsEscaped)
            {
                // Throw the rest away. Won't be used.
                return;
            }
            AggregationMethod = !string.IsNullOrEmpty(regexMatch.Groups[2].Value) ? regexMatch.Groups[2].Value : regexMatch.Groups[7].Value;
            var formatString = !string.IsNullOrEmpty(regexMatch.Groups[3].Value) ? regexMatch.Groups[3].Value : regexMatch.Groups[8].Value;
            FormatStringCaptured = string.IsNullOrEmpty(formatString) ? null : formatString;
            SetFormatString();
        }

        public string GetHeaderText()
        {
            if (IsEscaped)
            {
                return EscapedValue;
            }
            // Header text keeps the unescaped backslashes and the residual, and drops the format.
            return DescriptiveStatsUtils.RemovedEscapeBackslashes(false, InitialBackslashes) + AggregationMethod + (!string.IsNullOrEmpty(FormatStringResidual) ? FormatStringResidual : "");
        }

        public string GetMatchReplacement(string aggregationMethodReplacement)
        {
            return DescriptiveStatsUtils.RemovedEscapeBackslashes(false, InitialBackslashes) + aggregationMethodReplacement + (!string.IsNullOrEmpty(FormatStringResidual) ? FormatStringResidual : "");
        }

        private void SetFormatString()
        {
            if (string.IsNullOrEmpty(FormatStringCaptured))
            {
                return;
            }
            // Captured text that starts with a backslash is an escaped colon: the colon and every
            // character after it are kept as literal residual.
            if (FormatStringCaptured[0] == '\\')
            {
                // This is an escaped portion of a symbol match.
                FormatStringResidual = FormatStringCaptured.Substring(1);
                return;
            }
            int countCommas = 0;
            int countDots = 0;
            // Starts at 1 to skip the colon. Characters go to the format until a second comma or
            // period appears; that character and everything after it become residual, so M:0.0.
            // keeps the final period as text after the value.
            for (var i = 1; i < FormatStringCaptured.Length; i++)
            {
                var character = FormatStringCaptured[i];
                if (character == ',')
                {
                    countCommas++;
                }
                if (character == '.')
                {
                    countDots++;
                }
                if (countCommas <= 1 && countDots <= 1)
                {
                    FormatString += character.ToString();
                }
                else
                {
                    FormatStringResidual += character.ToString();
                }
            }
        }
    }
}
