/*
 * Holds the script and stylesheet URL lists used for subject reports, plus two helpers. One runs a
 * template's script and returns what it wrote to the output. The other renames outdated data
 * export names throughout a report template.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Scripting;

namespace CymeVik.Business.Reports
{
	public class ReportUtils
	{
		public static string[] SubjectReportServerScripts = new string[]
		{
            "~/Scripts/json2.js",
            "~/Scripts/moment.js",
            "~/apps/core/utils/dateExtensions.js",
			"~/apps/core/scriptingEngine/core.js",
            "~/apps/core/enums/ChartAxisMode.js",
			"~/apps/stx/ui/reports/lib/chartJsChart.js",
            "~/apps/stx/ui/reports/lib/visJsChart.js",
			"~/apps/stx/ui/reports/lib/timeSeriesChart.js",
		};

		public static string[] SubjectReportScripts = new string[]
		{
			"~/Scripts/jquery-2.0.3.js",
            "~/Scripts/Chart.js-2.1.0/dist/Chart.bundle.js",
			"~/Scripts/visjs-4.15.1/dist/vis.js",
            "~/apps/core/enums/ChartAxisMode.js",
			"~/apps/stx/ui/reports/lib/chartJsChart.js",
		};

		public static string[] SubjectReportStyleSheets = new string[]
		{
			"~/apps/stx/ui/reports/lib/styles.less",
			"~/apps/stx/ui/reportTemplates/chart/chartPlugin.less",
			"~/apps/stx/ui/reportTemplates/repeater/repeaterPlugin.less",
            "~/Scripts/visjs-4.15.1/dist/vis.css",
		};

		/// <summary>
		/// An empty template returns an empty string without touching the variables. Otherwise the
		/// shared output buffer is cleared first, so the result holds only this run's text.
		/// Exceptions from the engine reach the caller.
		/// </summary>
		public static string ExecuteTemplate( string template, ReportScriptVariables variables, IEnumerable<string> scriptUrls = null )
		{
			if ( string.IsNullOrEmpty( template ) )
			{
				return "";
			}

			variables.Output.Clear();

			var scriptingEngine = new ScriptingEngine();
			if ( scriptUrls != null )
			{
				scriptingEngine.AddScript( scriptUrls );
			}
			scriptingEngine.AddVariables( variables );

			var script = SubjectReportTemplateUtils.CreateScriptForExecution(template);

			scriptingEngine.Execute( script );

			return variables.Output.ToString();
		}

		/// <summary>
		/// An empty map changes nothing. Otherwise the script and all three parts go through one
		/// replacer, and Template gets a new content object instead of being edited in place.
		/// </summary>
		public static void UpdateTemplateWithNewAliases( ReportTemplate reportTemplate, Dictionary<string, string> outdatedCodes )
		{
			if ( outdatedCodes.Count == 0 )
			{
				return;
			}

			var nameReplacer = new DataExportNameReplacer( outdatedCodes );
			reportTemplate.Script = nameReplacer.UpdateDataExportNames( reportTemplate.Script );

			var updatedHeader = nameReplacer.UpdateDataExportNames( reportTemplate.Template.Header );
			var updatedBody = nameReplacer.UpdateDataExportNames( reportTemplate.Template.Body );
			var updatedFooter = nameReplacer.UpdateDataExportNames( reportTemplate.Template.Footer );

			reportTemplate.Template = new ReportTemplateContent( updatedHeader, updatedBody, updatedFooter );
		}
	}
}
