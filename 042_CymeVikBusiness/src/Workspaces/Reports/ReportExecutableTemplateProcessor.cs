/*
 * Rewrites each [[#code]] placeholder in a report template into the expanded form
 * [[#(code,type,entityId,typeNumber)]], looking up the workspace entity that the code names
 * through the injected provider.
 */
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces.Reports
{
    public class ReportExecutableTemplateProcessor
    {
        private readonly WorkspaceEntityProvider _workspaceEntityProvider;

        public ReportExecutableTemplateProcessor(WorkspaceEntityProvider workspaceEntityProvider)
        {
            _workspaceEntityProvider = workspaceEntityProvider;
        }

        public string ProcessTemplate(string template)
        {
            // Accepts optional whitespace inside the brackets and a code made only of word
            // characters.
            var dataSetTitleReplaced = Regex.Replace(template,
                                                     @"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\]",
                                                     EntityCodeMatchEvaluator,
                                                     ConstantsReportTemplate.RegexOptions);

            return dataSetTitleReplaced;
        }

        private string EntityCodeMatchEvaluator(Match match)
        {
            // The code is normalised by ReportTemplateCodeProcessor.ProcessCodeMatch before the
            // lookup, and it is this normalised code that is written back.
            var code = ReportTemplateCodeProcessor.ProcessCodeMatch(match.Groups[1].Value);
            var workspaceEntity = _workspaceEntityProvider.GetWorkspaceEntity(code);

            if (workspaceEntity == null)
            {
                // Null arguments format as empty text, so an unknown code such as abc becomes
                // [[#(abc,Unknown,,)]].
                return string.Format("[[#({0},{1},{2},{3})]]", new object[] { code, WorkspaceEntityType.Unknown, null, null });
            }

            // The entity type is written twice: by name in the second field and as its number in
            // the fourth.
            return string.Format("[[#({0},{1},{2},{3})]]", code, workspaceEntity.Type, workspaceEntity.EntityId, (int) workspaceEntity.Type);
        }
    }
}
