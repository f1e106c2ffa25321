/*
 * Wraps an executed report: the identity fields go to the base ReportModel from
 * Web.Services.Models, and the rendered body becomes Html, while Pdf stays null unless it is set
 * later.
 */
using CymeVik.Business.Reports;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class ExecutedReportModel : CymeVik.Web.Services.Models.ReportModel
    {
        public ExecutedReportModel(CymeVikReport report)
            : base(report.ReportTemplateId, report.Name, report.Description)
        {
            Html = report.Body;
        }

        public string Html { get; set; }
        public string Pdf { get; set; }
    }
}
