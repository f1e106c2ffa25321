/*
 * Lists the executable data-entry scripts of a project, or of one interval within it, as
 * DataEntryScriptModel objects. Authorization runs in two stages. The attribute validates the
 * route's composite key but skips the permission check, so GetList calls ValidatePermission itself
 * before querying the data-entry service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business;
using CymeVik.Business.DataEntry;
using CymeVik.Business.Intervals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class DataEntryScriptsController : ApiController
  {


    [CymeVikAuthorize2(
        AuthorizeThread = true, AllowAuthorizeToFail = true,
        ValidateCompositeKey = true, ValidatePermission = false)]
    [Route("customers/{customerId:int}/projects/{projectId:int}/data-entry-scripts")]
    [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}/data-entry-scripts")]
    public IEnumerable<DataEntryScriptModel> GetList(int customerId, int projectId, int? intervalId = null)
    {
      ValidatePermission(customerId, projectId);

      // Without an interval id the whole project's scripts are fetched, with the false flag passed
      // through unchanged; with one, only that interval's scripts are fetched. The Select is
      // deferred, so the models are built while the response is enumerated.
      return (
        intervalId == null
          ? ServiceLocator<IDataEntryServices>.Instance.GetAllExecutableExpressionsForProject(customerId, projectId, false)
          : ServiceLocator<IDataEntryServices>.Instance.GetAllExecutableExpressionsForInterval(customerId, projectId, (int) intervalId)
      ).Select(s => new DataEntryScriptModel(projectId, intervalId, s));
    }

    private void ValidatePermission(int customerId, int projectId)
    {
      var key = new SignificantEntityKey { CustomerId = customerId, ProjectId = projectId };
      // Callers need Configure access on variables for the customer and project named in the key.
      var permission = new Permission { Entity = EntityType.Variable, AccessLevel = AccessLevel.Configure };
      ControllerUtils.ValidateHybridAccess(this, key, permission);
    }
  }
}
