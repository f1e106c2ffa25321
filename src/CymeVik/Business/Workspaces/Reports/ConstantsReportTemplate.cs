/*
 * Regex patterns and format strings for entity codes, written as [[#Code]] in report templates,
 * and for the executable form [[#(code,type,id,typeId)]]. Matching ignores case and lets the dot
 * cross newlines.
 */
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Reports
{
    public static class ConstantsReportTemplate
    {
        public static RegexOptions RegexOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        public const string MatchEntityCode = @"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\]";
        public const string EntityCodeSearchFormat = @"\[\[\s*#{0}\s*\]\]";
        public const string EntityCodeReferenceFormat = @"[[#{0}]]";
        public const string ExecutableEntityCodeReferenceFormat = @"[[#({0},{1},{2},{3})]]";

        public const string EntityInExecutableTemplate =
            @"\[\[#\(\w+\,\w+\,(?'entityId'\d+)\,(?'typeId'\d+)\)\]\]";
    }
}
