#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel.Channels;
using System.Web;
using System.Web.Http;
using CymeVik.Business.Core;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Portals;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;

#endregion Namespaces

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    /// <summary>
    /// Issues, extends and ends portal sessions.
    /// </summary>
    [RouteBase("api")]
    public class ApiAuthorizationController : ApiController
    {
        // DELETE: authorization
        [CymeVikAuthorize(UserPermission.AdministratorAccess)]
        [Route("authorization")]
        public void Delete()
        {
            // Ends only the caller's current session.
            ServiceLocator<ISessionServices>.Instance.Delete(CymeVikPrincipal.Current.Session.SessionId);
        }


        // POST: authorization
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("authorization")]
        public ApiAuthorizationModel Post(ApiAuthorizationPostModel model)
        {
            // Checked first so a locked application refuses logins before any lookup.
            SystemUtils.ThrowIfApplicationLocked();

            // Legacy clients may send credentials in the query string instead of the body.
            model = model ?? GetModelFromQuerystring();

            // Portal code is required. If it wasn't for legacy clients, we could make it required in the method signature.
            if (String.IsNullOrEmpty(model.PortalCode))
                throw new Exception("This endpoint only used to log into a portal. Therefore Portal Code is required.");

            // Logins are always scoped to a portal found by its code; an unknown code reports not
            // found.
            var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(model.PortalCode);
            if (portal == null)
                throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());

            // The client address is passed to the login service; it may be null when neither host
            // property is present.
            var ipAddress = GetIpAddress(Request);
            var hardwarePinId = Guid.Empty;                         // These will come in the method signature whenever we implement the feature that needs them
            string hardwarePinHardwareSerialCode = null;            // ex: .../hardwares/{serialCode}/ / authorization
            var validatePortalLoginPolicy = true;                   // ex: .../portals/{portalId}/ / authorization
            var validatePortalCode = true;                          // ex: .../portals/{portalCode}/ / authorization
            var projectCode = (int?)portal.ProjectId;               // In the future, this will be provided when using this endpoint .../projects/{projectCode}/authorization

            // Portal login policy and portal code checks are always on here, and the project is
            // the portal's own.
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(model.Username, model.Password, ipAddress, hardwarePinId, hardwarePinHardwareSerialCode, false, validatePortalLoginPolicy, portal, model.ReferenceId, projectCode, validatePortalCode);

            if (!loginAttempt.Success)
            {
                // When the only failures are password-change errors, one error carrying the user
                // id is returned so the client can lead the user to change it.
                if (loginAttempt.Errors.All(e => e.ErrorDefinition == ErrorDefinition.Legacy.PasswordNeedsToChange))
                    throw new WebApiException(new[] {ErrorDefinition.Legacy.PasswordNeedsToChange.ToError(loginAttempt.UserId.GetValueOrDefault())});

                throw new WebApiException(loginAttempt.Errors.ToList());
            }

            // Get the element that contains the roleassignments. It can be either the Subject of a COmponent, or a normal LoginResult.
            var result = loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult;

            // Cache the Login results that we'll need
            // This may seem strange, but the .NET framework makes this the easiest path since all we have 
            // is a Session object here. So we look up the Login Results that we need from the context of just having 
            // the session object.
            CymeVikWebApiCache.Instance.SetLoginResult(loginAttempt.Session, result);

            // Exhibit the Authorization Header Value for the frontedn UI
            return new ApiAuthorizationModel(WebApiUtils.GetAuthorizationToken(loginAttempt.Session.SessionId));
        }


        // PUT: authorization{/remainingSeconds?}
        [CymeVikAuthorize(UserPermission.AdministratorAccess)]
        [Route("authorization/{remainingSeconds?}")]
        public void Put(int remainingSeconds)
        {
            // Extends or shortens the current session to the given seconds.
            var session = CymeVikPrincipal.Current.Session;

            if (session == null)
                return;                                        // Guest

            // Example: a 20 minute timeout allows at most 1200 seconds.
            var maxRemainingSeconds = session.TimeoutMinutes * 60;

            if (remainingSeconds > maxRemainingSeconds)
                throw new WebApiException(ErrorDefinition.Legacy.RemainingSecondsTooLong.ToError(maxRemainingSeconds));

            ServiceLocator<ISessionServices>.Instance.UpdateExpiration(session.SessionId, remainingSeconds);
        }


        // Private Methods...........

        public static string GetIpAddress(HttpRequestMessage request)
        {
            // Web hosting exposes the HTTP context; self hosting exposes the WCF remote endpoint
            // instead.
            if (request.Properties.ContainsKey("MS_HttpContext"))
                return ((HttpContextWrapper)request.Properties["MS_HttpContext"]).Request.UserHostAddress;	// Web Hosted

            // Self Host
            if (request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
                return ((RemoteEndpointMessageProperty)request.Properties[RemoteEndpointMessageProperty.Name]).Address;

            return null;
        }


        /// <summary>
        /// Reads only the four known keys, case-insensitively; other keys are ignored and absent
        /// ones stay null.
        /// </summary>
        private ApiAuthorizationPostModel GetModelFromQuerystring()
        {
            var query = Request.RequestUri.ParseQueryString();
            var model = new ApiAuthorizationPostModel();

            foreach (var key in query.Keys.OfType<string>())
            {
                var value = query[key];
                switch (key.ToLower())
                {
                    case "portalcode":
                        model.PortalCode = value;
                        break;
                    case "referenceid":
                        model.ReferenceId = value;
                        break;
                    case "username":
                        model.Username = value;
                        break;
                    case "password":
                        model.Password = value;
                        break;
                }
            }
            return model;
        }
    }
}
