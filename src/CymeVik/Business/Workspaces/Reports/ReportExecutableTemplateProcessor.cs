/*
 * Rewrites each [[#Code]] reference in a report template into the executable
 * [[#(code,type,entityId,typeId)]] form, looking up each code through a WorkspaceEntityProvider.
 * The optional SqlContext is held in a field only for the duration of one Regex.Replace, so the
 * match evaluator can pass it to the provider. Overlapping ProcessTemplate calls on one instance
 * would therefore share that field.
 */
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Workspaces.Reports
{
    public class ReportExecutableTemplateProcessor
    {
        private readonly WorkspaceEntityProvider _workspaceEntityProvider;
        private SqlContext _sqlContext;

        public ReportExecutableTemplateProcessor(WorkspaceEntityProvider workspaceEntityProvider)
        {
            _workspaceEntityProvider = workspaceEntityProvider;
        }

        public string ProcessTemplate(string template, SqlContext sqlContext = null)
        {
            _sqlContext = sqlContext;

            var result = Regex.Replace(template,
                                       ConstantsReportTemplate.MatchEntityCode,
                                       EntityCodeMatchEvaluator,
                                       ConstantsReportTemplate.RegexOptions);

            _sqlContext = null;
            return result;
        }

        private string EntityCodeMatchEvaluator(Match match)
        {
            // Group 1 of MatchEntityCode holds the word characters after #.
            var code = ReportTemplateCodeProcessor.ProcessCodeMatch(match.Groups[1].Value);
            var entity = _workspaceEntityProvider.GetWorkspaceEntity(code, _sqlContext);

            if (entity == null)
            {
                // An unknown code keeps its name, with type NotSet and empty id fields, e.g. Foo
                // becomes [[#(Foo,NotSet,,)]]. EntityInExecutableTemplate does not match this form
                // because its id groups need digits.
                return string.Format(ConstantsReportTemplate.ExecutableEntityCodeReferenceFormat,
                                     code,
                                     WorkspaceEntityType.NotSet,
                                     null,
                                     null);
            }

            // The type appears twice, first by enum name and then as its integer, which is what
            // the typeId group of EntityInExecutableTemplate captures.
            return string.Format(ConstantsReportTemplate.ExecutableEntityCodeReferenceFormat,
                                 code,
                                 entity.Type,
                                 entity.EntityId,
                                 (int)entity.Type);
        }
    }
}
