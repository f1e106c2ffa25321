/*
 * Runs administrative database actions chosen by the last route segment: DeleteDatabase drops the
 * database and reloads configuration, and PatchDatabase patches it using the configured connection
 * string. Any other value performs the full setup. Every database call gets its login from
 * SqlLoginContext, which builds a fresh context from the Windows administrator credentials each
 * time it is read.
 */
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Business.Services;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using System.Security.Principal;
using System.Web.Http;
using CymeVik.Business.Config;

namespace CymeVik.Web.Services.Controllers
{

    public class SystemConfigurationActionController : ApiController
    {

        public const string DeleteDatabase = "DeleteDatabase";
        public const string PatchDatabase = "PatchDatabase";

        [CymeVikAuthorize(new[] { UserPermission.RemoteSystemAdmin }, Validate = false)]
        [Route("system/configure/{actionName}")]
        public void Post(string actionName)
        {
            if (actionName == DeleteDatabase)
            {
                ServiceLocator<IDatabaseServices>.Instance.DeleteDatabase(this.SqlLoginContext);
                SystemUtils.ReloadConfiguration();
                return;
            }
            if (actionName == PatchDatabase)
            {
                ServiceLocator<IDatabaseServices>.Instance.PatchDatabase(this.SqlLoginContext, CymeVik.Business.Config.ApplicationContext.CymeVikSettings.DbConnectionString);
                return;
            }

            // Full setup runs in this order: create the login, grant database permission and the
            // executor role, reload configuration, grant file permissions to the process's Windows
            // account, refresh the configuration status, reload again, and restart the
            // application.
            ServiceLocator<IDatabaseServices>.Instance.CreateDatabaseLogin(this.SqlLoginContext);
            ServiceLocator<IDatabaseServices>.Instance.GrantDatabasePermission(this.SqlLoginContext);
            ServiceLocator<IDatabaseServices>.Instance.GrantExecutorRole(this.SqlLoginContext);

            SystemUtils.ReloadConfiguration();

            WindowsIdentity wAccount = WindowsIdentity.GetCurrent();
            ServiceLocator<ISystemServices>.Instance.GrantFilePermissions(wAccount, this.SqlLoginContext);

            CymeVik.Business.Config.ApplicationContext.ConfigurationStatus.Refresh();

            SystemUtils.ReloadConfiguration();
            SystemUtils.RestartApplication();

        }

        /// <summary>
        /// Not cached: each read fetches the credentials again and returns a new context.
        /// </summary>
        public SqlLoginContext SqlLoginContext
        {
            get
            {
                var loginContext = SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
                return new SqlLoginContext(loginContext.Username, loginContext.Password, true);
            }
        }

    }
}
