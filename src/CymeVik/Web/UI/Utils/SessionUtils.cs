namespace CymeVik.Web.UI.Utils
{
    using System.Web;
    using CymeVik.Business.Sessions;

    public static class SessionUtils
    {
        public static SessionContext GetSessionContext()
        {
            if (HttpContext.Current != null)
            {
                var sessionCookie = HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                // Session contexts are kept by the numeric session id, which the session-state module also uses as the ASP.NET session id.
                int sessionId;
                return sessionCookie == null || !int.TryParse(sessionCookie.Value, out sessionId) ? null : SessionContextManager.Instance.GetSessionContext(sessionId);
            }
            return null;
        }
    }
}
