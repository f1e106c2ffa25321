using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using CymeVik.Common.Http.Throttle;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core
{
    /// <summary>
    /// Helps execute expensive resources with a fair amount of control
    /// </summary>
    public class ExpensiveResourceThrottleFilter : ActionFilterAttribute
    {
        private const HttpStatusCode TooManyRequests = UnhandledExceptionFilter.TooManyRequestsStatusCode;

        private readonly int _concurrentCallsAllowed;

        /// <summary>
        /// Constructor that sets the limit to the number of current executions allowed for the resource
        /// </summary>
        /// <param name="concurrentCallsAllowed">Number of concurrent requests allowed on the action</param>
        public ExpensiveResourceThrottleFilter(int concurrentCallsAllowed = 1)
        {
            _concurrentCallsAllowed = concurrentCallsAllowed;
        }

        /// <inheritdoc />
        /// <summary>
        /// Stops the action from executing if the request is going to cause the Number of Current Executions allowed to be exceeded for the resource.
        /// If it is allowed to execute the request is Logged
        /// </summary>
        /// <param name="actionContext">Provides for the context that is used to check and log the request</param>
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // A request without an authentication token or session is not throttled.
            int? sessionId = GetSessionId(actionContext.Request);
            if (!sessionId.HasValue)
            {
                return;
            }

            string controllerName = actionContext.ControllerContext.ControllerDescriptor.ControllerName;
            string actionName = actionContext.ActionDescriptor.ActionName;
            // Returns true when the request is over the limit. In that case the request that was
            // just recorded is removed again and a 429 response is set, so the action does not
            // run.
            if (ConcurrencyThrottler.Instance.RecordRequestAndVerifyWithinLimit(controllerName, actionName, sessionId.Value, _concurrentCallsAllowed))
            {
                ConcurrencyThrottler.Instance.RecordRequestEnd(controllerName, actionName, sessionId.Value);
                actionContext.Response = actionContext.Request.CreateResponse(TooManyRequests, $"Only {_concurrentCallsAllowed} concurrent requests allowed");
            }
            base.OnActionExecuting(actionContext);
        }

        /// <inheritdoc />
        /// <summary>
        /// Removes the request to Log that an action has executed.
        /// </summary>
        /// <param name="actionContext">Provides for the context that is used to check and log the request</param>
        public override void OnActionExecuted(HttpActionExecutedContext actionContext)
        {
            // Each session is released once the action has executed, so its slot is freed for the
            // next request from the same session.
            int? sessionId = GetSessionId(actionContext.Request);
            if (!sessionId.HasValue)
            {
                return;
            }

            string controllerName = actionContext.ActionContext.ControllerContext.ControllerDescriptor.ControllerName;
            string actionName = actionContext.ActionContext.ActionDescriptor.ActionName;
            ConcurrencyThrottler.Instance.RecordRequestEnd(controllerName, actionName, sessionId.Value);
            base.OnActionExecuted(actionContext);
        }

        private static int? GetSessionId(HttpRequestMessage request)
        {
            string authenticationToken = WebApiUtils.GetAuthenticationTokenFromHeaders(request);

            if (string.IsNullOrEmpty(authenticationToken))
            {
                return null;
            }

            return WebApiUtils.GetSessionIdFromAuthorizationToken(authenticationToken);
        }
    }
}
