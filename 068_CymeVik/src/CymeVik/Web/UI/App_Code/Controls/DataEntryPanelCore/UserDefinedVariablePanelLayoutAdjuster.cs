/*
 * Rewrites a custom layout template in place before its tokens are filled. It first wraps row-only
 * templates in a table, then merges a doubled style attribute in a tag, then adds a missing '#' to
 * six-digit hex colours. Each step reads the builder's current text, so later steps see what
 * earlier ones changed.
 */
using System;
using System.Text.RegularExpressions;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public static class UserDefinedVariablePanelLayoutAdjuster
    {
        public static void Process(VariablePanelVariable variablePanelContext, StringBuilderExt layout)
        {
            FixMissingTableProblem(variablePanelContext, layout);
            FixMultipleStyleTags(layout);
            FixMissingPoundsInColors(layout);
        }

        private static void FixMultipleStyleTags(StringBuilderExt layout)
        {
            // For example, <td style='color:red' style='width:5px'> becomes <td style="color:red;
            // width:5px">.
            var layoutText = Regex.Replace(layout.ToString(), @"<(.*?)style=[""']([^'""]*?)[""']([^<>]*?)style=[""']([^'""]*?)[""']([^<>]*?)>", "<$1style=\"$2; $4\">", RegexOptions.Singleline | RegexOptions.IgnoreCase);

            layout.Clear();
            layout.Append(layoutText);
        }

        private static void FixMissingPoundsInColors(StringBuilderExt layout)
        {
            // Both <style> blocks and style attributes are handled; groups 1 and 3 (the opening
            // and closing parts) are put back around the fixed content.
            var layoutText = Regex.Replace(layout.ToString(), @"(<style>)(.*?)(</style>)", FixMissingPoundsInColors_StyleMatch, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            layoutText = Regex.Replace(layoutText, @"(style\s*=\s*[""'])(.*?)([""'])", FixMissingPoundsInColors_StyleMatch, RegexOptions.Singleline | RegexOptions.IgnoreCase);

            layout.Clear();
            layout.Append(layoutText);
        }

        private static string FixMissingPoundsInColors_StyleMatch(Match match)
        {
            // "color: ff0000" becomes "color: #ff0000". A value that already has '#' is not
            // matched, because '#' is not whitespace.
            var content = Regex.Replace(match.Groups[2].Value, @"(background|color):(\s*)([0-9a-fA-F]{6})\b", @"$1:$2#$3", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return (match.Groups[1].Value + content) + match.Groups[3].Value;
        }

        private static void FixMissingTableProblem(VariablePanelVariable variablePanelContext, StringBuilderExt layout)
        {
            // Groups using CustomizedLayout keep their template as written.
            if (variablePanelContext.VariableGroup.LayoutTemplateType == LayoutTemplateType.CustomizedLayout)
                return;

            // the IE 8 renderer has a problem rendering <tr> tags on their own if there is no <table> tag.
            // The solution is to add try to match a <tr> at the start of the layout (possibly preceded by whitespace), and
            // wrap the whole layout in a <table> tag.
            if (Regex.IsMatch(variablePanelContext.CustomLayoutTemplate, @"\A\s*<tr"))
            {
                // Under IE7 the wrapping table is added without width='100%'; other browsers get
                // the full-width table.
                if (BrowserUtils.IsIE7())
                {
                    layout.Insert(0, @"<table cellspacing='0' cellpadding='0'>");
                }
                else
                {
                    layout.Insert(0, @"<table width='100%' cellspacing='0' cellpadding='0'>");
                }

                layout.Append(@"</table>");
            }
        }
    }
}
