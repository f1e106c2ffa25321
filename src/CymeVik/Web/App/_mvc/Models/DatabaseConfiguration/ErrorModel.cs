/*
 * Holds the application settings and the database configuration status together for a database
 * error view. The constructor stores both without checking them.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.App._mvc.Models.DatabaseConfiguration
{
    public class ErrorModel
    {
        public CymeVikSettings Settings { get; private set; }
        public IDatabaseConfigurationStatus Status { get; private set; }

        public ErrorModel(CymeVikSettings settings, IDatabaseConfigurationStatus status)
        {
            Settings = settings;
            Status = status;
        }
    }
}
