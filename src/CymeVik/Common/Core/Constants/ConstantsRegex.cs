using CymeVik.Common.Core.Constants;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Constants
{
	public static class ConstantsRegex
	{
		/// <summary>
		/// The match may not follow a single or double quote, nor a colon followed by any spaces or
		/// tabs. .NET accepts this variable-length lookbehind.
		/// </summary>
		public const string DontMatchQuotesOrColon = @"(?<!['""])(?<!:[ \t]*)";

		public const string MatchCodeInTemplate = @"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\]";

		/// <summary>
		/// Built from the private parts at the bottom; constant concatenation does not depend on
		/// declaration order. It matches #abc, #abc.value, #abc.getValue() and similar forms, with
		/// group 1 = abc.
		/// </summary>
		public const string MatchDataExportNameAndValueProperty =
			MatchDataExportName + DontMatchVariableIdReference + @"(?:\.(?:get)?[vV]alue(?:\(\))?)?";

		//e.g. #abcd.ID, but not 1:#abcd.ID or "#abcd.ID"
		public const string MatchDataExportNameAsVariableIdReference =
			@"(?<!['""])(?<!:[ \t]*)#\b(?<1>[\w]+)\b(?=\b\.ID\b)";

		/// <summary>
		/// Unlike the other patterns, group 1 keeps the "#". In "#age + 1" it captures "#age".
		/// "#age.value" does not match, because backtracking cannot find a word boundary inside
		/// "age".
		/// </summary>
		public const string MatchDataExportNameWithoutFunctionOrProperty =
			@"(?<1>#[a-zA-Z0-9_]+)\b(?![.])";
		//Match E-Mail address

		public const string MatchEmailAddress = @"^[ ]*[a-zA-Z0-9._%-]+@[a-zA-Z0-9._%-]+\.[a-zA-Z]{2,4}[ ]*$";


		//match definition with back reference
		public const string MatchFunctionNameDefinitionWithBackreference = @"(?<=function\s*)\b([\w]+)(?=\s*\x28)";

		/// <summary>
		/// Allows only ASCII letters, digits and underscore. The \w used elsewhere also accepts
		/// non-ASCII letters, so a name those patterns capture can still contain characters this
		/// flags.
		/// </summary>
		public const string MatchInvalidCharactersForCode = @"[^a-zA-Z0-9_]";

		//Match Subject Portal Report text placeholder symbol

		public const string MatchSubjectReportInlineText = @"<%=(?<1>.*?)%>";

		//Match Subject Report HTML document text string

		public const string MatchSubjectReportString = @"(?<1>\A(?<2>.*?)<%)|(?<1>%>(?<2>.*?)<%)|(?<1>%>(?<2>.*?)\z)";

		private const string DontMatchVariableIdReference = @"(?!\.ID\b)";
		/// <summary>
		/// Group 1 excludes the "#"; the \b after "#" requires a word character to follow it.
		/// </summary>
		private const string MatchDataExportName = @"#\b(?<1>[\w]+)\b";
	}
}
