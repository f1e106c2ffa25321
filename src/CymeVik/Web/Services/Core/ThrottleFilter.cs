/*
 * Rate limits public API requests per controller, action and caller before the action runs, while
 * internal service paths skip the check. The caller is the session id from the authentication
 * token when the action carries exactly one CymeVikAuthorize attribute marked Secure, and the
 * client IP otherwise. A caller over the limit gets a too-many-requests response with rate limit
 * headers in place of the action's result.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http.Throttle;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core
{
    public class ThrottleFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (!WebApiUtils.IsPublicApiPath(actionContext.Request.RequestUri.AbsolutePath))
            {
                // we do not rate throttle requests for the internal service layer
            }
            else
            {
                var controllerName = actionContext.ControllerContext.ControllerDescriptor.ControllerName;
                var methodName = actionContext.ActionDescriptor.ActionName;
                // Only attributes on the action itself are read, and only the CymeVikAuthorize
                // type, so an action with none, or with CymeVikAuthorize2, is throttled by IP.
                var methodAttributes = actionContext.ActionDescriptor.GetCustomAttributes<CymeVikAuthorizeAttribute>();
                var callerId = GetCallerId(methodAttributes.Count == 1 && methodAttributes[0].Secure, actionContext.Request);
                
                // A secure action whose request has no usable token gives null, so the request
                // skips throttling and also skips the base call below.
                if (callerId == null)
                {
                    // this should never happen except in error situations, in which we want to let other filters handle it
                    return;
                }

                var isWithinAllowableRequests =
                    RateThrottler.Instance.RecordRequestAndVerifyWithinLimit(controllerName, methodName, callerId);

                if (!isWithinAllowableRequests)
                {
                    // Setting Response in OnActionExecuting stops the action from running and
                    // sends this response instead.
                    actionContext.Response = actionContext.Request.CreateResponse(UnhandledExceptionFilter.TooManyRequestsStatusCode, "Too many requests");
                    AddThrottleHeaders(controllerName, methodName, callerId, actionContext.Response);
                }
            }
            base.OnActionExecuting(actionContext);
        }

        private static string GetCallerId(bool isSecure, HttpRequestMessage request)
        {
            // The ?? binds tighter than ?:, so Unknown replaces only a missing IP; the secure
            // branch can still return null.
            return isSecure ? GetSessionId(request) : RequestUtils.GetIpAddress(request) ?? "Unknown";
        }

        private static string GetSessionId(HttpRequestMessage request)
        {
            var authenticationToken = WebApiUtils.GetAuthenticationTokenFromHeaders(request);
            if (string.IsNullOrEmpty(authenticationToken)) return null;
            var sessionId = WebApiUtils.GetSessionIdFromAuthorizationToken(authenticationToken);
            return sessionId?.ToString();
        }

        private static void AddThrottleHeaders(string controllerName,string methodName, string callerId,
                                                        System.Net.Http.HttpResponseMessage response)
        {
            if (response == null) return;
            
            // Headers are added only when the throttler has cached info for this caller: the limit
            // is the per-minute allowance and the reset is that entry's expiration.
            var throttleInfo = RateThrottler.Instance.GetThrottleInfoFromCache(controllerName, methodName, callerId);
            if (throttleInfo == null) return;
            
            response.Headers.Add("X-RateLimit-Limit", RateThrottler.RequestsPerMinuteAllowed.ToString());
            response.Headers.Add("X-RateLimit-Reset", DateUtils.GetNeutralDateTime(throttleInfo.ExpirationDate));
        }
    }
}
