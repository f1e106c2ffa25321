/*
 * Extends the alias model with an expression text and builds a ReportTemplateExpression that
 * carries the ids, script, aliases and expression.
 */
using CymeVik.Business.Reports.Analysis;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateExpressionModel : ReportTemplateAliasBaseModel
    {
        public string Expression { get; set; }

        public override ReportTemplateScript ToBusinessObject(int customerId, int projectId)
        {
            var template = new ReportTemplateExpression();
            // A ReportTemplateExpression binds to this class's overload, so the base chain runs
            // and then Expression is set.
            PopulateBusinessObject(customerId, projectId, template);
            return template;
        }

        protected void PopulateBusinessObject(int customerId, int projectId, ReportTemplateExpression template)
        {
            base.PopulateBusinessObject(customerId, projectId, template);
            template.Expression = Expression;
        }
    }
}
