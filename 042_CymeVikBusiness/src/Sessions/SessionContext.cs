/*
 * Holds the per-session state for one session id within one portal: a bag of session variables,
 * static objects, and the last access time. The key joins the session id and portal name, and the
 * session manager uses it to store and find contexts. Expiry is decided from the last access time,
 * with a longer window for Windows admin authorization contexts. Instances sort by last access,
 * oldest first.
 */
using System;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;

using System.Web;
using System.Web.SessionState;

using Cas.Authorization;

namespace CymeVik.Business.Sessions
{
    public sealed class SessionContext : IComparable
    {
        public const int OrphanedSessionTimeoutMinutes = 5;

        /// <summary>
        /// LastAccessTime starts at DateTime.MinValue, so the context reads as expired until Touch
        /// is called.
        /// </summary>
        public SessionContext(string sessionId, Portal portal, HttpStaticObjectsCollection staticObjects)
        {
            this.Portal = portal;
            SessionVariables = new SessionStateItemCollection();
            this.SessionId = sessionId;
            this.StaticObjects = staticObjects;

        }

        public IAuthorizationContext AuthorizationContext
        {
            // The indexer yields null when nothing is stored under this key. A stored value of
            // another type makes the cast throw InvalidCastException.
            get { return (IAuthorizationContext)SessionVariables[SessionCacheKey.AuthorizationContext.ToString()]; }
        }

        public string Key
        {
            get { return SessionContext.CreateKey(SessionId, Portal); }
        }

        public System.Web.SessionState.SessionStateItemCollection SessionVariables { get; set; }

        public System.Web.HttpStaticObjectsCollection StaticObjects { get; set; }

        public DateTime LastAccessTime { get; set; }

        public Portal Portal { get; private set; }

        public string SessionId { get; private set; }

        public bool Expired
        {
            get
            {
                // Admin contexts allow 60 minutes of idle time and skip the five-minute check
                // below. If the last access was at 10:00, then at 10:06 an admin context is still
                // live while any other context is expired.
                if (AuthorizationContext != null && AuthorizationContext.IsWindowsAdminContext)
                    return LastAccessTime.AddMinutes(60) < DateTime.Now;

                if (LastAccessTime.AddMinutes(OrphanedSessionTimeoutMinutes) < DateTime.Now)
                    return true;

                return false;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Casts without a check, so any argument that is not a SessionContext throws. Ordering is
        /// ascending by LastAccessTime.
        /// </summary>
        public int CompareTo(object compareObject)
        {
            SessionContext otherSessionContext = (SessionContext)compareObject;

            return LastAccessTime.CompareTo(otherSessionContext.LastAccessTime);
        }

        #endregion

        public static string CreateKey(string sessionId, Portal portal)
        {
            // With session "abc" and portal "Main" the key is "abc : Main". A null portal gives
            // just "abc".
            var portalName = portal == null ? "" : " : " + portal.Name;
            var key = sessionId + portalName;
            return key;
        }

        public override string ToString()
        {
            return CreateKey(SessionId, Portal);
        }

        /// <summary>
        /// Mark the time of last access.
        /// </summary>
        public void Touch()
        {
            LastAccessTime = DateTime.Now;
        }
    }
}
