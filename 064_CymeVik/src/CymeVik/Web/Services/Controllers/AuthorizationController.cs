/*
 * Web API controller for the authorization resource: Post signs a caller in and returns a token,
 * Put changes how long the caller's session stays alive, and Delete ends it. Post either checks
 * Windows admin credentials directly or does a normal login, optionally scoped to a portal. For a
 * normal login it records the client IP and stores the login result in the Web API cache under the
 * new session. Put and Delete never take a session id from the request; they act on the session of
 * the current principal.
 */
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.ServiceModel.Channels;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers
{
    public class AuthorizationController : ApiController
    {
        [Route("authorization")]
        [CymeVikAuthorize(UserRole.WebservicesUser)]
        public void Delete()
        {
            // The session to delete comes from the current principal, not from request input, so a
            // caller can only end its own session.
            ServiceLocator<Business.Services.ISessionServices>.Instance.Delete(CymeVikPrincipal.Current.Session.SessionId);
        }

        [Route("authorization")]
        [CymeVikAuthorize(false, false)]
        [AllowInvalidConfiguration(true)]
        public AuthorizationModel Post(AuthorizationPostModel model)
        {
            // Username and password are taken from the POST body only; a POST without a body signs in no one.
            model = model ?? new AuthorizationPostModel();

            // The Windows admin path skips the portal lookup, the IP capture and the login cache;
            // its token comes straight from the credential check.
            if (model.WindowsAdmin)
            {
                return AuthorizeWindowsAdmin(model);
            }

            var portal = (Portal) null;
            // The portal code is optional, and an empty code passes a null portal to Login. A code
            // that matches no portal fails with not-found rather than logging in without a portal.
            if (!string.IsNullOrEmpty(model.PortalCode))
            {
                portal = ServiceLocator<Business.Services.IPortalServices>.Instance.GetByCode(model.PortalCode);
                if (portal == null)
                {
                    throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
                }
            }

            var ipAddress = GetIpAddress(Request);
            // The IP address may be null when neither host property is present, and it is passed
            // to Login as is.
            var webServiceUser = ServiceLocator<Business.Services.IAuthenticationServices>.Instance.Login(model.Username, model.Password, ipAddress, true, model.ReferenceId, portal, true);
            if (webServiceUser.Error != null)
            {
                throw new WebApiException(webServiceUser.Error);
            }

            // The subject's login result, when present, takes precedence over the user's own, and
            // only that one is cached for the session.
            var loginResult = webServiceUser.SubjectLoginResult ?? webServiceUser.LoginResult;
            CymeVikWebApiCache.Instance.SetLoginResult(webServiceUser.Session, loginResult);
            // The returned token is derived from the session id alone.
            return new AuthorizationModel(WebApiUtils.GetAuthorizationToken(webServiceUser.Session.SessionId));
        }

        [Route("authorization/{remainingSeconds?}")]
        [CymeVikAuthorize(true, false, UserRole.WebservicesUser)]
        public void Put(int remainingSeconds)
        {
            var timeoutSeconds = ApplicationContext.CymeVikDbSettings.TimeoutSeconds;
            // Only an upper bound is checked, and a value equal to the timeout is accepted. For
            // example, with a timeout of 1800, 3600 is rejected while 1800 passes.
            if (remainingSeconds > timeoutSeconds)
            {
                throw new WebApiException(ErrorDefinition.Legacy.RemainingSecondsTooLong.ToError(timeoutSeconds));
            }

            var session = CymeVikPrincipal.Current.Session;
            // With no session on the principal, the call returns without changing anything or
            // reporting an error.
            if (session != null)
            {
                session.RemainingSeconds = remainingSeconds;
                ServiceLocator<Business.Services.ISessionServices>.Instance.UpdateNew(session);
                // This runs after the stored session is updated and also refreshes the ASP.NET
                // session.
                UpdateAspNetSession();
            }
        }

        private static AuthorizationModel AuthorizeWindowsAdmin(AuthorizationPostModel model)
        {
            var authorizationToken = SecurityUtils.VerifyWindowsAdminCredentialsAndGetAuthorizationToken(model.Username, model.Password);

            return new AuthorizationModel(authorizationToken);
        }

        private static string GetIpAddress(HttpRequestMessage request)
        {
            string ipAddress = null;
            // An ASP.NET host exposes the client through MS_HttpContext, and a WCF-based self host
            // through the remote endpoint property. The first key found wins, and null is returned
            // when neither is present.
            if (request.Properties.ContainsKey("MS_HttpContext"))
            {
                ipAddress = ((System.Web.HttpContextWrapper)request.Properties["MS_HttpContext"]).Request.UserHostAddress;
            }
            else if (request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
            {
                var prop = (RemoteEndpointMessageProperty)request.Properties[RemoteEndpointMessageProperty.Name];
                ipAddress = prop.Address;
            }
            return ipAddress;
        }

        private AuthorizationPostModel GetModelFromQuerystring()
        {
            var queryStringCollection = Request.RequestUri.ParseQueryString();
            var ret = new AuthorizationPostModel();
            foreach (string key in queryStringCollection.Keys)
            {
                var value = queryStringCollection[key];
                switch (key.ToLower())
                {
                    case "portalcode":
                        ret.PortalCode = value;
                        break;
                    case "referenceid":
                        ret.ReferenceId = value;
                        break;
                    case "username":
                        ret.Username = value;
                        break;
                    case "password":
                        ret.Password = value;
                        break;
                }
            }

            return ret;
        }

        private static void UpdateAspNetSession()
        {
            var sessionContext = SessionUtils.GetSessionContext();
            // When there is no session context, nothing is touched and no error is raised.
            sessionContext?.Touch();
        }
    }
}
