using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    /// <summary>
    /// The Sessions api uses api/sessions to perform CRUD operations on the Session object.
    /// </summary>
	public class SessionsController : ApiController
	{
		/// <summary>
		/// Get a Session by sessionId
		/// </summary>
		/// <param name="sessionId"></param>
		/// <returns></returns>
		[CymeVikAuthorize(UserRole.ApiClient)]
		[Route("sessions/{sessionId}/")]
		public SessionModel Get(int sessionId)
		{
			var session = ServiceLocator<ISessionServices>.Instance.Get(sessionId);

			// A session with no remaining seconds is answered as not found, the same rule GetList
			// uses to leave it out.
			if (session.RemainingSeconds <= 0)
				throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());

			return new SessionModel(session);
		}

		/// <summary>
		/// Delete a Session by sessionId
		/// </summary>
		/// <param name="sessionId"></param>
		[CymeVikAuthorize(UserRole.ApiClient)]
		[Route("sessions/{sessionId}/")]
		public void Delete(int sessionId)
		{
			ServiceLocator<ISessionServices>.Instance.Delete(sessionId);
		}


		/// <summary>
		/// Update a Session
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="session"></param>
		[CymeVikAuthorize(UserRole.ApiClient)]
		[Route("sessions/{sessionId}/")]
        public void Put(int sessionId, SessionModel session)
		{
			// The id from the route replaces any id in the body, so the body cannot name a
			// different session.
			session.Id = sessionId;

			// A value equal to the timeout passes. With TimeoutSeconds 1200, 1200 is accepted and
			// 1201 is rejected before anything is saved.
			var sessionTimeout = ApplicationContext.CymeVikDbSettings.TimeoutSeconds;
			if (session.RemainingSeconds > sessionTimeout)
				throw new WebApiException(ErrorDefinition.Legacy.RemainingSecondsTooLong.ToError(sessionTimeout));

			var businessObject = session.ToBusinessObject();
			ServiceLocator<ISessionServices>.Instance.UpdateNew(businessObject);
		}

		/// <summary>
		/// Get all active sessions
		/// </summary>
		/// <returns></returns>
		[CymeVikAuthorize(UserRole.ApiClient)]
		[Route("sessions/")]
		public IEnumerable<SessionModel> GetList()
		{
			var sessions = ServiceLocator<ISessionServices>.Instance.GetList();
			// Only sessions with time left are returned. The filter runs when the result is
			// enumerated.
			return sessions.Where(v => v.RemainingSeconds > 0).Select(v => new SessionModel(v));
		}
	}
}
