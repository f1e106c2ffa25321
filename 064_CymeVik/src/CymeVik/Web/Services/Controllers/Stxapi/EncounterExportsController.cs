/*
 * Returns a rendered report for one encounter, fetched by customer, project and encounter id. The
 * report goes to ReportsController.GetResponse together with an optional media type and the
 * attachment flag.
 */
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Encounters;
using CymeVik.Business.Intervals;
using CymeVik.Business.Reports;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Http;
using CymeVik.Core.Value;
using CymeVik.Data;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class EncounterExportsController : ApiController
  {
    [CymeVikAuthorize(UserPermission.AccessOwnDataViewData, UserPermission.ManageChildCustomers, UserPermission.AccessAllDataViewData, UserPermission.AccessChildCustomerDataViewData)]
    [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/export")]
    public HttpResponseMessage GetEncounterExport(int customerId, int projectId, int subjectId, int encounterId,
      string type = null, bool attachment = false)
    {
      var report = ServiceLocator<IReportServices>.Instance.GetEncounterReport(customerId, projectId, encounterId);

      // The type is treated as a file extension, so type "pdf" becomes the name "a.pdf", whose
      // media type is looked up. With no type, null is passed on.
      var mediaType = type == null ? null : HttpUtils.GetMediaType("a." + type);
      return ReportsController.GetResponse(Request, report, mediaType, attachment);
    }
  }
}
