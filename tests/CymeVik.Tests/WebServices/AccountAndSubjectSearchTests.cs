/*
 * Runs actions of the app area's AccountController and SubjectSearchController the way MVC does,
 * through ControllerActionInvoker. The invoker picks the action by name and HTTP verb, binds
 * parameters from the value provider and runs filters. KeepResult stores the result instead of
 * executing it. Run builds the route data, forces the POST verb when asked, and supplies values
 * through a NameValueCollectionValueProvider, so tests need no real form post.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CymeVik.Common.Core.Encryption;
using CymeVik.Tests.WebUI;
using CymeVik.Web.Services.Areas.app.Controllers;
using Xunit;

namespace CymeVik.Tests.WebServices
{
    /// <summary>
    /// The app area's Account and SubjectSearch controllers as MVC runs an action: it picks the action for the verb, binds
    /// the request's values and runs the action; the result is kept instead of rendered.
    /// </summary>
    public class AccountAndSubjectSearchTests
    {
        private sealed class KeepResult : ControllerActionInvoker
        {
            /// <summary>
            /// Stays null until the invoker reaches the result stage of a matched action.
            /// </summary>
            public ActionResult Result;

            protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult) => Result = actionResult;
        }

        private sealed class Post : HttpRequestWrapper
        {
            public Post(HttpRequest request) : base(request) { }
            /// <summary>
            /// Makes actions restricted to POST selectable while the underlying request stays the
            /// same.
            /// </summary>
            public override string HttpMethod => "POST";
        }

        private sealed class PostContext : HttpContextWrapper
        {
            public PostContext(HttpContext context) : base(context) { }
            /// <summary>
            /// Wraps HttpContext.Current's request on every read, not the context given to the
            /// constructor; Run passes HttpContext.Current, so the two are the same.
            /// </summary>
            public override HttpRequestBase Request => new Post(HttpContext.Current.Request);
        }

        private static ActionResult Run(Controller controller, string action, bool post, NameValueCollection values)
        {
            WebHost.Request();
            var route = new RouteData();
            // For example, "SubjectSearchController" becomes "SubjectSearch" and
            // "AccountController" becomes "Account".
            route.Values["controller"] = controller.GetType().Name.Replace("Controller", "");
            route.Values["action"] = action;
            HttpContextBase http = post ? new PostContext(HttpContext.Current) : new HttpContextWrapper(HttpContext.Current);
            controller.ControllerContext = new ControllerContext(http, route, controller);
            // The invariant culture keeps date and number binding independent of the machine's
            // culture.
            controller.ValueProvider = new NameValueCollectionValueProvider(values, CultureInfo.InvariantCulture);
            var invoker = new KeepResult();
            // InvokeAction returns false when no action matches the name and verb, so a wrong verb
            // fails here rather than returning a null result.
            Assert.True(invoker.InvokeAction(controller.ControllerContext, action));
            return invoker.Result;
        }

        [Fact]
        public void Expired_reset_and_unlock_links_are_refused_before_any_user_is_read()
        {
            // The token for id 7 expired a minute ago, so the action answers with the expiry view
            // instead of reading a user.
            string expiredReset = new ExpiringSecurityToken(7, SecurityTokenType.ResetPassword, DateTime.Now.AddMinutes(-1)).ToString();
            var reset = Run(new AccountController(), "ResetPassword", false, new NameValueCollection { { "p", expiredReset } });
            Assert.Equal("ResetPasswordLinkExpired", Assert.IsType<ViewResult>(reset).ViewName);

            // The unlock e-mail's link carries an expiring UnlockAccount token; a reset token or an expired one does not unlock.
            string resetToken = new ExpiringSecurityToken(7, SecurityTokenType.ResetPassword, DateTime.Now.AddHours(1)).ToString();
            string expiredUnlock = new ExpiringSecurityToken(7, SecurityTokenType.UnlockAccount, DateTime.Now.AddMinutes(-1)).ToString();
            foreach (string p in new[] { resetToken, expiredUnlock })
            {
                // Assert.Throws requires the exact Exception type, not a subclass.
                var error = Assert.Throws<Exception>(() => Run(new AccountController(), "Unlock", false, new NameValueCollection { { "p", p } }));
                Assert.StartsWith("Unlock called with invalid parameters", error.Message);
            }
        }

        [Fact]
        public void A_search_whose_filter_does_not_bind_answers_its_field_errors_and_searches_nothing()
        {
            var controller = new SubjectSearchController();
            // Only "not a date" fails to bind; the other three values are well-formed.
            var result = Run(controller, "GetResults", true, new NameValueCollection
            {
                { "PerformSearch", "true" },
                { "Parameters.FilterByVariableId", "5" },
                { "Parameters.FilterOperator", "IsNull" },
                { "Parameters.EnrollmentDateFrom", "not a date" }
            });

            object data = Assert.IsAssignableFrom<JsonResult>(result).Data;
            // The JSON data is an anonymous object, so its errors array and each entry's Key are
            // read through reflection.
            var errors = ((Array)data.GetType().GetProperty("errors").GetValue(data)).Cast<object>();
            Assert.Equal(new[] { "Parameters.EnrollmentDateFrom" }, errors.Select(e => (string)e.GetType().GetProperty("Key").GetValue(e)));
            // FilterOperator bound cleanly, so the refusal comes only from the date field.
            Assert.True(controller.ModelState.IsValidField("Parameters.FilterOperator"));
        }
    }
}
