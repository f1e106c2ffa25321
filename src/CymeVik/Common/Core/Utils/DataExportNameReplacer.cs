/*
 * Rewrites "#name" tokens in text, swapping each mapped name for its replacement from the
 * constructor's dictionary. The constructor builds one alternation pattern from all the keys.
 * UpdateDataExportNames runs that pattern case-insensitively and NewDataExportName looks up each
 * match, so the dictionary's comparer decides whether a match in different case is found.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Utils
{
    public class DataExportNameReplacer
    {
        private readonly Dictionary<string, string> _denMapping;
        private readonly string _regexString;

        public DataExportNameReplacer(Dictionary<string, string> denMapping)
        {
            // With no mapping both fields stay null, and UpdateDataExportNames then returns text
            // unchanged.
            if (denMapping == null || denMapping.Count == 0)
                return;

            _denMapping = denMapping;

            var stringBuilder = new StringBuilder();
            foreach (var denName in denMapping.Keys)
            {
                // Names are escaped, so characters with regex meaning match literally. The \b
                // stops "#AGE" from matching the start of "#AGED".
                stringBuilder.Append("#(")
                             .Append(Regex.Escape(denName))
                             .Append(")\\b|");
            }

            // Drops the trailing "|" the loop leaves. Example: keys A and B give #(A)\b|#(B)\b.
            _regexString = stringBuilder.ToString(0, stringBuilder.Length - 1);
        }

        public string UpdateDataExportNames(string text)
        {
            if (_denMapping == null)
                return text;
            if (string.IsNullOrEmpty(text))
                return text;

            return System.Text.RegularExpressions.Regex.Replace(text, _regexString, NewDataExportName, RegexOptions.IgnoreCase);
        }

        private string NewDataExportName(Match match)
        {
            // Strips the leading '#' to get the lookup key.
            var dataExportName = match.Value.Remove(0, 1);
           
            string newName;
            if (_denMapping.TryGetValue(dataExportName, out newName))
            {
                return '#' + newName;
            }
            // A match the lookup misses, such as one in different case under a case-sensitive
            // comparer, is replaced by this marker instead of being left alone.
            return "[COULD NOT FIND MATCH FOR DATA EXPORT NAME: " + match.Value + "]";
        }

        [Conditional("DEBUG")]
        private void ValidateDictionaryHasComparer()
        {
            if (_denMapping.Comparer == null)
            {
                throw new System.Exception("To update data export names, the mapping dictionary must have an 'Ignore Case' comparer");
            }
        }
    }
}
