using CymeVik.Business.Customers;
using CymeVik.Business.Sessions;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services for the Session entity.  These services are Shared-mode aware and the caller can pass in an option SqlContext into most methods for transaction support.
  /// </summary>
  public interface ISessionServices
  {
    /// <summary>
    /// Creates a session for a user and optional/required subject.
    /// </summary>
    /// <returns>A session entity.</returns>
    Session Create(int customerId, int userId, int? subjectId, DateTime sessionStartTime, string ipAddress, int? authorizedProjectId, int? portalId, IEnumerable<CustomerValue> customers, SqlContext context = null);

    /// <summary>
    /// Deletes a session by its id.
    /// </summary>
    /// <param name="sessionId">The session id to delete.</param>
    /// <param name="context">The SqlContext to work under.</param>
    void Delete(int sessionId, SqlContext context = null);

    /// <summary>
    /// Deletes all sessions from the database.
    /// </summary>
    /// <param name="ignoreStandardPortalSessions">True to ignore sessions that are associated with the primary portal (i.e. delete the standard user's sessions) or False to delete them</param>
    /// <param name="context">The data access context to operate under.</param>
    void DeleteAllSessions(bool ignoreStandardPortalSessions, SqlContext context);

    /// <summary>
    /// Gets a session by its id. If needed, it updates the successful time and attempts with the result.
    /// </summary>
    /// <param name="sessionId">The session id to find.</param>
    /// <param name="context">The SqlContext to operate under.</param>
    /// <returns>A session.</returns>
    Session Get(int sessionId, SqlContext context = null);

    /// <summary>
    /// Gets ALL sessions from the database
    /// </summary>
    List<Session> GetList();

    /// <summary>
    /// Updates the ExpirationTime for a current session.
    /// </summary>
    /// <param name="sessionId">The session id to update.</param>
    /// <param name="remainingSeconds">The remaining number of seconds for session timeout.</param>
    /// <param name="context">The SqlContext to work under.</param>
    void UpdateExpiration(int sessionId, int remainingSeconds, SqlContext context = null);

    /// <summary>
    /// Saves a newly built Session. It runs under the given SqlContext.
    /// </summary>
    void UpdateNew(Session session, SqlContext sqlContext = null);
  }
}
