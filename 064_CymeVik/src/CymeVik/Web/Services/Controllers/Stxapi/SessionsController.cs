/*
 * Exposes session routes. Delete, read one and list all go through ISessionServices and require
 * EditCustomers. Update needs only ViewCustomers, but it never loads a session by id. It takes the
 * current principal's session, checks that the route id matches it, and copies the model's
 * updatable properties onto it. It then saves it with UpdateNew. Every result is wrapped in a
 * SessionModel.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SessionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("sessions/{sessionId:int}/")]
        public void Delete(int sessionId)
        {
            ServiceLocator<ISessionServices>.Instance.Delete(sessionId);
        }

        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("sessions/{sessionId:int}")]
        public SessionModel Get(int sessionId)
        {
            var session = ServiceLocator<ISessionServices>.Instance.Get(sessionId);
            // A missing session becomes a ResourceNotFound error instead of a null response body.
            if (session == null)
            {
                throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
            }
            return new SessionModel(session);
        }

        [CymeVikAuthorize(UserPermission.EditCustomers)]
        [Route("sessions")]
        public IEnumerable<SessionModel> GetList()
        {
            var sessions = ServiceLocator<ISessionServices>.Instance.GetList();
            // Projection is lazy; the service's sessions are turned into models only as the
            // response enumerates them.
            return (sessions.Select(v => new SessionModel(v)));
        }

        [CymeVikAuthorize(UserPermission.ViewCustomers)]
        [Route("sessions/{sessionId:int}/")]
        public SessionModel Put(int sessionId, SessionModel model)
        {
            // The session edited is always the caller's own; the sessionId argument is only
            // compared against it.
            var session = CymeVikPrincipal.Current.Session;
            ValidatePut(sessionId, session);

            // Only the properties the model marks as updatable are copied, so the rest of the
            // current session is left as loaded.
            model.SetUpdateablePropertiesOnBusinessObject(session);
            ServiceLocator<ISessionServices>.Instance.UpdateNew(session);
            
            return new SessionModel(session);
        }
        
        /// <summary>
        /// Throws NotAuthorizedException naming this controller and the Put action when the route
        /// id is not the current session's id.
        /// </summary>
        private void ValidatePut(int sessionId, Business.Sessions.Session session)
        {
            // If we are not dealing with the current session, do not allow the put.
            if (sessionId != session.SessionId)
            {
                throw new NotAuthorizedException(this.GetFullName(), "Put", "only the current session can be updated", UserPermission.ViewCustomers);
            }
        }
    }
}
