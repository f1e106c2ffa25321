/*
 * Wraps SessionDAO for creating, reading, updating and deleting sessions, and adds side effects
 * kept outside the database. Creation sets a timeout, deletion evicts the session from the Web API
 * session cache, and legacy updates touch the matching session context.
 */
namespace CymeVik.Web.UI.Services
{
    using System.Collections.Generic;
    using CymeVik.Business.Config;
    using CymeVik.Business.Portals;
    using CymeVik.Business.Security;
    using CymeVik.Business.Services;
    using CymeVik.Business.Sessions;
    using CymeVik.Business.Data.Dao.Security;
    using CymeVik.Web.UI.Core;
    using CymeVik.Web.UI.HttpModules;

    public class SessionServices : ISessionServices
    {
        public Session Create(int customerId, int userId, string ipAddress, Portal portal)
        {
            // portal may be null, in which case the session stores no portal id and no project id.
            var session = new Session(customerId, userId, 0, ipAddress, portal?.PortalId, portal?.ProjectId);		   
	        // The timeout is configured in minutes but stored as seconds; for example, 20 minutes
	        // gives 1200.
	        session.RemainingSeconds = ApplicationContext.CymeVikDbSettings.TimeoutMinutes * 60;
			SessionDAO.Insert(session);
            return session;
        }

        public void Delete(int sessionId)
        {
            SessionDAO.Delete(sessionId);
		  // Evicting the cached copy after the row is deleted keeps Web API lookups from still
		  // finding the session.
		  CymeVikWebApiCache.Instance.RemoveSessionFromCache(sessionId);
		}

        public Session Get(int sessionId)
        {
            return SessionDAO.Get(sessionId);
        }

        public List<Session> GetList()
        {
            return SessionDAO.GetList();
        }

        public void UpdateNew(Session session)
        {
            SessionDAO.Update(session);
        }

        public void UpdateLegacy(Session session)
        {
            SessionDAO.Update(session);
            
            //touch the session version if in legacy mode...
            var requestContext = PortalPageRequestContext.Current;
            if (requestContext != null)
            {
                // The context is looked up by the ASP.NET session id and the current request's
                // portal.
                var sessionContext = SessionContextManager.Instance.GetSessionContext(System.Web.HttpContext.Current.Session.SessionID, requestContext.Portal);
                if (sessionContext != null)
                {
                    sessionContext.Touch();
                }
            }
        }
    }
}
