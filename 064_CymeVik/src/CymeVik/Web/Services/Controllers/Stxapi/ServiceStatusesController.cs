/*
 * Reports service status to any caller, with more detail for authenticated callers. Callers who
 * authenticate and pass the HasAnyAccess check for the batch-job and configuration permissions get
 * a SystemStatusPrivateModel built from the application and database settings plus batch job run
 * statistics. Every other caller gets an empty SystemStatusModel.
 */
using System.Web.Http;
using System.Web.Http.Results;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Utils;
using OkResult = System.Web.Http.Results.OkResult;
using CymeVik.Web.UI.Security;
using CymeVik.Business.Services;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ServiceStatusesController : ApiController
    {
        /// <summary>
        /// Security, thread authorization and validation are off on the attribute, so
        /// authentication is attempted by hand below, and a failure only reduces what the response
        /// contains.
        /// </summary>
        [CymeVikAuthorize(Secure = false, AuthorizeThread = false, Validate = false)]
        [Route("service-statuses")]
        public SystemStatusModel Get()
        {
            // Because of the &&, the principal's security context is read only after Authenticate
            // returns true.
            if (WebApiUtils.Authenticate(Request) && CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(false, true, true, default(int?), default(int?), default(int?), default(int?), default(int?), UserPermission.BatchJobProcess, UserPermission.AdministerApplicationConfiguration))
            {
                var jobRunStatistics = ServiceLocator<IBatchServices>.Instance.GetJobRunStatistics();
                return SystemStatusPrivateModel.Create(ApplicationContext.CymeVikSettings, ApplicationContext.CymeVikDbSettings, jobRunStatistics);
            }

            return new SystemStatusModel();
        }
    }
}
