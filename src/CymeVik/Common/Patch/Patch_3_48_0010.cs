/*
 * Rewrites every SubjectReportTemplate row, one id at a time. When the App_Data/Logs directory
 * exists, it first logs which functions defined in the template's <% %> blocks the script calls,
 * and whether a quoted <br> appears. It then runs PatchScriptParser over the header and template
 * script blocks, the whole script, and the udf values of stx-chart and stx-repeater tags. All
 * three texts go back in one parameterized UPDATE. The per-row text lives in instance fields that
 * are reset at the start of each iteration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Patch
{
	public class Patch_3_48_0010 : IPatch
	{
		private readonly HashSet<string> _functionsDefinedInScriptBlocks = new HashSet<string>();
		private readonly HashSet<string> _functionsUsedInScript = new HashSet<string>();
		private string _newHeader;
		private string _newTemplate;
		private string _newScript;
		private string _fileName;
		private bool _hasBr;

		public void Execute(string connectionString)
		{
			var sqlExecutor = new SqlExecutor(connectionString);

			var ids = GetSubjectReportTemplateIds(sqlExecutor);

			var path = FileUtils.MapPath("~/App_Data/Logs/");
			_fileName = Path.Combine(path, "PossibleReportTemplateIssues.txt");

			// Without the logs directory, only the report logging is skipped; the rewriting below
			// still runs for every row.
			if (!Directory.Exists(path))
			{
				_fileName = null;
			}

			// Process RE data
			foreach (var id in ids)
			{
				_newHeader = null;
				_newTemplate = null;
				_newScript = null;
				_hasBr = false;
				_functionsDefinedInScriptBlocks.Clear();
				_functionsUsedInScript.Clear();

				var table = GetSubjectReportTemplate(sqlExecutor, id);
				// Rows[0] assumes the inner joins kept the template, because a missing project or
				// customer leaves the table empty; ToString turns a NULL column into an empty
				// string.
				_newHeader = table.Rows[0]["HeaderTemplate"].ToString();
				_newTemplate = table.Rows[0]["Template"].ToString();
				_newScript = table.Rows[0]["Script"].ToString();

				var customerName = table.Rows[0]["CustomerName"].ToString();
				var projectName = table.Rows[0]["ProjectName"].ToString();
				var reportName = table.Rows[0]["DisplayName"].ToString();

				if (_fileName != null)
				{
					// The analysis reads the original text, so it must run before the Process
					// steps overwrite the fields.
					_hasBr = CaptureFunctionDefinitionsAndBrUsage(_newScript, _newTemplate, _functionsDefinedInScriptBlocks);
					PopulateFunctionsUsedInScript(_newScript, _functionsDefinedInScriptBlocks, _functionsUsedInScript);
					LogFunctionsUsedInScript(_fileName, _functionsUsedInScript, _hasBr, customerName, projectName, reportName);
				}

				ProcessScriptBlocks();

				ProcessScript();

				ProcessChartUdfs();

				ProcessRepeaterUdfs();

				SaveNewScriptAndTemplate(sqlExecutor, id);
			}
		}

		public static string ExpandCodesInScript(string script)
		{
			// Empty input gives null rather than an empty string, so ProcessScript turns an empty
			// script into null; the regex callers always pass at least one character, since their
			// groups use .+?.
			if (string.IsNullOrEmpty(script))
			{
				return null;
			}

			var parser = new PatchScriptParser();

			var parsed = parser.Parse(script);

			return parsed;
		}

		private static string PrepareForSql(string value, bool allowNull)
		{
			if (string.IsNullOrEmpty(value))
			{
				return allowNull ? "NULL" : "''";
			}

			// Single quote will mess up quoted strings in SQL, convert to two single quotes which SQL will render correctly.
			return "'" + value.Replace("'", "''") + "'";
		}

		private void SaveNewScriptAndTemplate(SqlExecutor executor, int id)
		{
			var param1 = SqlExecutor.CreateSqlParameter("@ScriptValue", SqlDbType.VarChar, int.MaxValue, _newScript);
			var param2 = SqlExecutor.CreateSqlParameter("@HeaderValue", SqlDbType.VarChar, int.MaxValue, _newHeader);
			var param3 = SqlExecutor.CreateSqlParameter("@TemplateValue", SqlDbType.VarChar, int.MaxValue, _newTemplate);
			var param4 = SqlExecutor.CreateSqlParameter("@IdValue", SqlDbType.Int, 4, id);

			executor.ExecuteNonQuery("UPDATE dbo.SubjectReportTemplate SET Script = @ScriptValue, HeaderTemplate = @HeaderValue, Template = @TemplateValue WHERE SubjectReportTemplateId = @IdValue", param1, param2, param3, param4);
		}

		private void ProcessScript()
		{
			var replaced = ExpandCodesInScript(_newScript);
			_newScript = replaced;
		}

		private void ProcessScriptBlocks()
		{
			_newHeader = ProcessScriptBlocks(_newHeader);
			_newTemplate = ProcessScriptBlocks(_newTemplate);
		}

		internal static void LogFunctionsUsedInScript(string fileName, HashSet<string> functionNameSet, bool hasBr, string customerName, string projectName, string reportName)
		{
			if (functionNameSet.Count == 0 && !hasBr)
			{
				return;
			}

			// Each name is followed by a comma and a space, so the set {Foo, Bar} becomes "Foo,
			// Bar, " with a trailing separator.
			var functionList = functionNameSet.Aggregate("", (current, function) => current + function + ", ");
			var message = $"\r\nCustomer:  {customerName}\r\nProject:   {projectName}\r\nReport:    {reportName}\r\nFunctions: {functionList}\r\nHas <br>:  {hasBr}\r\n===================================\r\n\r\n\t\t\t";

			FileUtils.AppendToFile(fileName, message);
		}

		internal static bool CaptureFunctionDefinitionsAndBrUsage(string script, string template, HashSet<string> functionNameSet)
		{
			var hasBr = false;

			// Looks for <br> written with its double quotes, as a string literal, in any letter
			// case.
			if (!string.IsNullOrEmpty(script) && script.IndexOf(@"""<br>""", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				hasBr = true;
			}

			// (?!=) skips <%= expression blocks, Singleline lets a block span lines, and the lazy
			// group stops at the first %>.
			var codeMatches = Regex.Matches(template, @"<%(?!=)(?<1>.+?)%>", RegexOptions.Singleline);
			foreach (Match match in codeMatches)
			{
				var code = match.Groups[1].Value;

				if (string.IsNullOrEmpty(code))
				{
					continue;
				}

				if (code.IndexOf(@"""<br>""", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					hasBr = true;
				}

				// Captures names written as function Name( with exactly one space after the
				// keyword and none before the parenthesis.
				var functionMatches = Regex.Matches(code, @"function (?<1>[A-Za-z0-9_]+?)[(]");
				foreach (Match functionMatch in functionMatches)
				{
					var name = functionMatch.Groups[1].Value;
					if (!string.IsNullOrEmpty(name))
					{
						functionNameSet.Add(name);
					}
				}
			}

			return hasBr;
		}

		internal static void PopulateFunctionsUsedInScript(string script, HashSet<string> functionsDefinedInScriptBlocks, HashSet<string> functionsUsedInScript)
		{
			if (string.IsNullOrEmpty(script))
			{
				return;
			}

			foreach (var functionName in functionsDefinedInScriptBlocks)
			{
				// This is a plain ordinal substring test, so a call to myFoo( also marks a block
				// function named Foo as used.
				if (script.IndexOf(functionName + @"(", StringComparison.Ordinal) >= 0)
				{
					functionsUsedInScript.Add(functionName);
				}
			}
		}

		public static string ProcessScriptBlocks(string template)
		{
			// Uses the same block pattern as CaptureFunctionDefinitionsAndBrUsage and keeps the <%
			// %> delimiters around the expanded code.
			var output = Regex.Replace(template, @"<%(?!=)(?<1>.+?)%>", ScriptBlockReplacer, RegexOptions.Singleline);
			return output;
		}

		private void ProcessRepeaterUdfs()
		{
			_newHeader = ProcessRepeaterUdfs(_newHeader);
			_newTemplate = ProcessRepeaterUdfs(_newTemplate);
		}

		public static string ProcessRepeaterUdfs(string template)
		{
			// Group 2 lazily runs to the first /stx-repeater or data- after the udf attribute. For
			// data-collection-udf="X" data-y it is X" with its closing quote and space, and those
			// characters go to the parser too.
			var output = Regex.Replace(template, @"(stx-repeater.*?data-collection-udf=[""]?)(.+?)((/stx-repeater)|(data-))", UdfReplacer, RegexOptions.Singleline);
			return output;
		}

		private void ProcessChartUdfs()
		{
			_newHeader = ProcessChartUdfs(_newHeader);
			_newTemplate = ProcessChartUdfs(_newTemplate);
		}

		public static string ProcessChartUdfs(string template)
		{
			// The match ends only at data-, so a chart tag with no later data- attribute is left
			// unchanged, and a match may run on into the markup that follows.
			var output = Regex.Replace(template, @"(stx-chart.*?data-collection-udf=[""]?)(.+?)(data-)", UdfReplacer, RegexOptions.Singleline);
			return output;
		}

		private static string UdfReplacer(Match match)
		{
			var udfStart = match.Groups[1].Value;
			var udf = match.Groups[2].Value;
			var end = match.Groups[3].Value;

			udf = ExpandCodesInScript(udf);

			return udfStart + udf + end;
		}

		private static string ScriptBlockReplacer(Match match)
		{
			var code = match.Groups[1].Value;
			return @"<%" + ExpandCodesInScript(code) + @"%>";
		}

		private static DataTable GetSubjectReportTemplate(SqlExecutor executor, int id)
		{
			var param = SqlExecutor.CreateSqlParameter("@IdValue", SqlDbType.Int, 4, id);

			var table = executor.Select(@"
SELECT c.CustomerName, p.ProjectName, srt.DisplayName, srt.Script, srt.HeaderTemplate, srt.Template 
FROM dbo.SubjectReportTemplate srt
INNER JOIN dbo.Project p
	ON p.ProjectId = srt.ProjectId
INNER JOIN dbo.Customer c
	ON c.CustomerId = p.CustomerId
WHERE srt.SubjectReportTemplateId = @IdValue
", param);
			return table;
		}

		private static IEnumerable<int> GetSubjectReportTemplateIds(SqlExecutor executor)
		{
			// Select returns an already filled DataTable, so the lazily projected ids are read
			// from memory while the loop issues its updates.
			var ids = executor.Select("SELECT SubjectReportTemplateId FROM dbo.SubjectReportTemplate")
				.AsEnumerable().Select(d => d.Field<int>("SubjectReportTemplateId"));
			return ids;
		}
	}
}
