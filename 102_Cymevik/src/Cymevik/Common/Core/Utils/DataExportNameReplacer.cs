/*
 * Rewrites "#name" references in text, replacing each mapped name with its new name. The
 * constructor joins one escaped alternative per mapping key into a single pattern.
 * UpdateDataExportNames runs that pattern ignoring case, and NewDataExportName looks up each match
 * in the mapping.
 */
namespace CymeVik.Common.Core.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.Text.RegularExpressions;

    public class DataExportNameReplacer
    {
        private readonly Dictionary<string, string> _denMapping;
        private readonly string _regexString;

        public DataExportNameReplacer(Dictionary<string, string> denMapping)
        {
            // With a null or empty mapping, no pattern is built and UpdateDataExportNames returns
            // text unchanged.
            if (denMapping == null || denMapping.Count == 0)
            {
                return;
            }
            _denMapping = denMapping;

            StringBuilder regex = new StringBuilder();
            foreach (string key in denMapping.Keys)
            {
                // Keys are escaped, so characters with regex meaning match literally; \b keeps
                // "#ab" from matching inside "#abc".
                regex.Append(@"#(").Append(Regex.Escape(key)).Append(@")\b|");
            }
            // Drops the trailing "|", so keys A and B give #(A)\b|#(B)\b.
            _regexString = regex.ToString(0, regex.Length - 1);
        }

        public string UpdateDataExportNames(string text)
        {
            if (_denMapping == null)
            {
                return text;
            }

            if(string.IsNullOrEmpty(text))
            {
                return text;
            }
            return Regex.Replace(text, _regexString, NewDataExportName, RegexOptions.IgnoreCase);
        }

        private string NewDataExportName(Match match)
        {
            // Strips the leading "#". The match can differ in case from the key, so this lookup
            // succeeds only with a case-insensitive dictionary; otherwise the bracketed not-found
            // text is inserted.
            string oldDataExportName = match.Value.Remove(0, 1);

            string newDataExportName;
            if(_denMapping.TryGetValue(oldDataExportName, out newDataExportName))
            {
                return "#" + newDataExportName;
            }
            return "[COULD NOT FIND MATCH FOR DATA EXPORT NAME: " + match.Value + "]";
        }

        [Conditional("DEBUG")]
        private void ValidateDictionaryHasComparer()
        {
            if(_denMapping.Comparer == null)
            {
                throw new Exception("To update data export names, the mapping dictionary must have an 'Ignore Case' comparer");
            }
        }
    }
}
