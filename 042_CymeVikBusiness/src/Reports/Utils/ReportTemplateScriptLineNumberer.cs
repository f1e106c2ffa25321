using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Xml;

namespace CymeVik.Business.Reports.Utils
{
    public class ReportTemplateScriptLineNumberer
    {
        private const string LineCommentTempate = "/*{0}:{1}*/";
        private readonly StringBuilder _result = new StringBuilder();

        /// <summary>
        /// Index just past the previous block's %&gt;, which is where the next stretch of HTML
        /// begins.
        /// </summary>
        private int _lastScriptEndIndex;
        /// <summary>
        /// Last line number handed out; a marker for the current line uses this value plus one.
        /// </summary>
        private int _lastLineNumber;
        /// <summary>
        /// Open-table depth. It is kept across HTML stretches, so a table opened before a script
        /// block still affects counting after the block.
        /// </summary>
        private int _tableCount;
        private static readonly string[] NewLineTags = {"br", "h1", "h2", "h3", "h4", "h5", "li", "p", "tr" };

        /// <summary>
        /// Any exception during numbering is swallowed, and the script is returned unmarked.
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

        /// <summary>
        /// Any exception during numbering is swallowed, and the template is returned unmarked.
        /// </summary>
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
            int scriptStartIndex = template.IndexOf("<%", StringComparison.Ordinal);
            while (scriptStartIndex != -1)
            {
                var htmlContent = template.Substring(_lastScriptEndIndex, scriptStartIndex - _lastScriptEndIndex);
                _lastLineNumber += CountLinesInHtml(htmlContent);

                _lastScriptEndIndex = template.IndexOf("%>", scriptStartIndex, StringComparison.Ordinal) + 2;
                var code = template.Substring(scriptStartIndex, _lastScriptEndIndex - scriptStartIndex);
                
                code = AddLineNumbersToCodeInTemplate(component, code);
                _result.Append(htmlContent).Append(code);

                // The search resumes right after the block, so an adjacent block is found; Math.Max
                // moves it past an unclosed block, and Math.Min keeps it within the string.
                scriptStartIndex = template.IndexOf("<%", Math.Min(template.Length, Math.Max(_lastScriptEndIndex, scriptStartIndex + 1)), StringComparison.Ordinal);
            }

            var html = template.Substring(_lastScriptEndIndex, template.Length - _lastScriptEndIndex);
            _result.Append(html);

            return _result.ToString();
        }

        /// <summary>
        /// Inside a table, only closing or self-closing tr tags count as new lines. Outside a
        /// table, closing or self-closing br, h1 to h5, li, p and tr each count. Opening tags never
        /// count.
        /// </summary>
        internal int CountLinesInHtml(string html)
        {
            int result = 0;
            var selector = new NodeSelector(html);

            var node = selector.GetNextNode(0);
            while (node != null)
            {
                AdjustTableCount(node);
                if ((node.IsEndNode || node.IsSelfClosing) && 
                    ((_tableCount > 0 && node.ElementName == "tr") ||
                     (_tableCount <= 0 && NewLineTags.Any(n => n == node.ElementName))) )
                {
                    result++;
                }
                node = selector.GetNextNode(node.EndIndex + 1);
            }

            return result;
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
        /// A block whose third character is = is an output expression that gets one marker. Any
        /// other block is scanned statement by statement.
        /// </summary>
        private string AddLineNumbersToCodeInTemplate(string component, string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return code;

            }
            if (code[2] == '=')
            {
                return AddLineNumberToExpression(component, code);

            }
            return AddLineNumbersToScriptInTemplate(component, code);
        }

