/*
 * Form model for a reports update: it carries the project and optional report template, plus the
 * form action, referrer and customer id that the IFormModel form uses.
 */
using CymeVik.Web.UI.Core.Mvc.Model;
using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.Services.Areas.app.Models
{
    public class ReportsUpdateModel : IFormModel
    {
        public ReportsUpdateModel()
        {
            
        }

        /// <summary>
        /// Only ProjectId and ReportTemplateId are set here; CustomerId, FormAction and UrlReferrer
        /// stay at their defaults.
        /// </summary>
        public ReportsUpdateModel(int projectId, int? reportTemplateId)
        {
            ProjectId = projectId;
            ReportTemplateId = reportTemplateId;
        }
        
        #region Form Properties

        public FormAction FormAction { get; set; }
        public string UrlReferrer { get; set; }
        public int CustomerId { get; set; }
        public int ProjectId { get; set; }
        public int? ReportTemplateId { get; set; }

        #endregion Form Properties
    }
}
