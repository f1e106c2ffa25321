/*
 * Holds the script and style sheet paths for subject reports, runs a report template through the
 * scripting engine, and renames data export names inside a stored template. ExecuteTemplate
 * returns what the script wrote to the Output of the variables it was given, which is the same
 * Output.Write target that the expanders' generated script uses.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports.Plugins;
using CymeVik.Business.Subjects;
using CymeVik.Common;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Scripting;
using CymeVik.Data;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CymeVik.Business.Reports
{
    public class ReportUtils
    {
        public static string[] SubjectReportServerScripts =
        {
            "~/Scripts/json2.js",
            "~/Scripts/moment.js",
            "~/apps/core/utils/dateExtensions.js",
            "~/apps/core/scriptingEngine/core.js",
            "~/apps/core/enums/ChartAxisMode.js",
            "~/apps/stx/ui/reports/lib/chartJsChart.js",
            "~/apps/stx/ui/reports/lib/visJsChart.js",
            "~/apps/stx/ui/reports/lib/timeSeriesChart.js"
        };

        public static string[] SubjectReportScripts =
        {
			"~/Scripts/jquery-2.0.3.js",
            "~/Scripts/Chart.js-2.1.0/dist/Chart.bundle.js",
            "~/Scripts/visjs-4.15.1/dist/vis.js",
			"~/apps/core/enums/ChartAxisMode.js",
			"~/apps/stx/ui/reports/lib/chartJsChart.js",
		};

        public static string[] SubjectReportStyleSheets =
        {
            "~/apps/stx/ui/reports/lib/styles.less",
            "~/apps/stx/ui/reportTemplates/chart/chartPlugin.less",
            "~/apps/stx/ui/reportTemplates/repeater/repeaterPlugin.less",
            "~/Scripts/visjs-4.15.1/dist/vis.css",
        };

        public static string ExecuteTemplate(string template, ReportScriptVariables variables, IEnumerable<string> scriptUrls = null)
        {
            if (string.IsNullOrEmpty(template)) return "";

            // Output is cleared first so that text from an earlier run with the same variables is
            // not returned again.
            variables.Output.Clear();
            using (var script = new ScriptingEngine(asyncMode: true))
            {
                // Library scripts and variables are added before the template's script runs, so
                // the script can refer to both.
                if (scriptUrls != null) script.AddScript(scriptUrls);
                script.AddVariables(variables);
                var scriptText = SubjectReportTemplateUtils.CreateScriptForExecution(template);
                // The engine is disposed when the using block ends, before the collected output is
                // read.
                script.Execute(scriptText);
            }
            return variables.Output.ToString();
        }

        public static void UpdateTemplateWithNewAliases(ReportTemplate reportTemplate,
            Dictionary<string, string> outdatedCodes)
        {
            // An empty map leaves the template untouched. Otherwise the script and all three
            // template parts pass through one DataExportNameReplacer, and Template is replaced
            // with a new ReportTemplateContent instead of being edited in place.
            if (outdatedCodes.Count == 0) return;

            var replacer = new DataExportNameReplacer(outdatedCodes);

            reportTemplate.Script = replacer.UpdateDataExportNames(reportTemplate.Script);
            string newHeader = replacer.UpdateDataExportNames(reportTemplate.Template.Header);
            string newBody = replacer.UpdateDataExportNames(reportTemplate.Template.Body);
            string newFooter = replacer.UpdateDataExportNames(reportTemplate.Template.Footer);
            reportTemplate.Template = new ReportTemplateContent(newHeader, newBody, newFooter);
        }
    }
}
