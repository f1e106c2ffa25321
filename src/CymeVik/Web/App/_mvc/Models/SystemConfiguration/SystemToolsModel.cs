/*
 * Parses a database connection string and keeps its configuration status for the system tools
 * page. It also works out which login the database will see.
 */
using System.Security.Principal;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class SystemToolsModel
    {
        public SqlServerConnectionStringManager ConnectionStringManager { get; private set; }
        public IDatabaseConfigurationStatus DatabaseConfigurationStatus { get; private set; }

        public string DatabaseLogin
        {
            get
            {
                // A SQL user id in the connection string takes priority. With no user id, the
                // connection uses the current Windows identity, so that name is shown instead.
                if (ConnectionStringManager.UserId != null)
                    return ConnectionStringManager.UserId;

                return WindowsIdentity.GetCurrent().Name;
            }
        }

        public SystemToolsModel(string dbConnectionString, IDatabaseConfigurationStatus databaseConfigurationStatus)
        {
            ConnectionStringManager = new SqlServerConnectionStringManager(dbConnectionString);
            DatabaseConfigurationStatus = databaseConfigurationStatus;
        }
    }
}
