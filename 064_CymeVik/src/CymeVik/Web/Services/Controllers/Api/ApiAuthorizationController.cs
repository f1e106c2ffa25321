using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Linq;
using System.Net.Http;
using System.ServiceModel.Channels;
using System.Web;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// Allows a user to get an authorization token and end their session.
    /// </summary>
    [RouteBase("api")]
    public class ApiAuthorizationController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Closes the session.
        /// </summary>
        [CymeVikAuthorize(new[] { UserRole.Subject })]
        [System.Web.Http.Route("authorization")]
        public void Delete()
        {
            // Only the caller's own session is closed; no session id is taken from the request.
            var sessionId = CymeVikPrincipal.Current.Session.SessionId;
            ServiceLocator<ISessionServices>.Instance.Delete(sessionId);
        }

        /// <summary>
        /// Creates a valid session.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>An authorize token or an error.</returns>
        [CymeVikAuthorize(false, false, new UserRole[] { })]
        [System.Web.Http.Route("authorization")]
        public ApiAuthorizationModel Post(ApiAuthorizationPostModel model)
        {
            // When no body binds to a model, the fields come from the query string instead. A
            // bound body means the query string is ignored entirely.
            model = model ?? GetModelFromQuerystring(); //Querystring from SAML.

            Portal portal = null;
            // Without a portal code, login proceeds with a null portal. An unknown code fails with
            // ResourceNotFound instead of falling back to no portal.
            if (!string.IsNullOrEmpty(model.PortalCode))
            {
                portal = ServiceLocator<IPortalServices>.Instance.GetByCode(model.PortalCode);
                if (portal == null)
                {
                    throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
                }
            }

            var ipAddress = GetIpAddress(this.Request);
            // ipAddress is null when neither host property is present on the request.
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(model.Username, model.Password, ipAddress, true, model.ReferenceId, portal, validateMFA : true);

            //Validate results...
            if (loginAttempt.Error != null)
            {
                throw new WebApiException(loginAttempt.Error);
            }

            //Cache the result...and return the authorization token..
            LoginResult loginResult = loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult;
            // The subject login result takes precedence over the general one. This cached entry is
            // what the authorization context endpoint reads back.
            CymeVikWebApiCache.Instance.SetLoginResult(loginAttempt.Session, loginResult);

            // The token is built from the session id alone.
            return new ApiAuthorizationModel(WebApiUtils.GetAuthorizationToken(loginAttempt.Session.SessionId));
        }

        /// <summary>
        /// Touches the specified session to extend the session.
        /// </summary>
        /// <param name="remainingSeconds">The remaining seconds.</param>
        [CymeVikAuthorize(new[] { UserRole.Subject })]
        [System.Web.Http.Route("authorization/{remainingSeconds?}")] //This enables legacy client support of passing it in the URI instead of the body...
        public void Put(int remainingSeconds)
        {
            var timeoutSeconds = ApplicationContext.CymeVikDbSettings.TimeoutSeconds;
            // Only the upper bound is enforced. With TimeoutSeconds 1200, a value of 1200 is
            // accepted and 1201 is rejected.
            if (remainingSeconds > timeoutSeconds)
            {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.RemainingSecondsTooLong.ToError(timeoutSeconds));
            }

            //Update the database...
            var session = CymeVikPrincipal.Current.Session;
            session.RemainingSeconds = (int)remainingSeconds;
            ServiceLocator<ISessionServices>.Instance.UpdateNew(session);
            return;
        }

        /// <summary>
        /// Gets the IP address of the client making the request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The client IP address, or null if it cannot be determined.</returns>
        public static string GetIpAddress(HttpRequestMessage request)
        {
            // Under ASP.NET hosting the request carries MS_HttpContext. Other hosts may carry a
            // RemoteEndpointMessageProperty instead.
            if (request.Properties.ContainsKey("MS_HttpContext"))
            {
                return ((HttpContextWrapper)request.Properties["MS_HttpContext"]).Request.UserHostAddress;
            }
            else if (request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
            {
                return ((RemoteEndpointMessageProperty)request.Properties[RemoteEndpointMessageProperty.Name]).Address;
            }
            return null;
        }

        /// <summary>
        /// Builds a model from query string values if that exists on the request...
        /// </summary>
        private ApiAuthorizationPostModel GetModelFromQuerystring()
        {
            var querystring = this.Request.RequestUri.ParseQueryString();
            var model = new ApiAuthorizationPostModel();
            // OfType drops null keys, which a query segment without '=' produces.
            foreach (var key in querystring.Keys.OfType<String>())
            {
                var value = querystring[key];
                // Keys are matched case-insensitively and unknown keys are ignored. A repeated key
                // yields its values joined by commas, as NameValueCollection returns them.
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
