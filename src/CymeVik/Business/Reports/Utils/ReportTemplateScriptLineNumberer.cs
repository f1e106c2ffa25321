using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Reports.Utils
{
    public class ReportTemplateScriptLineNumberer
    {
        private readonly StringBuilder _result = new StringBuilder();

        /// <summary>
        /// Outside a table, a closing or self-closing instance of any of these tags counts as one
        /// line; inside a table only tr counts.
        /// </summary>
        private static readonly string[] NewLineTags = new string[] { "br", "h1", "h2", "h3", "h4",
                                                        "h5", "li", "p", "tr" };

        private const string LineCommentTempate = "/*{0}:{1}*/";

        /// <summary>
        /// Index just past the most recent %&gt;, which is where the next HTML chunk starts.
        /// </summary>
        private int _lastScriptEndIndex = 0;
        /// <summary>
        /// Number of lines counted so far. A marker for the current line uses this value plus one.
        /// </summary>
        private int _lastLineNumber = 0;

        /// <summary>
        /// Depth of open table elements. It is kept across HTML chunks because a table may open
        /// before a script block and close after it.
        /// </summary>
        private int _tableCount = 0;

        /// <summary>
        /// Any exception returns the script unchanged, so a numbering problem leaves the script
        /// exactly as it was.
        /// </summary>
        public string AddLineNumbersToScript(ReportTemplateComponent component, string script)
        {
            try
            {
                Reset();

                return AddLineNumbersToScriptInternal(component.ToString(), script);
            }
            catch
            {
                return script;
            }
        }

        public string AddLineNumbersToTemplate(ReportTemplateComponent component, string template)
        {
            try
            {
                Reset();

                return AddLineNumbersToTemplateInternal(component.ToString(), template);
            }
            catch
            {
                return template;
            }
        }

        private string AddLineNumbersToTemplateInternal(string component, string template)
        {
            int startIndex = template.IndexOf("<%", StringComparison.Ordinal);

            while (startIndex != -1)
            {
                string html = template.Substring(_lastScriptEndIndex, startIndex - _lastScriptEndIndex);
                _lastLineNumber += CountLinesInHtml(html);

                _lastScriptEndIndex = template.IndexOf("%>", startIndex, StringComparison.Ordinal) + 2;
                string script = template.Substring(startIndex, _lastScriptEndIndex - startIndex);

                script = AddLineNumbersToCodeInTemplate(component, script);

                _result.Append(html);
                _result.Append(script);

                // The search resumes right after the last block, so an adjacent block is found,
                // and past an unclosed one; it is capped at the length so IndexOf does not go out
                // of range.
                startIndex = template.IndexOf("<%",
                                              Math.Min(template.Length, Math.Max(_lastScriptEndIndex, startIndex + 1)),
                                              StringComparison.Ordinal);
            }

            var trailingHtml = template.Substring(_lastScriptEndIndex,
                                                  template.Length - _lastScriptEndIndex);
            _result.Append(trailingHtml);
            return _result.ToString();
        }

        /// <summary>
        /// Counts end or self-closing nodes only, so &lt;p&gt;a&lt;/p&gt;&lt;h1&gt;b&lt;/h1&gt;
        /// counts 2, while the same pair inside a table counts 0.
        /// </summary>
        internal int CountLinesInHtml(string html)
        {
            int count = 0;
            var nodeSelector = new NodeSelector(html);
            var nextNode = nodeSelector.GetNextNode();

            // count lines using the HTML element that make new lines
            while (nextNode != null)
            {
                AdjustTableCount(nextNode);

                // end element
                if (nextNode.IsEndNode || nextNode.IsSelfClosing)
                {
                    if ((_tableCount > 0 && nextNode.ElementName == "tr") ||
                        (_tableCount <= 0 && NewLineTags.Any(n => n == nextNode.ElementName)))
                    {
                        count++;
                    }
                }
                nextNode = nodeSelector.GetNextNode(nextNode.EndIndex + 1);
            }

            return count;
        }

        private void AdjustTableCount(NodeSelector.RawXmlNode node)
        {
            if (node.ElementName == "table")
            {
                if (node.IsEndNode)
                {
                    _tableCount--;
                }
                else
                {
                    _tableCount++;
                }
            }
        }

        /// <summary>
        /// The character after &lt;% decides the mode. &lt;%= blocks are single expressions and get
        /// one marker, while other blocks are scanned for line-break tags.
        /// </summary>
        private string AddLineNumbersToCodeInTemplate(string component, string code)
        {
            if (string.IsNullOrEmpty(code)) return code;

            if (code[2] == '=')
            {
                return AddLineNumberToExpression(component, code);
            }

            return AddLineNumbersToScriptInTemplate(component, code);
        }

        private string AddLineNumbersToScriptInternal(string component, string script)
        {
            if (string.IsNullOrEmpty(script)) return script;

            var sb = new StringBuilder();
            bool insideComment = false;

            for (int i = 0; i < script.Length; i++)
            {
                char currentChar = script[i];

                if (i == script.Length - 1)
                {
                    sb.Append(string.Format("{2}/*{0}:{1}*/", component, ++_lastLineNumber, currentChar));
                }
                else if (insideComment)
                {
                    // look for newline inside comment
                    if (currentChar == '\n')_lastLineNumber++;
                    // end of comment
                    else if (currentChar == '*' && i + 1 < script.Length && script[i + 1] == '/')
                    {
                        insideComment = false;
                    }

                    sb.Append(currentChar);
                }
                else if (currentChar == '\n')
                {
                    sb.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, '\n'));
                }
                else if (currentChar == '\r' && i + 1 < script.Length && script[i + 1] == '\n')
                {
                    sb.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, "\r\n"));
                    // Skips the \n of a \r\n pair so that the break is counted once.
                    i++;
                }
                // start of multi-line comment
                else if (currentChar == '/' && i + 1 < script.Length && script[i + 1] == '*')
                {
                    insideComment = true;
                    sb.Append("/*");
                    i++;
                }
                else
                {
                    sb.Append(currentChar);
                }
            }

            return sb.ToString();
        }

        private string AddLineNumberToExpression(string component, string expression)
        {
            // Every %> in the expression gets the marker for the current line without advancing
            // the count, because an expression does not end a line.
            return Regex.Replace(expression, @"%>", string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
        }

        private string AddLineNumbersToScriptInTemplate2(string component, string script)
        {
            return Regex.Replace(script,  @"^(<br\s*/?>)|^(</\s*p>)", 
                        m => LineNumbersToScriptInTemplateReplacement(m ,component))
                        .Replace("%>", string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
        }

        private string LineNumbersToScriptInTemplateReplacement(Match match, string component)
        {
            return string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, match.Value);
        }

        private string AddLineNumbersToScriptInTemplate(string component, string script)
        {
            if (string.IsNullOrEmpty(script)) return script;

            var sb = new StringBuilder();
            bool insideComment = false;

            for (int i = 0; i < script.Length; i++)
            {
                char currentChar = script[i];

                if (currentChar == '%' && i + 1 < script.Length && script[i + 1] == '>')
                {
                    sb.Append(string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
                    break;
                }

                // Only a '<' can start a break tag. The <% that opens the block is read as one
                // long tag up to the next '>', which fails the pattern.
                var newLineTag = currentChar == '<' ? GetScriptInTemplateNewLineTag(i, script) : null;

                if (insideComment)
                {
                    // look for newline inside comment
                    if (newLineTag != null) _lastLineNumber++;                    
                    // end of comment
                    else if (currentChar == '*' && i + 1 < script.Length && script[i + 1] == '/')
                    {
                        insideComment = false;
                    }

                    sb.Append(currentChar);
                }
                else if (newLineTag != null)
                {
                    sb.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, newLineTag));
                    // Jumps past the rest of the tag so that its characters are copied only once.
                    i += newLineTag.Length - 1;
                }
                // start of multi-line comment
                else if (currentChar == '/' && i + 1 < script.Length && script[i + 1] == '*')
                {
                    insideComment = true;
                    sb.Append("/*");
                    i++;
                }
                else
                {
                    sb.Append(currentChar);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads from '&lt;' through the first '&gt;', or to the end of the text. Returns that text
        /// only when it is a &lt;br&gt; form or a &lt;/p&gt; tag with optional whitespace; anything
        /// else, or a start that is not '&lt;', gives null.
        /// </summary>
        internal static string GetScriptInTemplateNewLineTag(int startIndex, string script)
        {
            string tag = "";

            // characters of the tag
            for (int i = startIndex; i < script.Length; i++)
            {
                char currentChar = script[i];

                if (i == startIndex)
                {
                    if (currentChar != '<') return null;
                    tag += currentChar;
                }
                else
                {
                    tag += currentChar;

                    if (currentChar == '>') break;
                }
            }

            return Regex.IsMatch(tag, @"^(<br\s*/?>)|^(</\s*p>)") ? tag : null;
        }

        private void Reset()
        {
            _lastLineNumber = 0;
            _lastScriptEndIndex = 0;
            _tableCount = 0;
            _result.Clear();
        }

        /// <summary>
        /// Line and column are 1-based positions in the numbered script, and the text from that
        /// point on is searched for the next marker. Empty input or any exception gives null.
        /// </summary>
        public static Location GetOriginalLocation(string script, int lineNumber, int columnNumber)
        {
            if (string.IsNullOrEmpty(script)) return null;

            try
            {
                return GetOriginalLocationInternal(GetScriptAfterErrorPoint(script, lineNumber, columnNumber));
            }
            catch
            {
                return null;
            }
        }

        public static Location GetOriginalLocationOfInvalidAlias(string alias, string script)
        {
            if (string.IsNullOrEmpty(script)) return null;

            try
            {
                // Finds the InvalidAlias marker for this alias and reads the first line marker
                // from there on. When that marker is absent, IndexOf returns -1, Substring throws,
                // and the result is null.
                string searchString = string.Format("/*InvalidAlias:{0}*/", alias);
                int aliasIndex = script.IndexOf(searchString, StringComparison.Ordinal);
                return GetOriginalLocationInternal(script.Substring(aliasIndex));
            }
            catch
            {
                return null;
            }
        }

        internal static Location GetOriginalLocationInternal(string script)
        {
            // Only the first marker counts. An unknown component name gives null, and a number too
            // large for int leaves the line at TryParse's 0.
            var match = Regex.Match(script, @"/[*](?<comp>[a-zA-Z]+):(?<num>[0-9]+)[*]/");
            if (!match.Success) return null;

            string comp = match.Groups["comp"].Value;
            string num = match.Groups["num"].Value;

            ReportTemplateComponent component = ReportTemplateComponent.FromName(comp);
            if (component == null) return null;

            int lineNumber;
            Int32.TryParse(num, out lineNumber);

            return new Location { Component = component, LineNumber = lineNumber };
        }

        internal static string GetScriptAfterErrorPoint(string script, int lineNumber, int columnNumber)
        {
            int startIndex = 0;
            for (int i = 0; i < lineNumber - 1; i++)
            {
                int newLineIndex = script.IndexOf('\n', Math.Min(script.Length, startIndex));
                if (newLineIndex == -1) break;
                startIndex = newLineIndex + 1;
            }

            startIndex = startIndex + columnNumber - 1;

            startIndex = AdjustStartIndex(script, startIndex);
            return startIndex > 0 ? script.Substring(startIndex) : script;
        }

        internal static int AdjustStartIndex(string script, int startIndex)
        {
            // the error point may be at a '*/' in
            // the middle of a multi-line comment;
            // back up to beginning of that comment
            int index = Math.Max(0, startIndex - 1);
            if (script.Substring(index, Math.Min(2, script.Length)) != "*/") return startIndex;

            var commentStart = script.LastIndexOf("/*", index, StringComparison.Ordinal);
            if (commentStart == -1 || index - commentStart > 30) return startIndex;

            return commentStart;
        }

        public class Location
        {
            public ReportTemplateComponent Component { get; set; }
            public int LineNumber { get; set; }
        }
    }
}
