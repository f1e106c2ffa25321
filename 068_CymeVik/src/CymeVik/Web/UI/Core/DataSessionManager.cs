/*
 * Adds a typed PageCache slot, stored in session under the PageCache key next to SessionManager's
 * own entries.
 */
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core
{
    public class DataSessionManager<TCacheType> : SessionManager
    {
        public TCacheType PageCache
        {
            get { return (TCacheType) Session["PageCache"]; }
            set { Session["PageCache"] = value; }
        }
    }
}
