using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Services
{
    public class SessionServices : ISessionServices
    {
        #region Public Methods and Operators

        /// <summary>
        /// The timeout is resolved before the Session object is built, because it is passed in the
        /// constructor. The object is created with session id 0.
        /// </summary>
        public Session Create(int customerId, int userId, int? subjectId, DateTime sessionStartTime, string ipAddress, int? authorizedProjectId, int? portalId, IEnumerable<CustomerValue> customers, SqlContext context)
        {
            int timeoutMinutes = GetSessionTimeoutMinutes(customerId, userId, portalId, customers, context);

            var result = new Session(0, userId, customerId, subjectId, sessionStartTime, timeoutMinutes, DateTime.MinValue, DateTime.MinValue, ipAddress, authorizedProjectId, portalId);

            SessionDAO.Insert(result, context);

            return result;
        }

        /// <summary>Deletes the session with the specified session Id.</summary>
        /// <param name="sessionId">The identifier of the session to delete.</param>
        /// <param name="context">The context.</param>
        public void Delete(int sessionId, SqlContext context)
        {
            SessionDAO.Delete(sessionId, context);
            // The web API cache entry is removed after the database row, so a cached copy of a
            // deleted session is not kept.
            CymeVikWebApiCache.Instance.RemoveSessionFromCache(sessionId);
        }

        /// <summary>Deletes all sessions.</summary>
        /// <param name="ignoreStandardPortalSessions">Will skip sessions that are tied to performing registrations in CymeVik.  Those would be sessions that have a portal defined.</param>
        /// <param name="context">Sql Context used.</param>
        public void DeleteAllSessions(bool ignoreStandardPortalSessions, SqlContext context)
        {
            using (var copyContext = new SqlContext(context, false))
            {
                var allSessions = SessionDAO.GetList(true, copyContext);

                foreach (var session in allSessions)
                {
                    if (ignoreStandardPortalSessions)
                    {
                        // When ignoreStandardPortalSessions is true, sessions with a PortalId are
                        // kept and all others are deleted.
                        if (session.PortalId != null)
                        {
                            continue;
                        }
                    }
                    Delete(session.SessionId, copyContext);
                }
            }
        }

        public Session Get(int sessionId, SqlContext context)
        {
            return SessionDAO.Get(sessionId, context);
        }

        public List<Session> GetList()
        {
            return SessionDAO.GetList(false, null);
        }

        /// <summary>
        /// Calculates the Session Timeout value for a customer.
        /// </summary>
        /// <param name="customerId">The customer.</param>
        /// <param name="userId">The user associated with the session.</param>
        /// <param name="portalId">The portal used to get the customer's session timeout value. Null for standard portal.</param>
        /// <param name="customers">The customer values.</param>
        /// <param name="sqlContext">The sql context object.</param>
        /// <returns>The session timeout in minutes</returns>
        internal static int GetSessionTimeoutMinutes(int customerId, int userId, int? portalId, IEnumerable<CustomerValue> customers, SqlContext sqlContext)
        {
            // A timeout set on the user overrides every customer setting.
            var userSessionTimeout = ServiceLocator<IUserServices>.Instance.GetSessionTimeoutMinutes(userId, sqlContext);
            if (userSessionTimeout != null)
            {
                return userSessionTimeout.Value;
            }

            // A customers list supplied by the caller is used as given, without looking anything
            // up.
            if (customers == null)
            {
                if (portalId == null)
                {
                    // Standard portal, we need to find the smallest session timout because users may belong to multiple customers.
                    var customerList = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId, sqlContext);
                    customers = ServiceLocator<ICacheServices>.Instance.GetCustomerValues(customerList.Select(c => c.EntityId));
                }
                else
                {
                    // Inside a portal, only the session's own customer decides the timeout.
                    var customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId); // Within customer portal
                    customers = new[] {customer};
                }
            }

            // A null customer, or one with no SessionTimeoutMinutes, counts as 30, and the
            // smallest value wins. For example, values 20, null and 45 give min(20, 30, 45) = 20.
            // An empty customers sequence makes Min throw InvalidOperationException.
            var sessionTimeouts = customers.Select(customer => customer?.SessionTimeoutMinutes ?? 30);
            return sessionTimeouts.Min();
        }

        public void UpdateExpiration(int sessionId, int remainingSeconds, SqlContext context)
        {
            SessionDAO.UpdateExpiration(sessionId, remainingSeconds, context);
            // The in-memory session context is touched only if one exists for this id.
            CymeVik.Business.Sessions.SessionContextManager.Instance.GetSessionContext(sessionId)?.Touch();
        }

        public void UpdateNew(Session session, SqlContext sqlContext)
        {
            SessionDAO.Update(session, sqlContext);
        }


        #endregion
    }
}
