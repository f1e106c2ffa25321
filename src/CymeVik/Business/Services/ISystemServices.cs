using CymeVik.Business.Config;
using CymeVik.Common.Core.Db;
using CymeVik.Data.Core;
using System;
using System.Security.Principal;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// System-wide settings and upkeep.
  /// </summary>
  public interface ISystemServices
  {
    /// <summary>
    /// Loads the system settings.
    /// </summary>
    CymeVikSettings GetSystemSettings();

    /// <summary>
    /// Gets the DB server time.
    /// </summary>
    /// <param name="context">The SqlContext.</param>
    /// <returns>Time in Database server.</returns>
    DateTime GetDatabaseTime(SqlContext context);

    /// <summary>
    /// Returns a list of all the Database nodes configured for this system.
    /// </summary>
    CymeVikDbSettings GetDbSettings();

    /// <summary>
    /// id1 to id4 are optional extra ids stored with the activity entry.
    /// </summary>
    void RecordUserActivity(int userId, int customerId, int projectId, string description, int? id1 = null, int? id2 = null, int? id3 = null, int? id4 = null);

    /// <summary>
    /// Grants file permissions to the given Windows identity.
    /// </summary>
    void GrantFilePermissions(WindowsIdentity identity, LoginContext context);

    /// <summary>
    /// Counterpart of GrantFilePermissions.
    /// </summary>
    void RemoveFilePermissions(WindowsIdentity identity, LoginContext context);

    /// <summary>
    /// Tests the current Smtp settings configured in the administration.
    /// </summary>
    string TestSmtpSettings(string server, string domain, string username, string password, int port, bool enableSsl);
  }
}
