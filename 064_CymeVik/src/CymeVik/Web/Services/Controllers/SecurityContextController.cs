using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// The UserSecurityContext api to get a user's security context
    /// </summary>
	public class SecurityContextController : ApiController
	{
		/// <summary>
		///  Get the current user's security context
		/// </summary>
		/// <returns></returns>
		public UserSecurityContextModel Get()
		{
            // Portal stays null when the session has no portal id, and the cache lookup is then
            // made with a null portal.
            Portal portal = null;

			// The session and user id both come from the current principal.
			var session = CymeVikPrincipal.Current.Session;
			if (session.PortalId.HasValue)
				portal = ServiceLocator<IPortalServices>.Instance.Get(session.PortalId.Value, false, null);

			return new UserSecurityContextModel(
				CymeVikWebApiCache.Instance.GetUserSecurityContext(
					session.SessionId,
					portal,
					CymeVikPrincipal.Current.UserId
				));
		}
	}
}
