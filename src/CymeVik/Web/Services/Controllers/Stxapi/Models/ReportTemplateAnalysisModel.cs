/*
 * Holds a list of error models returned for a report template.
 */
using System.Collections.Generic;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateAnalysisModel
    {
#       region Properties
        public IEnumerable<ErrorModel> Errors { get; set; }
#       endregion Properties
    }
}
