/*
 * Plain holder of customer, project, subject, optional encounter and optional report template ids
 * for a reports view.
 */
namespace CymeVik.Web.Services.Areas.app.Models
{
    public class ReportsViewModel
    {
        public int CustomerId { get; set; }
        public int? EncounterId { get; set; }
        public int ProjectId { get; set; }
        public int? ReportTemplateId { get; set; }
        public int SubjectId { get; set; }
    }
}
