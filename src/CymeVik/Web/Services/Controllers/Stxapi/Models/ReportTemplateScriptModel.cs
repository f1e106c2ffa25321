/*
 * Serves as the base of the report template script models. It carries the script text and builds a
 * ReportTemplateScript stamped with the customer and project ids. Subclasses override
 * ToBusinessObject to create their own template type and chain into PopulateBusinessObject.
 */
using CymeVik.Business.Reports.Analysis;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateScriptModel
    {
        public string Script { get; set; }

        public virtual ReportTemplateScript ToBusinessObject(int customerId, int projectId)
        {
            var template = new ReportTemplateScript();
            PopulateBusinessObject(customerId, projectId, template);
            return template;
        }

        protected void PopulateBusinessObject(int customerId, int projectId, ReportTemplateScript template)
        {
            template.CustomerId = customerId;
            template.ProjectId = projectId;
            template.Script = Script;
        }
    }
}
