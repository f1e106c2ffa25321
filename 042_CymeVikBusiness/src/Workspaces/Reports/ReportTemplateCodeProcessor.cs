/*
 * Finds the codes that a report template refers to and resolves each one through a
 * WorkspaceEntityProvider into a ReportDefinitionCode. The static GetCodesUsedInTemplate scans the
 * template text for distinct codes. GetReportDefinitionCodes then passes each code to the provider
 * and keeps only the ones it resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Reports
{
    public class ReportTemplateCodeProcessor
    {
        private readonly WorkspaceEntityProvider _workspaceEntityProvider;

        public ReportTemplateCodeProcessor(WorkspaceEntityProvider workspaceEntityProvider)
        {
            _workspaceEntityProvider = workspaceEntityProvider;
        }

        public static List<string> GetCodesUsedInTemplate(string template)
        {
            // The pattern matches [[, optional whitespace, #, one or more word characters,
            // optional whitespace and ]], capturing only the word. Example: "A [[ #Sales ]] B
            // [[#Sales]] C [[#Costs]]" yields Sales and Costs, each once, in order of first
            // appearance. A null template makes Regex.Matches throw ArgumentNullException.
            MatchCollection matches = Regex.Matches(template, @"\[\[\s*#\b(?<1>[\w]+)\b\s*\]\]", ConstantsReportTemplate.RegexOptions);

            List<string> foundCodes = new List<string>();
            foreach (Match match in matches)
            {
                string code = ProcessCodeMatch(match.Groups[1].Value);
                // List.Contains compares strings ordinally, so Sales and sales are kept as two
                // separate codes.
                if (!foundCodes.Contains(code))
                    foundCodes.Add(code);
            }

            return foundCodes;
        }

        /// <summary>
        /// Trims the code; a \w+ capture has no surrounding whitespace, so for regex matches this
        /// returns the same text.
        /// </summary>
        public static string ProcessCodeMatch(string match)
        {
            string outputString = match;

            outputString = outputString.Trim();

            return outputString;
        }

        public List<ReportDefinitionCode> GetReportDefinitionCodes(string template)
        {
            List<string> templateCodes = GetCodesUsedInTemplate(template);
            List<ReportDefinitionCode> reportDefinitionCodes = new List<ReportDefinitionCode>();

            foreach (string templateCode in templateCodes)
            {
                // A code with no workspace entity yields null and is left out, so the result can
                // be shorter than the code list.
                ReportDefinitionCode reportDefinitionCode = GetReportDefinitionCode(templateCode);
                if (reportDefinitionCode != null)
                    reportDefinitionCodes.Add(reportDefinitionCode);
            }

            return reportDefinitionCodes;
        }

        private ReportDefinitionCode GetReportDefinitionCode(string code)
        {
            var workspaceEntity = _workspaceEntityProvider.GetWorkspaceEntity(code);
            if (workspaceEntity == null)
                return null;

            ReportDefinitionCode reportDefinitionCode = new ReportDefinitionCode();
            reportDefinitionCode.Code = code;
            // Exactly one id property is set, chosen by the entity type. Any other type throws,
            // which ends the whole GetReportDefinitionCodes call.
            switch (workspaceEntity.Type)
            {
                case CymeVik.Common.Core.Workspaces.WorkspaceEntityType.ChartDefinition:
                    reportDefinitionCode.ChartDefinitionId = workspaceEntity.EntityId;
                    break;
                case CymeVik.Common.Core.Workspaces.WorkspaceEntityType.DataViewDefinition:
                    reportDefinitionCode.DataViewDefinitionId = workspaceEntity.EntityId;
                    break;
                case CymeVik.Common.Core.Workspaces.WorkspaceEntityType.FileDefinition:
                    reportDefinitionCode.FileDefinitionId = workspaceEntity.EntityId;
                    break;
                case CymeVik.Common.Core.Workspaces.WorkspaceEntityType.TableDefinition:
                    reportDefinitionCode.TableDefinitionId = workspaceEntity.EntityId;
                    break;
                default:
                    throw new Exception("Unkown Entity Type: " + workspaceEntity.Type);
            }

            return reportDefinitionCode;
        }
    }
}
