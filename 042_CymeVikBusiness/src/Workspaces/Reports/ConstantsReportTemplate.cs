/*
 * Holds format strings and regular expressions for entity-code placeholders in report templates,
 * such as [[#CODE]] and the executable form [[#(a,b,entityId,typeId)]], whose last two numeric
 * parts are captured by name.
 */
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Reports
{
	public static class ConstantsReportTemplate
	{
		public const string EntityCodeReferenceFormat = "[[#{0}]]";
		public const string ExecutableEntityCodeReferenceFormat = "[[#({0},{1},{2},{3})]]";
		public const string MatchEntityCode = @"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\]";
		public const string EntityCodeSearchFormat = @"\[\[\s*#{0}\s*\]\]";
		public const string EntityInExecutableTemplate = @"\[\[#\(\w+\,\w+\,(?'entityId'\d+)\,(?'typeId'\d+)\)\]\]";

		public static RegexOptions RegexOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;
	}
}
