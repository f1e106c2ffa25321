/*
 * Exposes an authorized GET for one account's settings under a customer; the action returns a
 * freshly constructed AccountSettingsModel.
 */
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Customers;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Data;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;


namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class AccountSettingsController : ApiController
  {
    [CymeVikAuthorize(UserPermission.ManageOwnAccountSettings, UserPermission.ManageAllAccountSettings, UserPermission.ManageAccountSettingsForChildUsers)]
    [Route("customers/{customerId:int}/accounts/{userId:int}/settings")]
    public AccountSettingsModel Get(int customerId, int userId)
    {
      return new AccountSettingsModel();
    }
  }
}
