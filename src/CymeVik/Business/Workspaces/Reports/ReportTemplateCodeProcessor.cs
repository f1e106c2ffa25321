/*
 * Finds the entity codes referenced in a report template and resolves them into
 * ReportDefinitionCode records. GetCodesUsedInTemplate lists the distinct codes in the order they
 * are first seen. GetReportDefinitionCodes looks each code up through the WorkspaceEntityProvider,
 * sets the id property that matches the entity's type, and skips codes that have no entity.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;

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
            // Spaces inside the brackets are allowed, e.g. [[ #Chart1 ]] yields Chart1.
            var matches = Regex.Matches(template, ConstantsReportTemplate.MatchEntityCode, ConstantsReportTemplate.RegexOptions);
            var codesUsed = new List<string>();

            foreach (Match match in matches)
            {
                var code = ProcessCodeMatch(match.Groups[1].Value);
                // Contains is case-sensitive, so Chart1 and chart1 are both kept even though the
                // pattern itself ignores case.
                if (!codesUsed.Contains(code))
                {
                    codesUsed.Add(code);
                }
            }

            return codesUsed;
        }

        public static string ProcessCodeMatch(string match)
        {
            // ReportExecutableTemplateProcessor shares this step, so both classes normalise a
            // matched code the same way.
            return match.Trim();
        }


        public List<ReportDefinitionCode> GetReportDefinitionCodes(string template, SqlContext sqlContext = null)
        {
            var codes = GetCodesUsedInTemplate(template);

            var reportDefinitionCodes = new List<ReportDefinitionCode>();
            foreach (var code in codes)
            {
                var reportDefinitionCode = this.GetReportDefinitionCode(code, sqlContext);
                // Codes with no workspace entity are dropped, so the result can be shorter than
                // the code list.
                if (reportDefinitionCode != null)
                {
                    reportDefinitionCodes.Add(reportDefinitionCode);
                }
            }

            return reportDefinitionCodes;
        }

        private ReportDefinitionCode GetReportDefinitionCode(string code, SqlContext sqlContext = null)
        {
            var workspaceEntity = _workspaceEntityProvider.GetWorkspaceEntity(code, sqlContext);
            if (workspaceEntity == null)
            {
                return null;
            }
            var reportDefinitionCode = new ReportDefinitionCode();
            reportDefinitionCode.Code = code;

            // Exactly one id property is set, chosen by type. Any other type, NotSet included,
            // throws.
            switch (workspaceEntity.Type)
            {
                case WorkspaceEntityType.Chart:
                    reportDefinitionCode.ChartDefinitionId = workspaceEntity.EntityId;
                    break;
                case WorkspaceEntityType.DataView:
                    reportDefinitionCode.DataViewDefinitionId = workspaceEntity.EntityId;
                    break;
                case WorkspaceEntityType.File:
                    reportDefinitionCode.FileDefinitionId = workspaceEntity.EntityId;
                    break;
                case WorkspaceEntityType.Table:
                    reportDefinitionCode.TableDefinitionId = workspaceEntity.EntityId;
                    break;
                default:
                    throw new Exception("Unkown Entity Type: " + workspaceEntity.Type.ToString());
            }

            return reportDefinitionCode;
        }
    }
}
