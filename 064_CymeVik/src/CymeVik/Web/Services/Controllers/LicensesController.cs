/*
 * Decodes a license key from the URL into a LicenseModel and, only for a valid license, asks
 * ILicenseServices whether that key is in use.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
    public class LicensesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Administrator, Validate = false)]
        [Route("licenses/{*key}")]
        public LicenseModel Get(string key)
        {
            var license = CymeVikLicense.CreateFromLicenseKey(key);
            var rtn = new LicenseModel(license);

            if (license.IsValid)
            {
                rtn.IsInUse = ServiceLocator<ILicenseServices>.Instance.IsInUse(key);
            }
            return rtn;
        }
    }
}
