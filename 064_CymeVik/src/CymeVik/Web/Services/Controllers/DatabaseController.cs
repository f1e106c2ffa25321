/*
 * Exposes delete, create and patch operations on the application database under one route. Each is
 * gated by the application-settings permission with validation turned off, and each stays
 * reachable while configuration is invalid. Every call builds its SQL login from the Windows
 * administrator credentials, and create and patch also pass the configured connection string.
 */
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.Services.Controllers
{
    [AllowInvalidConfiguration(true)]
    public class DatabaseController : ApiController
    {
        [Route("system/database/")]
        [CymeVikAuthorize(UserPermission.MaintainApplicationSettings, Validate = false)]
        public void Delete()
        {
            ServiceLocator<IDatabaseServices>.Instance.DeleteDatabase(SqlLoginContext);
        }

        [Route("system/database/")]
        [CymeVikAuthorize(UserPermission.MaintainApplicationSettings, Validate = false)]
        public void Post(bool? asynchronous = true)
        {
            ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.Refresh();
            // A missing query value counts as true, so only an explicit false makes creation
            // synchronous.
            bool safeAsynchronous = asynchronous == null || asynchronous.Value;

            ServiceLocator<IDatabaseServices>.Instance.CreateDatabase(SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString, safeAsynchronous);
        }

        [Route("system/database/")]
        [CymeVikAuthorize(UserPermission.MaintainApplicationSettings, Validate = false)]
        public void Put()
        {
            ServiceLocator<IDatabaseServices>.Instance.PatchDatabase(SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString);
        }

        /// <summary>
        /// Built anew on every read rather than cached, so each request uses the administrator
        /// credentials as they are at that moment.
        /// </summary>
        public SqlLoginContext SqlLoginContext
        {
            get
            {
                var windowsAdminContext = SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
                return new SqlLoginContext(windowsAdminContext.Username, windowsAdminContext.Password, true);
            }
        }
    }
}
