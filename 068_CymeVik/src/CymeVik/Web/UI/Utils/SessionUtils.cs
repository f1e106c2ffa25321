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
                return sessionCookie == null ? null : SessionContextManager.Instance.GetSessionContext(sessionCookie.Value, null);
            }
            return null;
        }
    }
}
