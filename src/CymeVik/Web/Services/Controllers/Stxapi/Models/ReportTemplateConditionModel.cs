/*
 * Extends the alias model with a condition text and builds a ReportTemplateCondition that carries
 * the ids, script, aliases and condition.
 */
using CymeVik.Business.Reports.Analysis;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateConditionModel : ReportTemplateAliasBaseModel
    {
        public string Condition { get; set; }

        public override ReportTemplateScript ToBusinessObject(int customerId, int projectId)
        {
            var template = new ReportTemplateCondition();
            // Here a ReportTemplateCondition binds to this class's overload, which is the most
            // specific one, so the condition is set as well.
            PopulateBusinessObject(customerId, projectId, template);
            return template;
        }

        protected void PopulateBusinessObject(int customerId, int projectId, ReportTemplateCondition template)
        {
            // The base chain runs first, so the script, ids and aliases are filled before
            // Condition.
            base.PopulateBusinessObject(customerId, projectId, template);
            template.Condition = Condition;
        }
    }
}
