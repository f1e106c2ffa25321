using System;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Turns report templates with &lt;% %&gt; script blocks into JavaScript that calls
    /// Output.Write. It also rewrites variable shortcuts in scripts and checks that the block tags
    /// are paired.
    /// </summary>
    public static class SubjectReportTemplateUtils
    {
        public const int ErrorAreaLength = 100;

        /// <summary>
        /// Matches "#name" only when no '.' follows. The \b stops backtracking to a shorter name,
        /// so "#age" matches but "#age.value" is left for its own member access.
        /// </summary>
        private static readonly Regex MatchDataExportNameWithoutFunctionOrProperty = new Regex(@"(?<1>#[a-zA-Z0-9_]+)\b(?![.])", RegexOptions.Singleline);
        /// <summary>
        /// Lazy matching, so each &lt;%= %&gt; block is matched on its own rather than from the
        /// first opener to the last closer.
        /// </summary>
        private static readonly Regex MatchSubjectReportInlineRegex = new Regex(@"<%=(?<1>.*?)%>", RegexOptions.Singleline);
        /// <summary>
        /// The three branches cover the text before the first "&lt;%", between "%&gt;" and "&lt;%",
        /// and after the last "%&gt;". Group 1 also swallows the tags, so script code is left bare
        /// between the writes.
        /// </summary>
        private static readonly Regex MatchSubjectReportString = new Regex("(?<1>\\A(?<2>.*?)<%)|(?<1>%>(?<2>.*?)<%)|(?<1>%>(?<2>.*?)\\z)", RegexOptions.Singleline);

        public static string BuildJavascript(string template)
        {
            if (string.IsNullOrEmpty(template))
                return template;

            string output = template;
            
            // if there is no opening and closing script tag, then just make a string of the whole thing
            if (template.IndexOf("<%") == -1 && template.IndexOf("%>") == -1)
            {
                // need to remove the single quotes
                output = output.Replace("'", "\\'");
                output = output.Replace("\r\n", "\\r\\n");
                output = output.Replace("\n", "\\n");
                return string.Format("Output.Write('{0}');", output);
            }


            //remove the comment blocks
            output = StringUtils.ReplaceStringBetweenTags(output, "<!--", "-->", "");

            // These escapes touch only text outside script blocks. Both flags set make the text
            // before the first block and after the last block count as well.
            output = StringUtils.ReplaceStringBetweenTags(output, "%>", "<%", "'", "\\'", true, true);
            // "\r\n" goes before "\n" so a Windows break becomes one "\r\n" escape, not "\r" plus
            // "\n".
            output = StringUtils.ReplaceStringBetweenTags(output, "%>", "<%", "\r\n", "\\r\\n", true, true);
            output = StringUtils.ReplaceStringBetweenTags(output, "%>", "<%", "\n", "\\n", true, true);
            
            //replace the html encodings
            output = CleanAndUnEscapeCodeBlocks(output);

            //replace the strings <%= value %> with <% Output.Write(value); %>
            //need to do this first because it has the main important stuff
            output = MatchSubjectReportInlineRegex.Replace(output, ReplaceExpressionWithJs);

            //replace the strings not in <% %> blocks so they output
            //need to do this last.  this is a regex with alternation so it goes left to right - if you want it done BEFORE there needs to be another statement after
            output = MatchSubjectReportString.Replace(output, "Output.Write('$2');");

            return output;
        }

        

        /// <summary>
        /// This operation will clean up any HTML that is inside a code block to make it a better code block and less like HTML
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public static string CleanAndUnEscapeCodeBlocks(string template)
        {
            // <br> tags become line breaks before the general tag strip below, which would
            // otherwise delete them.
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"<[bB][rR][ ]*?[/]*?>", "\r\n", true, true);
            // Removes any other HTML tag inside a code block. Tags containing &, |, <, %, ? or :
            // are kept, so comparisons like "a < b > c" survive.
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"[<][^&|<%?:]*?[>]", "", true, true);
            // Only a doubled "&amp;" turns into "&&". A single one stays encoded.
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"&[aA][mM][pP];&[aA][mM][pP];", "&&", true, true);
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"&[gG][tT];", ">", true, true);
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"&[lL][tT];", "<", true, true);
            template = StringUtils.ReplaceStringBetweenTags(template, "<%", "%>", @"&[nN][bB][sS][pP];", " ", true, true);
            return template;
        }

        /// <summary>
        /// Creates a script for execution.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns></returns>
        public static string CreateScriptForExecution(string script)
        {
            if (string.IsNullOrEmpty(script))
                return "";

            // The ".gvv(" and ".gvc(" forms are rewritten first, so the bare rules that follow do
            // not put "variableProvider." in front of a member call. Example: "x.gvv(12)" becomes
            // "x.GetVariable(12)", and "gvv(12)" becomes "variableProvider.GetVariable(12)". Ids
            // may hold digits, quotes and '-'.
            return Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(script, "[.]gvv[(](?<id>['0-9-]+)[)]", ".GetVariable(${id})"), "[.]gvc[(](?<id>['0-9-]+)[)]", ".GetVariable(${id})"), "gvv[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariable(${id})"), "gvc[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariable(${id})"), "gvd[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariable(${id}).definition");
        }

        /// <summary>
        /// Creates the script for validation.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns></returns>
        public static string CreateScriptForValidation(string script)
        {
            if (string.IsNullOrEmpty(script)) return "";

            // Same order and patterns as CreateScriptForExecution, but the target is
            // GetVariableForValidation.
            return Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(script, "[.]gvv[(](?<id>['0-9-]+)[)]", ".GetVariableForValidation(${id})"), "[.]gvc[(](?<id>['0-9-]+)[)]", ".GetVariableForValidation(${id})"), "gvv[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariableForValidation(${id})"), "gvc[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariableForValidation(${id})"), "gvd[(](?<id>['0-9-]+)[)]", "variableProvider.GetVariableForValidation(${id}).definition");
        }

        /// <summary>
        /// A single left-to-right pass. Nested openers, closers without an opener and openers left
        /// open are each reported with the text near them. Null means the tags are paired.
        /// </summary>
        public static CymeVikError ValidateScriptBlockTagsMatch(string template)
        {
            int currentStartOfScript = -1;
            for (int i = 0; i < template.Length; i++)
            {
                if (IsStartOfScriptBlock(template, i))
                {
                    // Example: "<% a <% b %>" fails at the second "<%".
                    if (currentStartOfScript != -1)
                    {
                        string area = GetAreaWithError(template, i);
                        return ErrorDefinition.ReportTemplate.ScriptBeginInsideScriptBlock.ToError(area);
                    }
                     currentStartOfScript = i; 
                }
                else if (IsEndOfScriptBlock(template, i))
                {
                    if (currentStartOfScript == -1)
                    {
                        string area = GetAreaWithError(template, i);
                        return ErrorDefinition.ReportTemplate.ScriptEndWithNoBegin.ToError(area);
                    }
                    currentStartOfScript = -1;
                }
            }

            if (currentStartOfScript != -1)
            {
                string area = GetAreaWithError(template, currentStartOfScript);
                return ErrorDefinition.ReportTemplate.ScriptBeginWithNoEndScript.ToError(area);
            }

            return null;
        }

        private static bool IsStartOfScriptBlock(string template, int index)
        {
            // A lone character at the end cannot start a two-character tag, and this also keeps
            // index + 1 in range.
            if (index + 1 >= template.Length)
            {
                return false;
            }

            if (template[index] == '<' && template[index + 1] == '%')
            {
                return true;
            }

            return false;
        }

        private static bool IsEndOfScriptBlock(string template, int index)
        {
            if (index + 1 >= template.Length)
            {
                return false;
            }

            if (template[index] == '%' && template[index + 1] == '>')
            {
                return true;
            }

            return false;
        }

        private static string GetAreaWithError(string value, int index)
        {
            // Takes up to 50 characters ending just before index. Example: index 120 gives
            // characters 70 to 119. Near the start, up to 50 characters from position 0 are taken,
            // and that can include the tag.
            int start = index - 50;
            if (start < 0)
                start = 0;

            int amount = 50;
            if (start + amount > value.Length)
                amount = value.Length - start;

            return value.Substring(start, amount);

        }

        private static string ReplaceExpressionWithJs(Match match)
        {
            string value = match.Groups[1].Value;

            // Bare "#name" references become "#name.displayValue.nanValue" before the expression
            // is wrapped in ConvertNanToEmptyString.
            string replaceExpression = MatchDataExportNameWithoutFunctionOrProperty.Replace(value, "$1.displayValue.nanValue");

            replaceExpression = string.Format("<% Output.Write( ConvertNanToEmptyString({0}) ); %>", replaceExpression);

            return replaceExpression;
        }

    }
}
