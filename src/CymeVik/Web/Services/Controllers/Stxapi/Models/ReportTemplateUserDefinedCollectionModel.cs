/*
 * Extends the expression model with collection-level user-defined functions and builds a
 * ReportTemplateUserDefinedCollection. This UserDefinedFunctions is separate from the one on each
 * alias definition.
 */
using CymeVik.Business.Reports.Analysis;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateUserDefinedCollectionModel : ReportTemplateExpressionModel
    {
        public string UserDefinedFunctions { get; set; }

        public override ReportTemplateScript ToBusinessObject(int customerId, int projectId)
        {
            var template = new ReportTemplateUserDefinedCollection();
            PopulateBusinessObject(customerId, projectId, template);
            return template;
        }

        protected void PopulateBusinessObject(int customerId, int projectId, ReportTemplateUserDefinedCollection template)
        {
            // The chain fills the ids and script, then the aliases and expression, and sets
            // UserDefinedFunctions last.
            base.PopulateBusinessObject(customerId, projectId, template);
            template.UserDefinedFunctions = UserDefinedFunctions;
        }
    }
}
