/*
 * Lists the variable groups attached to one interval as IntervalVariableGroupModel objects. The
 * attribute validates the route's composite key but not permissions, so GetList itself checks
 * Configure access on variable groups for the customer and project before querying.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Intervals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class IntervalVariableGroupsController : ApiController
  {
    [CymeVikAuthorize2(
        AuthorizeThread = true, AllowAuthorizeToFail = true,
        ValidateCompositeKey = true, ValidatePermission = false)]
    [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}/variable-groups")]
    public IEnumerable<IntervalVariableGroupModel> GetList(int customerId, int projectId, int intervalId)
    {
      ValidatePermission(customerId, projectId);

      // The lookup uses only intervalId; customerId and projectId serve the key and permission
      // checks. The projection is deferred until the response is enumerated.
      return ServiceLocator<IIntervalServices>.Instance.GetIntervalVariableGroups(intervalId).Select(
        v => new IntervalVariableGroupModel(v));
    }

    private void ValidatePermission(int customerId, int projectId)
    {
      var key = new SignificantEntityKey { CustomerId = customerId, ProjectId = projectId };
      var permission = new Permission { Entity = EntityType.VariableGroup, AccessLevel = AccessLevel.Configure };
      ControllerUtils.ValidateHybridAccess(this, key, permission);
    }
  }
}