        private string AddLineNumbersToScriptInternal(string component, string script)
        {
            if (string.IsNullOrEmpty(script))
            {
                return script;
            }

            var result = new StringBuilder();
            bool comment = false;
            for (int i = 0; i < script.Length; i++)
            {
                char curChar = script[i];

                if (i == script.Length-1)
                {
                    result.Append(string.Format("{2}" + LineCommentTempate, component, ++_lastLineNumber, curChar));
                    continue;

                }
                if (comment)
                {
                    if (curChar == '\n')
                    {
                        _lastLineNumber++;
                    }
                    else if (curChar == '*' && i + 1 < script.Length && script[i + 1] == '/')
                    {
                        comment = false;

                    }
                    result.Append(curChar);
                }
                else
                {
                    if (curChar == '\n')
                    {
                        result.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, '\n'));
                    }
                    else if (curChar == '\r' && i + 1 < script.Length && script[i + 1] == '\n')
                    {
                        result.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, "\r\n"));
                        i++;
                    }
                    else if (curChar == '/' && i + 1 < script.Length && script[i + 1] == '*')
                    {
                        comment = true;
                        result.Append("/*");
                        i++;
                    }
                    else
                    {
                        result.Append(curChar);
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Every %&gt; gets the next line's marker without advancing the count, so the expression
        /// is attributed to the line it sits on.
        /// </summary>
        private string AddLineNumberToExpression(string component, string expression)
        {
            return Regex.Replace(expression, "%>", string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
        }

        private string AddLineNumbersToScriptInTemplate2(string component, string script)
        {
            var result = Regex.Replace(script, "^(<br\\s*/?>)|^(</\\s*p>)", m => LineNumbersToScriptInTemplateReplacement(m, component));
            result = result.Replace("%>", string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
            return result;
        }

        private string LineNumbersToScriptInTemplateReplacement(Match match, string component)
        {
            var result = string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, match.Value);
            return result;
        }

        /// <summary>
        /// Line breaks in template script are the HTML tags &lt;br&gt;, &lt;br/&gt; or &lt;/p&gt;.
        /// Outside comments, the matched tag gets a marker with the next number and is skipped
        /// whole. Inside comments, it only advances the count. Scanning stops at the first %&gt;,
        /// which is written with the current line's marker, so the input must be a single block.
        /// </summary>
        private string AddLineNumbersToScriptInTemplate(string component, string script)
        {
            if (string.IsNullOrEmpty(script))
            {
                return script;
            }

            var result = new StringBuilder();
            bool comment = false;
            for (int i = 0; i < script.Length; i++)
            {
                char curChar = script[i];

                if (curChar == '%' && i + 1 < script.Length && script[i + 1] == '>')
                {
                    result.Append(string.Format("/*{0}:{1}*/%>", component, _lastLineNumber + 1));
                    break;

                }
                string newLineTag = curChar == '<' ? GetScriptInTemplateNewLineTag(i, script) : null;

                if (comment)
                {
                    if (newLineTag != null)
                    {
                        _lastLineNumber++;
                    }
                    else if (curChar == '*' && i + 1 < script.Length && script[i + 1] == '/')
                    {
                        comment = false;
                    }
                    result.Append(curChar);
                }
                else
                {
                    if (newLineTag != null)
                    {
                        result.Append(string.Format("/*{0}:{1}*/{2}", component, ++_lastLineNumber, newLineTag));
                        i += newLineTag.Length-1;

                    }
                    else if (curChar == '/' && i + 1 < script.Length && script[i + 1] == '*')
                    {
                        comment = true;
                        result.Append("/*");
                        i++;
                    }
                    else
                    {
                        result.Append(curChar);
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Collects text from startIndex through the first &gt; and returns it only if it starts as
        /// &lt;br&gt;, &lt;br/&gt;, &lt;br /&gt; or &lt;/p&gt;. An index of 0 is the opening &lt;
        /// of the block itself and never yields a tag.
        /// </summary>
        internal static string GetScriptInTemplateNewLineTag(int startIndex, string script)
        {
            var tagString = "";
            for (int j = startIndex; j < script.Length; j++)
            {
                char c = script[j];
                if (j == 0)
                {
                    if (c != '<')
                    {
                        return null;
                    }
                }
                else
                {
                    tagString += c;
                    if (c == '>')
                    {
                        break;
                    }
                }
            }

            return Regex.IsMatch(tagString, "^(<br\\s*/?>)|^(</\\s*p>)") ? tagString : null;
        }

        private void Reset()
        {
            _lastLineNumber = 0;
            _lastScriptEndIndex = 0;
            _tableCount = 0;
            _result.Clear();
        }

        public class Location
        {
            public ReportTemplateComponent Component { get; set; }
            public int LineNumber { get; set; }
        }

        /// <summary>
        /// Line and column are 1-based. The first marker after the error point belongs to the
        /// erroneous line, because each marker sits at the end of its line. Empty input or any
        /// exception yields null.
        /// </summary>
        public static Location GetOriginalLocation(string script, int lineNumber, int columnNumber)
        {
            if (string.IsNullOrEmpty(script))
            {
                return null;
            }
            try
            {
                var scriptAfterErrorPoint = GetScriptAfterErrorPoint(script, lineNumber, columnNumber);
                return GetOriginalLocationInternal(scriptAfterErrorPoint);

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The search starts at the InvalidAlias tag. When that tag is absent, IndexOf returns -1
        /// and Substring throws, which is caught and returns null.
        /// </summary>
        public static Location GetOriginalLocationOfInvalidAlias(string alias, string script)
        {
            if (string.IsNullOrEmpty(script))
            {
                return null;
            }
            try
            {
                var errorTag = string.Format("/*InvalidAlias:{0}*/", alias);
                var startIndex = script.IndexOf(errorTag, StringComparison.Ordinal);
                var scriptSub = script.Substring(startIndex);
                return GetOriginalLocationInternal(scriptSub);

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only the first marker in the text is used. An unknown component name gives null. A digit
        /// run too large for int leaves the line number at 0.
        /// </summary>
        internal static Location GetOriginalLocationInternal(string script)
        {
            var match = Regex.Match(script, @"/[*](?<comp>[a-zA-Z]+):(?<num>[0-9]+)[*]/");
            if (!match.Success)
            {
                return null;
            }
            var compName = match.Groups["comp"].Value;
            var lineNumberString = match.Groups["num"].Value;
            var component = ReportTemplateComponent.FromName(compName);
            if (component == null)
            {
                return null;
            }
            var lineNumber = 0;
            int.TryParse(lineNumberString, out lineNumber);
            var location = new Location
            {
                Component = component,
                LineNumber = lineNumber
            };
            return location;
        }

        internal static string GetScriptAfterErrorPoint(string script, int lineNumber, int columnNumber)
        {
            int startIndex = 0;
            for (int i = 0; i < lineNumber-1; i++)
            {
                var lineFeedIndex = script.IndexOf('\n', Math.Min(script.Length, startIndex));
                if (lineFeedIndex == -1)
                {
                    break;
                }
                startIndex = lineFeedIndex + 1;
            }
            var errorStartIndex = startIndex + columnNumber - 1;
            errorStartIndex = AdjustStartIndex(script, errorStartIndex);
            return errorStartIndex <= 0 ? script : script.Substring(errorStartIndex);
        }

        internal static int AdjustStartIndex(string script, int startIndex)
        {
            var index = Math.Max(0, startIndex - 1);
            var lastChars = script.Substring(index, Math.Min(2, script.Length - index));
            if (lastChars != "*/")
            {
                return startIndex;
            }
            var lastStartComment = script.LastIndexOf("/*", index, StringComparison.Ordinal);
            if (lastStartComment == -1)
            {
                return startIndex;
            }
            if (index - lastStartComment > 30)
            {
                return startIndex;
            }
            return lastStartComment;
        }
    }
}
