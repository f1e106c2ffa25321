/*
 * Handles login and logout around the authentication and session services and the X-Authorization
 * and X-Device-Authentication cookies. Login resolves or creates a device id and calls the
 * authentication service. It then either throws a WebApiException with converted errors, or caches
 * the login result and sets the auth cookie. LoginTemporary only checks credentials, and the Aspx
 * variant writes HttpContext cookies and returns failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Services;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core.Utils
{
    public static class SecurityUtils
    {
        public static void Logout(HttpRequestMessage request, HttpResponseMessage response)
        {
            // The cookie is expired from the request headers alone, so a logout without a current
            // principal still clears the browser cookie. The session is deleted only when a
            // principal exists.
            ExpireAuthCookie(request, response);
            if (CymeVikPrincipal.Current != null)
            {
                ServiceLocator<ISessionServices>.Instance.Delete(CymeVikPrincipal.Current.Session.SessionId, null);
            }
        }

        public static LoginAttempt Login(HttpRequestMessage request, HttpResponseMessage response, string username, string password, string authenticationCode, bool rememberDevice, string referenceId = null, int? projectId = null)
        {
            var deviceId = request.GetDeviceId();
            // Example: with no cookie and rememberDevice true a fresh Guid is made, and with no
            // cookie and false the value is Guid.Empty. An existing cookie id is reused whatever
            // rememberDevice says.
            var newDeviceId = deviceId ?? ((rememberDevice) ? Guid.NewGuid() : Guid.Empty);
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(username, password, request.GetIpAddress(), newDeviceId, authenticationCode, rememberDevice, true, null, referenceId, projectId, true);
            CookieHeaderValue[] deviceCookieValues = null;

            // The cookie is added only for a newly generated id. It is added before the success
            // check, so a failed attempt still returns it through the exception's
            // CookiesToIncludeInResponse.
            if (!deviceId.HasValue && rememberDevice && newDeviceId != Guid.Empty)
            {
                deviceCookieValues = CreateDeviceAuthCookieArray(request, newDeviceId);
                response.Headers.AddCookies(deviceCookieValues);
            }

            if (!loginAttempt.Success)
            {
                List<CymeVikError> exceptionErrors = loginAttempt.Errors.ToList();
                ConvertObjectsInErrorsToModels(exceptionErrors);
                throw new WebApiException(exceptionErrors) { CookiesToIncludeInResponse = deviceCookieValues };
            }

            // A subject login result takes precedence over the general one when both are present.
            var loginResult = loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult;

            // The result is cached against the new session before the cookie carrying that
            // session's token is written.
            CymeVikWebApiCache.Instance.SetLoginResult(loginAttempt.Session, loginResult);
            SetAuthCookie(request, response, loginAttempt.Session);
            return loginAttempt;
        }

        public static LoginAttempt LoginTemporary(HttpRequestMessage request, string username, string password, string authenticationCode)
        {
            var deviceId = request.GetDeviceId();
            var ipAddress = request.GetIpAddress();
            // A missing device cookie is sent as Guid.Empty, and no cookies are written here on
            // either outcome.
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.LoginTemporary(username, password, ipAddress, deviceId ?? Guid.Empty, authenticationCode);
            
            if (!loginAttempt.Success)
            {
                var exceptionErrors = loginAttempt.Errors.ToList();
                ConvertObjectsInErrorsToModels(exceptionErrors);
                throw new WebApiException(exceptionErrors);
            }

            return loginAttempt;
        }

        /// <summary>
        /// For ProjectIdRequiredForLogin errors, replaces the attached SubjectSearchResult list in
        /// place with SubjectSearchResultsDataModel objects. Errors of other definitions, and
        /// parameters that are not an IList of search results, are left unchanged.
        /// </summary>
        private static void ConvertObjectsInErrorsToModels(IEnumerable<CymeVikError> errors)
        {
            foreach (var error in errors)
            {
                if (ReferenceEquals(error.ErrorDefinition, ErrorDefinition.Legacy.ProjectIdRequiredForLogin))
                {
                    if (error.Parameters.TryGetValue(ErrorParameterKey.SearchResults, out var parameterValue))
                    {
                        var newList = new List<SubjectSearchResultsDataModel>();
                        if (parameterValue is IList<SubjectSearchResult> searchResultList)
                        {
                            newList.AddRange(searchResultList.Select(searchResult => new SubjectSearchResultsDataModel(searchResult)));
                            error.Parameters.Remove(ErrorParameterKey.SearchResults);
                            error.Parameters.Add(ErrorParameterKey.SearchResults, newList);
                        }
                    }
                }
            }
        }

        public static LoginAttempt LoginFromAspxPageThatWillBeDeleted(HttpRequestBase request, string username, string password, string referenceId, bool redirect)
        {
            // The device id is Guid.Empty and rememberDevice is false here, so no device cookie is
            // involved. The client address comes from the REMOTE_ADDR server variable.
            var loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(username, password, request.ServerVariables["REMOTE_ADDR"], Guid.Empty, null, false, true, null, null, null, true);
            if (!loginAttempt.Success)
            {
                return loginAttempt;
            }
            var loginResult = loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult;

            // Set the cookie being used over MVC.
            SetAuthCookieOnAspxPageThatWillBeDeleted(loginAttempt.Session.SessionId);
            SessionCacheManager.ClearCache();

            if (redirect)
            {
                // The redirect target is chosen by the user type of the login result.
                CymeVik.Web.UI.Core.SecurityUtils.GetLoginRedirectUrlCreator(loginResult.UserType).Redirect();
            }

            return loginAttempt;
        }

        #region Helper Methods

        private static CookieHeaderValue[] CreateDeviceAuthCookieArray(HttpRequestMessage request, Guid deviceId)
        {
            // Expiry at DateTimeOffset's maximum ticks with zero offset makes the device cookie
            // effectively permanent. HttpOnly and Secure keep it away from scripts and off plain
            // HTTP.
            var cookie = new CookieHeaderValue("X-Device-Authentication", deviceId.ToString())
            {
                Path = request.GetRequestContext().VirtualPathRoot,
                Expires = new DateTimeOffset(DateTimeOffset.MaxValue.Ticks, TimeSpan.Zero),
                HttpOnly = true,
                Secure = true
            };
            return new[] { cookie };
        }

        private static void ExpireAuthCookie(HttpRequestMessage request, HttpResponseMessage response)
        {
            var existingCookie = request.Headers.GetCookies("X-Authorization").FirstOrDefault();
            // With no auth cookie on the request, nothing is written to the response.
            if (existingCookie == null)
            {
                return;
            }
            // An empty value dated a day in the past, on the same virtual path root SetAuthCookie
            // uses, makes the browser drop the stored cookie.
            var cookie = new CookieHeaderValue("X-Authorization", "")
            {
                Expires = DateTimeOffset.Now.AddDays(-1),
                Path = request.GetRequestContext().VirtualPathRoot
            };
            response.Headers.AddCookies(new[] { cookie });
        }

        private static void SetAuthCookie(HttpRequestMessage request, HttpResponseMessage response, Session session)
        {
            string token = WebApiUtils.GetAuthorizationToken(session.SessionId);
            var cookie = new CookieHeaderValue("X-Authorization", token)
            {
                // Must match the virtual path non-users get on authentication errors so that the cookie
                // can be expired.
                Path = request.GetRequestContext().VirtualPathRoot,
                HttpOnly = true,
                Secure = true
            };

            response.Headers.AddCookies(new[] { cookie });
        }

        /// <summary>
        /// Writes the same token cookie as SetAuthCookie, but through HttpContext.Current and
        /// scoped to the application path, for callers outside a Web API request.
        /// </summary>
        public static void SetAuthCookieOnAspxPageThatWillBeDeleted(int sessionId)
        {
            string token = WebApiUtils.GetAuthorizationToken(sessionId);
            var cookie = new HttpCookie("X-Authorization", token)
            {
                Path = HttpContext.Current.Request.ApplicationPath,
                HttpOnly = true,
                Secure = true
            };

            HttpContext.Current.Response.Cookies.Add(cookie);
        }        
        #endregion
    }
}
